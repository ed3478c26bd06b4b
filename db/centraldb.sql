-- The tables of the centraldb database. The foreign keys are needed: VisitorService tells a
-- first visit by MySQL error 1452, which an attendance of an unknown NIC raises.
CREATE TABLE IF NOT EXISTS company (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Name VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS location (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Locationid INT NOT NULL,
  Companyid INT NOT NULL,
  FOREIGN KEY (Companyid) REFERENCES company (Id)
);

CREATE TABLE IF NOT EXISTS logins (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Username VARCHAR(100) NOT NULL,
  Password VARCHAR(100) NOT NULL,
  Companyid INT NOT NULL,
  FOREIGN KEY (Companyid) REFERENCES company (Id)
);

CREATE TABLE IF NOT EXISTS visitors (
  Nic VARCHAR(20) NOT NULL PRIMARY KEY,
  Name VARCHAR(100),
  Address VARCHAR(255),
  Telephone INT NOT NULL,
  Imagepath VARCHAR(255),
  Access INT NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS visitor_attendance (
  Id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Visitornic VARCHAR(20) NOT NULL,
  Date DATETIME NOT NULL,
  Temperature FLOAT NOT NULL,
  Location INT NOT NULL,
  Company INT NOT NULL,
  FOREIGN KEY (Visitornic) REFERENCES visitors (Nic),
  FOREIGN KEY (Location) REFERENCES location (Id),
  FOREIGN KEY (Company) REFERENCES company (Id)
);
