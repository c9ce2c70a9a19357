using System.Web;
using System.Web.Services;
using System.Data;

namespace StockForecasterService
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.ComponentModel.ToolboxItem(false)]
    public partial class StockInfo : System.Web.Services.WebService
    {
        private SFSDataAccessLayer.StockInfoDAL DALObj;
        private decimal[] kValue;
        private decimal[] dValue;
        
        private decimal high;
        private decimal low;

        public StockInfo()
        {
            high = 0;
            low = 0;

            DALObj = new SFSDataAccessLayer.StockInfoDAL();
        }

        // First method Get data info of given stock ID
        [WebMethod]
        public DataSet GetStockPriceInfo(string stockID)
        {
            DataSet priceResult = DALObj.GetStockPriceInfoDAL(stockID);
            return priceResult;
        }

        // Get Financial info of given stock ID
        [WebMethod]
        public DataSet GetFinancialInfo(string stockID)
        {
            DataSet result = DALObj.GetFinancialInfoDAL(stockID);
            return result;
        }

        // Get competitive stock list of given stock ID
        [WebMethod]
        public DataSet GetCompetitiveStocks(string stockID)
        {
            DataSet result = DALObj.GetCompetitiveStocksDAL(stockID);
            return result;
        }

        // Get Current Day Performance info of given stock ID
        [WebMethod]
        public DataSet GetCurrentDayPerformance(string stockID)
        {
            DataSet result = DALObj.GetCurrentDayPerformanceDAL(stockID);
            return result;
        }

        // Allow new User to register themselves
        [WebMethod]
        public int RegisterUser(string firstName, string lastName, string userId, string pwd, string email)
        {
            int success = DALObj.RegisterUser(firstName, lastName, userId, pwd, email);
            return success;
        }

        // Authenticate a user account
        [WebMethod]
        public int LoginUser(string userId, string pwd)
        {
            int success = DALObj.LoginUser(userId, pwd);
            return success;
        }

        // GetStockPerformance
        [WebMethod]
        public DataSet GetStockPerformance(string stockID, int dayRangeCode)
        {
            DataSet stockPerformance = DALObj.GetStockPerformanceDAL(stockID, dayRangeCode);
            return stockPerformance;
        }

        // Get Immediate Price Suggestion
        [WebMethod]
        public decimal GetNextSpeculativePrice(string stockID)
        {
            decimal[] priceList = DALObj.GetNextSpeculativePriceDAL(stockID, 0);

            // Find the D values and k values of the respective stock
            PredictCalcList(priceList);

            // Do the calculation of predicting the price of the stock
            // Calc will start with z value
            decimal z1 = dValue[dValue.Length - 1] - dValue[dValue.Length - 2];
            decimal z2 = dValue[dValue.Length - 2] - dValue[dValue.Length - 3];
            decimal z3 = dValue[dValue.Length - 3] - dValue[dValue.Length - 4];

            // Z extends the series by the mean of the last three D changes, added to the latest K.
            // It stays on the 0-100 stochastic scale.
            decimal z = (z1 + z2 + z3) / 3.0m + kValue[kValue.Length - 1];
            // This maps Z back onto the final high-low range of the loaded prices. Example: Z 50,
            // low 10, high 20 gives a price of 15. It relies on PredictCalcList having just set
            // high and low.
            decimal price = (z / 100.0m) * (high - low) + low;
            
            return price;
        }

        // Get Number of days Price Suggestion
        [WebMethod]
        public decimal GetSpeculativePrice(string stockID, int termCode)
        {
            decimal[] priceList = DALObj.GetNextSpeculativePriceDAL(stockID, termCode);

            PredictCalcList(priceList);

            // Index 0 is never written and stays 0. Slots 1 to 4 hold the last four D values,
            // oldest first. Each later slot holds one forecast step.
            decimal[] priceSeed = new decimal[priceList.Length + 5];
            priceSeed[4] = dValue[dValue.Length - 1];
            priceSeed[3] = dValue[dValue.Length - 2];
            priceSeed[2] = dValue[dValue.Length - 3];
            priceSeed[1] = dValue[dValue.Length - 4];

            decimal currentKvalue = kValue[kValue.Length - 1];

            // There is one forecast step per loaded price. Each step adds the mean of the last
            // three differences to the previous forecast, starting from the latest K. Only the
            // final step is converted to a price.
            for (int i = 0; i < priceList.Length; i++)
            {
                decimal z1 = priceSeed[i + 4] - priceSeed[i + 3];
                decimal z2 = priceSeed[i + 3] - priceSeed[i + 2];
                decimal z3 = priceSeed[i + 2] - priceSeed[i + 1];

                priceSeed[i + 5] = (z1 + z2 + z3) / 3.0m + currentKvalue;
                currentKvalue = priceSeed[i + 5];
            }

            // This uses the same 0-100 to price mapping as GetNextSpeculativePrice, applied to the
            // last forecast step.
            decimal speculativePrice = currentKvalue / 100.0m * (high - low) + low;

            return speculativePrice;
        }

        // Get a advise on how to trade Stocks
        [WebMethod]
        public string GetTradingTips(string stockId, int termCode)
        {
            string tip;

            decimal[] priceList = DALObj.GetTradingTipsDAL(stockId, termCode);

            PredictCalcList(priceList);

            // This builds the same forecast series as GetSpeculativePrice, over the price list
            // from GetTradingTipsDAL.
            decimal[] priceSeed = new decimal[priceList.Length + 5];
            priceSeed[4] = dValue[dValue.Length - 1];
            priceSeed[3] = dValue[dValue.Length - 2];
            priceSeed[2] = dValue[dValue.Length - 3];
            priceSeed[1] = dValue[dValue.Length - 4];

            decimal currentKvalue = kValue[kValue.Length - 1];

            for (int i = 0; i < priceList.Length; i++)
            {
                decimal z1 = priceSeed[i + 4] - priceSeed[i + 3];
                decimal z2 = priceSeed[i + 3] - priceSeed[i + 2];
                decimal z3 = priceSeed[i + 2] - priceSeed[i + 1];

                priceSeed[i + 5] = (z1 + z2 + z3) / 3.0m + currentKvalue;
                currentKvalue = priceSeed[i + 5];
            }

            // Each holds the latest index where the series crosses below 90 or rises above 10.
            // Zero means no crossing. Index 0 is never written, so the scan starts at index 2.
            int sell = 0;
            int buy = 0;

            // From our experiment we have found that k value lower then 10 is
            // more likely to become positive and k value greater than 90 is more
            // likely to become negetive

            for (int i = 2; i < priceSeed.Length; i++)
            {
                if (priceSeed[i - 1] >= 90 && priceSeed[i] < 90)
                {
                    sell = i;
                }
                else if (priceSeed[i - 1] <= 10 && priceSeed[i] > 10)
                {
                    buy = i;
                }
            }

            if (sell != 0 || buy != 0)
            {
                // we need to buy or sell
                if (sell > buy)
                {
                    tip = "As per our prediction SELL the selected Stock";
                    return tip;
                }
                else
                {
                    tip = "As per our Prediction BUY the selected Stock ";
                    return tip;
                }
            }
            else
            {
                tip = "Currently Sitout/hold the stock available";
                return tip;
            }
        }

        // Find Stocks
        [WebMethod]
        public DataSet FindStock(string companyName)
        {
            DataSet result = DALObj.FindStockDAL(companyName);
            return result;
        }

        // Get Stock info
        [WebMethod]
        public DataSet GetGeneralStockInfoDAL(string companyName)
        {
            DataSet result = DALObj.GetGeneralStockInfoDAL(companyName);
            return result;
        }

        // Predict Calculation
        private void PredictCalcList(decimal[] priceList)
        {
            // Find high and low among stock prices
            if (priceList[0] > priceList[1])
            {
                high = priceList[0];
                low = priceList[1];
            }
            else
            {
                high = priceList[1];
                low = priceList[0];
            }
            
            // Calculate K values and D values 
            kValue = new decimal[priceList.Length - 1];
            // The D array has one slot per four-K window, and GetNextSpeculativePrice and the term
            // forecasts read its last four entries, so priceList needs at least eight prices.
            dValue = new decimal[kValue.Length - 3];

            // The first price only seeds high and low. K starts at the second price, so kValue[i -
            // 1] belongs to priceList[i]. Example: prices 10, 20, 15 give high 20 and low 10, so K
            // is 100, then 50. If every price so far is equal, high - low is 0 and K is 0, as the
            // price stands at the low.
            kValue[0] = high == low ? 0 : 100.0m * (priceList[1] - low) / (high - low);

            // High and low are the running extremes up to and including price i, not over the
            // whole list. A price cannot exceed high and fall below low at once, so else-if is
            // enough.
            for (int i = 2; i < priceList.Length; i++)
            {
                if (priceList[i] > high)
                {
                    high = priceList[i];
                }
                else if (priceList[i] < low)
                {
                    low = priceList[i];
                }

                kValue[i - 1] = high == low ? 0 : 100.0m * (priceList[i] - low) / (high - low);
            }

            for (int i = 3; i < kValue.Length; i++)
            {
                // D is the mean of four consecutive K values, kValue[i - 3] through kValue[i].
                dValue[i - 3] = (kValue[i] + kValue[i - 1] + kValue[i - 2] + kValue[i - 3]) / 4.0m;
            }
        }
   }
}
