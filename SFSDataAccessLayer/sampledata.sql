-- sampledata.sql: three stocks in two sectors, one user, and daily prices for the last 60 days

INSERT INTO Sectors VALUES (1, 'Technology'), (2, 'Energy');

INSERT INTO StockInfo VALUES
    ('ACME', 'Acme Software', 1, 1985, 500000),
    ('BYTE', 'Bytewise Systems', 1, 1999, 250000),
    ('SOLR', 'Solar Power Co', 2, 2008, 120000);

INSERT INTO stocks VALUES
    ('ACME', 100.00, -2.47, 102.40, 103.10, 99.60, CURDATE(), '16:00:00'),
    ('BYTE', 100.00, 0.50, 99.60, 100.20, 99.40, CURDATE(), '16:00:00'),
    ('SOLR', 40.00, -0.25, 40.30, 40.40, 39.90, CURDATE(), '16:00:00');

INSERT INTO Financial_info VALUES
    ('ACME', 1200.00, 150.00, 1250.00, 160.00, 1300.00, 170.00, 1400.00, 190.00,
             1450.00, 200.00, 1500.00, 210.00, 1550.00, 220.00, 1600.00, 230.00);

INSERT INTO DayPrice VALUES ('ACME', CURDATE(), 102.40, 101.90, 101.30, 100.80, 100.20, 99.80, 100.00);

-- ACME swings around 100, BYTE stands at 93.50 until 13 days ago and rises every day since, and
-- SOLR falls every day
INSERT INTO MonthPrice
    SELECT 'ACME', CURDATE() - INTERVAL seq DAY, ROUND(100 + 10 * SIN(0.25 * seq), 2),
        ROUND(100 + 10 * SIN(0.25 * (seq + 1)), 2), ROUND(101 + 10 * SIN(0.25 * seq), 2),
        ROUND(99 + 10 * SIN(0.25 * seq), 2)
    FROM seq_0_to_60
    UNION ALL
    SELECT 'BYTE', CURDATE() - INTERVAL seq DAY, 100 - LEAST(seq, 13) * 0.5, 99.5 - LEAST(seq, 13) * 0.5,
        100.2 - LEAST(seq, 13) * 0.5, 99.4 - LEAST(seq, 13) * 0.5
    FROM seq_0_to_60
    UNION ALL
    SELECT 'SOLR', CURDATE() - INTERVAL seq DAY, 40 + seq * 0.25, 40.25 + seq * 0.25, 40.4 + seq * 0.25,
        39.9 + seq * 0.25
    FROM seq_0_to_60;

-- jdoe's password is secret, kept as RegisterUser keeps it: Base64 of a salt and its PBKDF2 hash
INSERT INTO User_info VALUES ('Jane', 'Doe', 'jdoe',
    'V4m8pDTduqMhedy55IvKjw==:fOay7vPSeryddvlY83+IMgTJFKazFNHapDtpnuSvJ+c=', 'jdoe@example.com');
