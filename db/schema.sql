-- FactorySales database (PostgreSQL). Applied to an empty database by the start script.
-- A record that other records still use can't be deleted: every reference is a foreign key.

-- T-SQL string concatenation, as the search of Products.aspx writes it.
CREATE OPERATOR + (LEFTARG = text, RIGHTARG = text, FUNCTION = textcat);

-- Text that compares without regard to letter case, as under SQL Server's default collation.
CREATE EXTENSION citext;

CREATE TABLE PricingUnits (
    ID serial PRIMARY KEY,
    Name varchar(50) NOT NULL
);

CREATE TABLE ProductCategories (
    ID serial PRIMARY KEY,
    Name varchar(100) NOT NULL
);

CREATE TABLE Discounts (
    ID serial PRIMARY KEY,
    Percentage numeric(5,2) NOT NULL DEFAULT 0 CHECK (Percentage >= 0 AND Percentage <= 100)
);

CREATE TABLE StoragesAddresses (
    ID serial PRIMARY KEY,
    Address varchar(200) NOT NULL,
    City varchar(100) NOT NULL,
    PostalCode varchar(10) NOT NULL,
    Phone varchar(20) NOT NULL
);

CREATE TABLE Storages (
    ID serial PRIMARY KEY,
    Name varchar(100) NOT NULL,
    StorageAddressID int NOT NULL REFERENCES StoragesAddresses (ID)
);

CREATE TABLE Products (
    ID serial PRIMARY KEY,
    Code int NOT NULL,
    Name varchar(100) NOT NULL,
    Description varchar(500) NOT NULL DEFAULT '',
    Price numeric(12,2) NOT NULL,
    PricingUnitID int NOT NULL REFERENCES PricingUnits (ID),
    ProductCategoryID int NOT NULL REFERENCES ProductCategories (ID),
    StockOnly boolean NOT NULL DEFAULT false
);

CREATE TABLE Stocks (
    ID serial PRIMARY KEY,
    ProductID int NOT NULL REFERENCES Products (ID),
    StorageID int NOT NULL REFERENCES Storages (ID),
    DiscountID int NOT NULL REFERENCES Discounts (ID),
    Quantity int NOT NULL DEFAULT 0
);

CREATE TABLE CustomersAddresses (
    ID serial PRIMARY KEY,
    CustomerUserID uuid NOT NULL UNIQUE,
    FullName varchar(200) NOT NULL,
    Address varchar(200) NOT NULL,
    City varchar(100) NOT NULL,
    PostalCode varchar(10) NOT NULL,
    Phone varchar(20) NOT NULL
);

CREATE TABLE Orders (
    ID serial PRIMARY KEY,
    CustomerUserID uuid NOT NULL,
    Comments varchar(1000) NOT NULL DEFAULT '',
    StorageAddressID int NOT NULL REFERENCES StoragesAddresses (ID),
    SubmitDate timestamp NOT NULL DEFAULT now(),
    CollectDate timestamp NOT NULL DEFAULT '2001-01-01',
    PricingDate timestamp NOT NULL DEFAULT '2001-01-01',
    DispatchDate timestamp NOT NULL DEFAULT '2001-01-01',
    DeliveryDate timestamp NOT NULL DEFAULT '2001-01-01',
    CancelDate timestamp NOT NULL DEFAULT '2001-01-01',
    CompleteDate timestamp NOT NULL DEFAULT '2001-01-01'
);

CREATE TABLE OrderProducts (
    ID serial PRIMARY KEY,
    OrderID int NOT NULL REFERENCES Orders (ID),
    ProductID int NOT NULL REFERENCES Products (ID),
    Price numeric(12,2) NOT NULL,
    Quantity int NOT NULL,
    Preorder boolean NOT NULL DEFAULT false
);

-- The catalogue as Products.aspx lists and searches it. MinPrice is the lowest price after a
-- stock's discount; Availability uses the texts of CodeClass.uf_s_AvailabilityEnumToString.
-- The searched texts are citext, so the search's LIKE ignores letter case.
CREATE VIEW vw_Products AS
SELECT p.ID, p.Code, p.Name::citext AS Name, p.Description::citext AS Description, pu.Name::citext AS PricingUnitName,
       COALESCE((SELECT MIN(ROUND(p.Price * (100 - d.Percentage) / 100, 2))
                 FROM Stocks s JOIN Discounts d ON d.ID = s.DiscountID
                 WHERE s.ProductID = p.ID), p.Price) AS MinPrice,
       p.Price, pc.Name::citext AS ProductCategoryName,
       CASE WHEN (SELECT COALESCE(SUM(s.Quantity), 0) FROM Stocks s WHERE s.ProductID = p.ID) > 0
            THEN 'Διαθέσιμο'
            WHEN p.StockOnly THEN 'Εξαντλημένο'
            ELSE 'Προπαραγγελία' END::citext AS Availability,
       p.StockOnly
FROM Products p
JOIN PricingUnits pu ON pu.ID = p.PricingUnitID
JOIN ProductCategories pc ON pc.ID = p.ProductCategoryID;
