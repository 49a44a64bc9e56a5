CREATE TABLE Zips (
    ZipCode nvarchar NOT NULL PRIMARY KEY,
    City nvarchar,
    County nvarchar,
    State nvarchar,
    TaxRate decimal NOT NULL,
    tstamp blob
);
