-- stockdb.sql: the tables and columns that StockInfoDAL reads and writes

CREATE TABLE Sectors
(
    Sector_id INT PRIMARY KEY,
    Sector_name VARCHAR(50) NOT NULL
);

CREATE TABLE StockInfo
(
    Stock_ID VARCHAR(10) PRIMARY KEY,
    Name VARCHAR(100) NOT NULL,
    sector_id INT NOT NULL REFERENCES Sectors (Sector_id),
    Estd_Yr INT,
    Units INT
);

-- the current day's quote of each stock
CREATE TABLE stocks
(
    stock_name VARCHAR(10) PRIMARY KEY,
    current_value DECIMAL(10,2),
    change_points DECIMAL(10,2),
    opening_value DECIMAL(10,2),
    days_high DECIMAL(10,2),
    days_low DECIMAL(10,2),
    date DATE,
    time TIME
);

-- revenue and profit of last year's (L_) and this year's quarters
CREATE TABLE Financial_info
(
    Stock_ID VARCHAR(10) PRIMARY KEY,
    L_q1_rev DECIMAL(14,2), L_q1_prof DECIMAL(14,2),
    L_q2_rev DECIMAL(14,2), L_q2_prof DECIMAL(14,2),
    L_q3_rev DECIMAL(14,2), L_q3_prof DECIMAL(14,2),
    L_q4_rev DECIMAL(14,2), L_q4_prof DECIMAL(14,2),
    q1_rev DECIMAL(14,2), q1_prof DECIMAL(14,2),
    q2_rev DECIMAL(14,2), q2_prof DECIMAL(14,2),
    q3_rev DECIMAL(14,2), q3_prof DECIMAL(14,2),
    q4_rev DECIMAL(14,2), q4_prof DECIMAL(14,2)
);

-- hourly prices of a day
CREATE TABLE DayPrice
(
    stock_name VARCHAR(10),
    Date DATE,
    10AM DECIMAL(10,2), 11AM DECIMAL(10,2), 12PM DECIMAL(10,2), 1PM DECIMAL(10,2),
    2PM DECIMAL(10,2), 3PM DECIMAL(10,2), 4PM DECIMAL(10,2),
    PRIMARY KEY (stock_name, Date)
);

-- daily prices; the key keeps a stock's rows oldest first, as the forecasts read them
CREATE TABLE MonthPrice
(
    stock_name VARCHAR(10),
    date DATE,
    closing_price DECIMAL(10,2),
    opening_price DECIMAL(10,2),
    day_high DECIMAL(10,2),
    day_low DECIMAL(10,2),
    PRIMARY KEY (stock_name, date)
);

-- RegisterUser inserts without a column list, so the columns keep this order
CREATE TABLE User_info
(
    first_name VARCHAR(50),
    last_name VARCHAR(50),
    userid VARCHAR(50) PRIMARY KEY,
    password VARCHAR(100),
    email VARCHAR(100)
);
