using System;
using System.Data;
using MySql;
using System.Xml.Serialization;
using MySql.Data.MySqlClient;
using System.Security.Cryptography;

namespace SFSDataAccessLayer
{
    public class StockInfoDAL
    {
        public StockInfoDAL ()
        {
        }

        //
        //Connection String: the StockDB setting of Web.config, else the given one
        //
        public static readonly string STR_CONNECTION_STRING = System.Configuration.ConfigurationManager.ConnectionStrings["StockDB"]?.ConnectionString ?? "DATA SOURCE=203.0.113.10;" + "DATABASE=stockdb;" + "User ID=stockuser;PASSWORD=<password>";

        //
        //Opening a database connection
        //
        private MySqlConnection CreateConnection(string strConn)
        {
            MySqlConnection conn = new MySqlConnection ( strConn );
			if ( conn.State == ConnectionState.Closed )
			  conn.Open ();
			return conn;
        }

        //
        //Closing a database connection
        //
        private void CloseConnection(MySqlConnection connObj)
        {
            if (connObj.State == ConnectionState.Open)
                connObj.Close();
            connObj.Dispose();
        }

        //
        //Hashing a password with PBKDF2 and the given salt, kept as the Base64 of salt and hash
        //joined by ':'
        //
        private static string HashPassword(string pwd, byte[] salt)
        {
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(pwd, salt, 100000, HashAlgorithmName.SHA256))
                return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(pbkdf2.GetBytes(32));
        }

        //
        //To fetch current price information of the stock from database
        //
        public DataSet GetStockPriceInfoDAL(string stockID)
        {
            DataTable dt = new DataTable("StockInfo");
            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);

            //prepare the command string
            string strCommandString = "select current_value as 'Current Market Value', change_points as 'Up/Down', opening_value as 'Opening Price', days_high as 'Day High', days_low as 'Day Low', date as 'Date', time as 'Last Updated' from stocks where stock_name = @stockID";
            //create Command object
            MySqlCommand cmd = new MySqlCommand(strCommandString, conn);
            cmd.Parameters.AddWithValue("@stockID", stockID);

            //fill in data using dataadapter
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            da.Fill(dt);

            //add table in dataset
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);

            // release Connection and command resource
            cmd.Dispose();
            CloseConnection(conn);

            return ds;
        }

        //
        //p This method would find the financial information for the stock
        //
        public DataSet GetFinancialInfoDAL(string stockID)
        {
            DataTable dt = new DataTable("StockInfo");
            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);

            //prepare the command string
            string strCommandString = "select L_q1_rev as 'LastYear Q1 Revenue', L_q1_prof as 'LastYear Q1 Profit' , L_q2_rev as 'LastYear Q2 Revenue', L_q2_prof as 'LastYear Q2 Profit' , L_q3_rev as 'LastYear Q3 Revenue', L_q3_prof as 'LastYear Q3 Profit' ,L_q4_rev as 'LastYear Q4 Revenue', L_q4_prof as 'LastYear Q4 Profit' , q1_rev as 'Current Q1 Revenue', q1_prof as 'Current Q1 Profit', q2_rev as 'Current Q2 Revenue', q2_prof as 'Current Q2 Profit', q3_rev as 'Current Q3 Revenue', q3_prof as 'Current Q3 Profit', q4_rev as 'Current Q4 Revenue', q4_prof as 'Current Q4 Profit' from Financial_info where Stock_ID = @stockID";
            //create Command object
            MySqlCommand cmd = new MySqlCommand(strCommandString, conn);
            cmd.Parameters.AddWithValue("@stockID", stockID);

            //fill in data using dataadapter
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            da.Fill(dt);

            //add table in dataset
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);

            // release Connection and command resource
            cmd.Dispose();
            CloseConnection(conn);

            return ds;
        }

        //
        //p This method would find the competitive info
        //
        public DataSet GetCompetitiveStocksDAL(string stockID)
        {
            DataTable dt = new DataTable("StockInfo");
            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);

            // find sector against stock ID
            MySqlCommand cmd = new MySqlCommand("select sector_id from StockInfo where Stock_ID = @stockID", conn);
            cmd.Parameters.AddWithValue("@stockID", stockID);
            int sectorID = Convert.ToInt32(cmd.ExecuteScalar());

            MySqlDataAdapter da;
            DataSet ds;
            //prepare the command string
            cmd = new MySqlCommand("select Stock_ID, Name, current_value as 'Current Price' from StockInfo, stocks where sector_id = @sectorID and Stock_ID != @stockID and stocks.stock_name=StockInfo.Stock_ID", conn);
            cmd.Parameters.AddWithValue("@sectorID", sectorID);
            cmd.Parameters.AddWithValue("@stockID", stockID);

            //fill in data using dataadapter
            da = new MySqlDataAdapter(cmd);
            da.Fill(dt);

            //add table in dataset
            ds = new DataSet();
            ds.Tables.Add(dt);

            // release Connection and command resource
            cmd.Dispose();
            CloseConnection(conn);

            return ds;
        }

        //
        //p This method would find the current day stock price info
        //
        public DataSet GetCurrentDayPerformanceDAL(string stockID)
        {
            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);

            DataTable dt = new DataTable();
            MySqlCommand cmd = new MySqlCommand("select Date, 10AM, 11AM, 12PM, 1PM, 2PM, 3PM, 4PM from DayPrice where stock_name = @stockID", conn);
            cmd.Parameters.AddWithValue("@stockID", stockID);

            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            da.Fill(dt);

            DataSet ds = new DataSet();
            ds.Tables.Add(dt);

            cmd.Dispose();
            CloseConnection(conn);

            return ds;
        }

        //
        //p This method would find the stock performance history
        //
        public DataSet GetStockPerformanceDAL(string stockID, int dayRangeCode)
        {
            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);

            DataTable dt = new DataTable();
            MySqlCommand cmd;

            // set command for month range
            cmd = new MySqlCommand("select date as 'Date', closing_price as 'Closing Price', opening_price as 'Opening Price', day_high as 'Day High', day_low as 'Day Low' from MonthPrice where stock_name = @stockID", conn);
            cmd.Parameters.AddWithValue("@stockID", stockID);

            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            da.Fill(dt);

            DataSet ds = new DataSet();
            ds.Tables.Add(dt);

            cmd.Dispose();
            CloseConnection(conn);

            return ds;
        }


        //
        //p This method would get the recent closing prices for the stock
        //
        public decimal[] GetNextSpeculativePriceDAL(string stockID, int termcode)
        {
            DataTable dt = new DataTable("StockInfo");
            decimal[] tempValue;

            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);
            MySqlCommand cmd;
            if (termcode == 0) //daily basis
                cmd = new MySqlCommand("select closing_price from MonthPrice where stock_name  = @stockID AND SUBDATE(CURDATE(),INTERVAL 14 DAY) <= date", conn);
            else //monthly basis
                cmd = new MySqlCommand("select closing_price from MonthPrice where stock_name = @stockID AND SUBDATE(CURDATE(),INTERVAL 60 DAY) <= date", conn);
            cmd.Parameters.AddWithValue("@stockID", stockID);

            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            da.Fill(dt);

            tempValue = new decimal[dt.Rows.Count];
            for (int i = 0; i < dt.Rows.Count; i++)
                tempValue[i] = Convert.ToDecimal(dt.Rows[i][0].ToString());

            if (termcode != 0)
            {
                int closingRows = dt.Rows.Count / 5;
                decimal[] finalValue = new decimal[closingRows];
                for (int i = 0; i < closingRows; i++)
                {
                    finalValue[i] = tempValue[i * 5];
                }

                tempValue = finalValue;
            }

            cmd.Dispose();
            CloseConnection(conn);

            return tempValue;
        }
        public decimal[] GetTradingTipsDAL(string stockId, int termCode)
        {
            return this.GetNextSpeculativePriceDAL(stockId, termCode);
        }

        //
        //p This method would find all stocks list given company name
        //
        public DataSet FindStockDAL(string companyName)
        {
            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);

            DataTable dt = new DataTable();
            MySqlCommand cmd = new MySqlCommand("select name, stock_id from StockInfo where name like @companyName order by name", conn);
            cmd.Parameters.AddWithValue("@companyName", "%" + companyName + "%");

            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            da.Fill(dt);

            DataSet ds = new DataSet();
            ds.Tables.Add(dt);

            cmd.Dispose();
            CloseConnection(conn);

            return ds;
        }

        //
        //p This method would register a user
        //
        public int RegisterUser(string firstName, string lastName, string userId, string pwd, string email)
        {
            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);

            //first check if user already exist
            MySqlCommand cmd = new MySqlCommand(" select count(1) from User_info where userid = @userId", conn);
            cmd.Parameters.AddWithValue("@userId", userId);

            // following method is being used to retrieve flag if the userId already exists
            int checkUserExists = Convert.ToInt32(cmd.ExecuteScalar());
            //if not exist then add to the DB
            if (checkUserExists == 0)
            {
                cmd = new MySqlCommand("insert into User_info values(@firstName,@lastName,@userId,@pwd,@email)", conn);
                cmd.Parameters.AddWithValue("@firstName", firstName);
                cmd.Parameters.AddWithValue("@lastName", lastName);
                cmd.Parameters.AddWithValue("@userId", userId);
                byte[] salt = new byte[16];
                RandomNumberGenerator.Create().GetBytes(salt);
                cmd.Parameters.AddWithValue("@pwd", HashPassword(pwd, salt));
                cmd.Parameters.AddWithValue("@email", email);

                try
                {
                    //p execute nonquery
                    cmd.ExecuteNonQuery();
                }
                catch (System.Exception)
                {
                    return 0;
                }
                finally
                {
                    //release the cmd object and close soconnection
                    cmd.Dispose();
                    CloseConnection(conn);
                }

                //return success
                return 1;
            }
            //else return that already exist
            else
            {
                cmd.Dispose();
                CloseConnection(conn);
                return 2;
            }
        }

        //
        //p This method would return 1 for successful login attempt else 0
        //
        public int LoginUser(string userName, string password)
        {

            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);
            MySqlCommand cmd = new MySqlCommand(" select password from User_info where userid = @userName", conn);
            cmd.Parameters.AddWithValue("@userName", userName);

            // the password is valid when it hashes with the stored salt to the stored hash
            string storedPassword = Convert.ToString(cmd.ExecuteScalar());
            int checkUserValid = storedPassword != "" && HashPassword(password, Convert.FromBase64String(storedPassword.Split(':')[0])) == storedPassword ? 1 : 0;
            if (checkUserValid == 0)
            {
                //release the objects
                cmd.Dispose();
                CloseConnection(conn);

                return 0;
            }
            else
            {
                //release the objects
                cmd.Dispose();
                CloseConnection(conn);

                return 1;
            }
        }

        //
        //p This method would get general information about the company
        //
        public DataSet GetGeneralStockInfoDAL(string stockID)
        {
            DataTable dt = new DataTable("StockInfo");
            MySqlConnection conn = CreateConnection(STR_CONNECTION_STRING);
            MySqlCommand cmd = new MySqlCommand("select Name,Estd_Yr,Units,Sector_name,current_value from StockInfo inner join stocks on (StockInfo.stock_id = stocks.stock_name) inner join Sectors on (StockInfo.Sector_id = Sectors.Sector_id) where stock_id = @stockID", conn);
            cmd.Parameters.AddWithValue("@stockID", stockID);
            MySqlDataAdapter da = new MySqlDataAdapter(cmd);
            da.Fill(dt);
            DataSet ds = new DataSet();
            ds.Tables.Add(dt);

            cmd.Dispose();
            CloseConnection(conn);

            return ds;
        }

    }
}
