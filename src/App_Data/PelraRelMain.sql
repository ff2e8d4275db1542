-- The PelraRelMain database in the form that SQLite runs; start.sh creates PelraRelMain.db from it.
CREATE TABLE Users (ID INTEGER PRIMARY KEY, name nvarchar(50), surname nvarchar(50), username nvarchar(50),
  email nvarchar(50), password nvarchar(50), phone nvarchar(50), company nvarchar(50), isadmin bit NOT NULL DEFAULT 0);
CREATE TABLE VerifiedDomains (ID INTEGER PRIMARY KEY, DomainName nvarchar(50), DNSSRV nvarchar(50), Company nvarchar(50));
CREATE TABLE WindowsLiveIDs (ID INTEGER PRIMARY KEY, WL_ID nvarchar(50), WL_Password nvarchar(50), Company nvarchar(50));
CREATE TABLE Customers (ID INTEGER PRIMARY KEY, name nvarchar(50), surname nvarchar(50), email nvarchar(50), phone nvarchar(50),
  address nvarchar(100), company nvarchar(50), CompanyLogin nvarchar(50));
CREATE TABLE Products (ID INTEGER PRIMARY KEY, name nvarchar(50), type nvarchar(50), price int NOT NULL, Company nvarchar(50));
CREATE TABLE Invoices (ID INTEGER PRIMARY KEY, customerno int NOT NULL, productno int NOT NULL, amount int NOT NULL,
  totalprice int NOT NULL, Company nvarchar(50));
