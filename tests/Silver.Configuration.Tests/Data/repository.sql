-- A small database for the OLE DB stand-in: two user tables, the ESE repository tables and the
-- SQL Server / SQLBase catalogue views over SQLite's own catalogue.
CREATE TABLE Customers (Id INTEGER PRIMARY KEY, Name VARCHAR(50) NOT NULL, Active BIT, Created DATETIME, Balance DECIMAL(10,2), Photo BLOB);
INSERT INTO Customers VALUES (1, 'Alpha', 1, '2026-01-01', 10.5, NULL);
CREATE TABLE "Order Lines" (Id INTEGER PRIMARY KEY, Quantity INTEGER);

CREATE TABLE EbcGroups (GroupID INTEGER PRIMARY KEY, GroupName TEXT, Description TEXT);
CREATE TABLE EbcComponents (CompID TEXT PRIMARY KEY, GroupID INTEGER, ComponentName TEXT, Description TEXT, ComponentTypeID INTEGER, BaseTable TEXT);
CREATE TABLE EbcComponentRelations (CompRelationId TEXT PRIMARY KEY, CompId1 TEXT, CompId2 TEXT, CompRelationTypeId INTEGER, Enabled INTEGER);
CREATE TABLE EbcBasicTypes (BasicTypeId INTEGER PRIMARY KEY, BasicTypeName TEXT);
CREATE TABLE EbcPropTypes (PropTypeId INTEGER PRIMARY KEY, BasicTypeId INTEGER, PropPrecision INTEGER, PropScale INTEGER, NumericString INTEGER, "AutoIncrement" INTEGER, ZeroIsNull INTEGER);
CREATE TABLE EbcProps (PropId INTEGER PRIMARY KEY, CompId TEXT, PropName TEXT, Description TEXT, Caption TEXT, CaptionTermID INTEGER, BrowseID INTEGER, DefaultValue TEXT, PropTypeId INTEGER, NoEmpty INTEGER);
CREATE TABLE EbcPropRelations (PropRelationId INTEGER PRIMARY KEY, CompRelationId TEXT, PropId INTEGER, PropName TEXT, PropRelationTypeId INTEGER, PropRelationStateId INTEGER);

INSERT INTO EbcGroups VALUES (1, 'CRM', 'Relations'), (2, 'Logistics', 'Goods');
INSERT INTO EbcComponents VALUES
  ('c0000000-0000-0000-0000-000000000001', 1, 'Associates', 'Accounts', 0, NULL),
  ('c0000000-0000-0000-0000-000000000002', 1, 'cicmpy', 'Account table', 2, 'cicmpy'),
  ('c0000000-0000-0000-0000-000000000003', 2, 'Item', 'Items', 0, NULL),
  ('c0000000-0000-0000-0000-000000000004', 2, 'Items', 'Item table', 2, 'Items');
INSERT INTO EbcComponentRelations VALUES
  ('a0000000-0000-0000-0000-000000000001', 'c0000000-0000-0000-0000-000000000001', 'c0000000-0000-0000-0000-000000000002', 0, 1),
  ('a0000000-0000-0000-0000-000000000002', 'c0000000-0000-0000-0000-000000000003', 'c0000000-0000-0000-0000-000000000004', 0, 1),
  ('a0000000-0000-0000-0000-000000000003', 'c0000000-0000-0000-0000-000000000001', 'c0000000-0000-0000-0000-000000000003', 14, 1);
INSERT INTO EbcBasicTypes VALUES (0, 'String'), (1, 'Integer');
INSERT INTO EbcPropTypes VALUES (1, 0, 60, 0, 0, 0, 0), (2, 1, 10, 0, 0, 1, 0);
INSERT INTO EbcProps VALUES
  (1, 'c0000000-0000-0000-0000-000000000001', 'ID', 'Identifier', NULL, 100, NULL, NULL, 2, 1),
  (2, 'c0000000-0000-0000-0000-000000000001', 'Name', 'Account name', 'Name', 101, NULL, NULL, 1, 1),
  (3, 'c0000000-0000-0000-0000-000000000001', 'CustomerType', 'Type', 'Type', 102, 7, NULL, 1, 0),
  (4, 'c0000000-0000-0000-0000-000000000003', 'Code', 'Item code', 'Code', 103, NULL, NULL, 1, 1);
INSERT INTO EbcPropRelations VALUES
  (1, 'a0000000-0000-0000-0000-000000000001', 1, 'cmp_wwn', 0, 1),
  (2, 'a0000000-0000-0000-0000-000000000001', 2, 'cmp_name', 0, 0),
  (3, 'a0000000-0000-0000-0000-000000000002', 4, 'ItemCode', 0, 1);

CREATE VIEW sysobjects AS SELECT name, rowid AS id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS xtype, NULL AS crdate, 1 AS uid FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' AND name NOT IN ('sysobjects','syscolumns','systables');
CREATE VIEW syscolumns AS SELECT m.rowid AS id, p.name AS name FROM sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view');
CREATE VIEW systables AS SELECT name AS NAME, rowid AS SNUM, CASE type WHEN 'table' THEN 'T' ELSE 'V' END AS Type, 'N' AS System FROM sqlite_master WHERE type IN ('table','view');
