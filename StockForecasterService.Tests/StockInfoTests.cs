using System;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using Xunit;

namespace StockForecasterService.Tests
{
    // Each web method through StockInfo, as ASP.NET creates it, against the sample data that
    // setup.sh loads: ACME swings around 100 and ends at 100.00 today, BYTE stands at 93.50 until 13
    // days ago and rises every day since, and SOLR falls every day.
    public class StockInfoTests
    {
        private readonly StockInfo service = new StockInfo();

        private static DataRow OnlyRow(DataSet result)
        {
            return Assert.Single(result.Tables[0].Rows.Cast<DataRow>());
        }

        [Fact]
        public void GetStockPriceInfoGivesTheCurrentQuote()
        {
            DataRow row = OnlyRow(service.GetStockPriceInfo("ACME"));
            Assert.Equal(100.00m, row["Current Market Value"]);
            Assert.Equal(-2.47m, row["Up/Down"]);
        }

        [Fact]
        public void GetFinancialInfoGivesTheQuarters()
        {
            DataRow row = OnlyRow(service.GetFinancialInfo("ACME"));
            Assert.Equal(1200.00m, row["LastYear Q1 Revenue"]);
            Assert.Equal(230.00m, row["Current Q4 Profit"]);
        }

        [Fact]
        public void GetCompetitiveStocksGivesTheOtherStocksOfTheSector()
        {
            DataRow row = OnlyRow(service.GetCompetitiveStocks("ACME"));
            Assert.Equal("BYTE", row["Stock_ID"]);
            Assert.Equal(100.00m, row["Current Price"]);
        }

        [Fact]
        public void GetCurrentDayPerformanceGivesTheHourlyPrices()
        {
            DataRow row = OnlyRow(service.GetCurrentDayPerformance("ACME"));
            Assert.Equal(102.40m, row["10AM"]);
            Assert.Equal(100.00m, row["4PM"]);
        }

        [Fact]
        public void GetStockPerformanceGivesTheDailyPrices()
        {
            DataTable table = service.GetStockPerformance("SOLR", 1).Tables[0];
            Assert.Equal(61, table.Rows.Count);
            Assert.Equal(55.00m, table.Rows[0]["Closing Price"]);
            Assert.Equal(40.00m, table.Rows[60]["Closing Price"]);
        }

        [Fact]
        public void FindStockMatchesPartOfTheName()
        {
            DataRow row = OnlyRow(service.FindStock("wise"));
            Assert.Equal("BYTE", row["stock_id"]);
        }

        [Fact]
        public void GetGeneralStockInfoJoinsSectorAndQuote()
        {
            DataRow row = OnlyRow(service.GetGeneralStockInfoDAL("SOLR"));
            Assert.Equal("Solar Power Co", row["Name"]);
            Assert.Equal("Energy", row["Sector_name"]);
            Assert.Equal(40.00m, row["current_value"]);
        }

        [Fact]
        public void RegisterUserTakesAUserIdOnce()
        {
            string userId = "t" + Guid.NewGuid().ToString("N");
            Assert.Equal(1, service.RegisterUser("Test", "User", userId, "pw", "test@example.com"));
            // the password is kept only as a salted hash, which LoginUser checks
            using (MySqlConnection conn = new MySqlConnection(SFSDataAccessLayer.StockInfoDAL.STR_CONNECTION_STRING))
            {
                conn.Open();
                MySqlCommand cmd = new MySqlCommand("select password from User_info where userid = @userId", conn);
                cmd.Parameters.AddWithValue("@userId", userId);
                Assert.NotEqual("pw", cmd.ExecuteScalar());
            }
            Assert.Equal(1, service.LoginUser(userId, "pw"));
            Assert.Equal(2, service.RegisterUser("Test", "User", userId, "pw", "test@example.com"));
            // a userid longer than its column fails the insert
            Assert.Equal(0, service.RegisterUser("Test", "User", new string('x', 51), "pw", "test@example.com"));
        }

        [Fact]
        public void LoginUserChecksThePassword()
        {
            Assert.Equal(1, service.LoginUser("jdoe", "secret"));
            Assert.Equal(0, service.LoginUser("jdoe", "wrong"));
        }

        // ACME's last 15 closing prices rise from 96.49 to 109.97 and fall back to 100.00. BYTE's
        // first two are equal, which gives K 0, then it rises to its high of 100.00.
        [Theory]
        [InlineData("ACME", "98.2825")]
        [InlineData("BYTE", "100.00")]
        public void GetNextSpeculativePriceFollowsTheLatestDValues(string stockID, string expected)
        {
            Assert.Equal(decimal.Parse(expected), service.GetNextSpeculativePrice(stockID));
        }

        [Theory]
        [InlineData(0, "48.2744")]
        [InlineData(1, "164.1061")]
        public void GetSpeculativePriceForecastsOneStepPerPrice(int termCode, string expected)
        {
            Assert.Equal(decimal.Parse(expected), Math.Round(service.GetSpeculativePrice("ACME", termCode), 4));
        }

        // BYTE's last four D values are all 100 over the last 14 days, so nothing crosses, and over
        // the monthly prices they rise from 0 past 10
        [Theory]
        [InlineData("ACME", 0, "As per our prediction SELL the selected Stock")]
        [InlineData("BYTE", 1, "As per our Prediction BUY the selected Stock ")]
        [InlineData("BYTE", 0, "Currently Sitout/hold the stock available")]
        public void GetTradingTipsGivesEachAnswer(string stockId, int termCode, string tip)
        {
            Assert.Equal(tip, service.GetTradingTips(stockId, termCode));
        }
    }
}
