<%@ WebService Language="C#" Class="StockForecasterService.StockInfo" %>
