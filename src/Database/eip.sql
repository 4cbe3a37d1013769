-- Torvoza Fgs EIP: MariaDB schema and master data for the 维修退厂 bill
DROP DATABASE IF EXISTS eip;
CREATE DATABASE eip CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'eip'@'localhost' IDENTIFIED BY 'eip';
GRANT ALL ON eip.* TO 'eip'@'localhost';
USE eip;

CREATE TABLE UserRight (UserID VARCHAR(20), ModuleID VARCHAR(40), RightCode VARCHAR(40), PRIMARY KEY (UserID, ModuleID, RightCode));
CREATE TABLE Options (OptionKey VARCHAR(60) PRIMARY KEY, OptionValue VARCHAR(200));
CREATE TABLE Supplier (Supply_No VARCHAR(20) PRIMARY KEY, Supply_Abv VARCHAR(40), Supply_Name VARCHAR(100),
  Linkman VARCHAR(20), Tel VARCHAR(30), Address VARCHAR(100), StockDate DATE);
CREATE TABLE SizeClass (Size_Class VARCHAR(20), SizeNo INT, Size VARCHAR(10), PRIMARY KEY (Size_Class, SizeNo));
CREATE TABLE Color (ColorID VARCHAR(10) PRIMARY KEY, Color VARCHAR(20));
CREATE TABLE Goods (Goods_No VARCHAR(30) PRIMARY KEY, Goods_Name VARCHAR(60), Size_Class VARCHAR(20), Supply_No VARCHAR(20), DpPrice DECIMAL(12,2));
CREATE TABLE GoodsColor (Goods_No VARCHAR(30), ColorID VARCHAR(10), `Long` VARCHAR(10) NOT NULL DEFAULT '', PRIMARY KEY (Goods_No, ColorID, `Long`));
CREATE TABLE GoodsPlan (Goods_No VARCHAR(30) PRIMARY KEY, MachiningPrice DECIMAL(12,2), MaterialPrice DECIMAL(12,2));
CREATE TABLE GoodsLabel (Barcode VARCHAR(40) PRIMARY KEY, Goods_No VARCHAR(30), ColorID VARCHAR(10), `Long` VARCHAR(10) NOT NULL DEFAULT '',
  SizeNo INT, Status VARCHAR(20));
CREATE TABLE ScBackFactory (BackID VARCHAR(20) PRIMARY KEY, Back_Date DATETIME, Manual_ID VARCHAR(30), Supply_No VARCHAR(20),
  Remark VARCHAR(200), Posted BOOL NOT NULL DEFAULT 0, Operator VARCHAR(20), Operate_Date DATETIME, Modifier VARCHAR(20),
  Modify_Date DATETIME, JiZhang BOOL NOT NULL DEFAULT 0, JzOperator VARCHAR(20), Jz_Date DATETIME, PrintCount INT NOT NULL DEFAULT 0);
CREATE TABLE ScBackFactoryGoods (BackGoodsID VARCHAR(40) PRIMARY KEY, BackID VARCHAR(20), Goods_No VARCHAR(30), DpPrice DECIMAL(12,2),
  Quantity INT, UnitPrice DECIMAL(12,2), RepairDays INT, Item VARCHAR(40), `Explain` VARCHAR(200), SortNo INT);
CREATE TABLE ScBackFactoryDetail (AutoID INT AUTO_INCREMENT PRIMARY KEY, BackGoodsID VARCHAR(40), ColorID VARCHAR(10), `Long` VARCHAR(10),
  Quantity INT, S1 INT, S2 INT, S3 INT, S4 INT, S5 INT, S6 INT, S7 INT, S8 INT, S9 INT, S10 INT);
CREATE TABLE ScBackFactoryLabel (BackID VARCHAR(20), Barcode VARCHAR(40), Quantity INT, PRIMARY KEY (BackID, Barcode));
CREATE TABLE OperateLog (LogID INT AUTO_INCREMENT PRIMARY KEY, UserID VARCHAR(20), FileName VARCHAR(60), ModuleName VARCHAR(40),
  Action VARCHAR(20), BillID VARCHAR(20), Remark VARCHAR(200), LogTime DATETIME);
CREATE TABLE FindReport (ModuleID VARCHAR(80) PRIMARY KEY, ListSql TEXT);
CREATE TABLE GridLayout (FormName VARCHAR(60), UserID VARCHAR(20), ViewName VARCHAR(60), Layout TEXT, PRIMARY KEY (FormName, UserID, ViewName));

INSERT INTO FindReport VALUES ('Torvoza.Fgs.DAL.ScBackfactoryFind', 'SELECT m.BackID AS 单号, m.Manual_ID AS 手工单号, m.Supply_No AS 供应商编号, m.Back_Date AS 日期, m.Posted AS `单据状态#审核` FROM ScBackFactory m');
INSERT INTO UserRight VALUES ('001', 'ScBackfactory', 'New'), ('001', 'ScBackfactory', 'Modify'), ('001', 'ScBackfactory', 'Delete'),
  ('001', 'ScBackfactory', 'Post'), ('001', 'ScBackfactory', 'Print'), ('001', 'ScBackfactory', 'Export'),
  ('001', 'ScBackfactory', 'Barcode'), ('001', 'ScBackfactory', 'jzScBackfactory'), ('001', 'ScBackfactory', 'DpPrice'), ('001', 'ScBackfactory', 'UnitPrice'),
  ('002', 'ScBackfactory', 'New'), ('002', 'ScBackfactory', 'Modify');
INSERT INTO Options VALUES ('MaxSizeCount', '10'), ('FindFromServerOfLocalNoHave', '0'), ('UseGoodsLabel', '1'), ('PurchasePriceDecimal', '2');
INSERT INTO Supplier VALUES ('S001', '华美', '华美制衣厂', '王强', '020-81234567', '广州市白云区', '2026-01-01'),
  ('S002', '东方', '东方服饰有限公司', '李梅', '0571-87654321', '杭州市余杭区', '2026-01-01');
INSERT INTO SizeClass VALUES ('A', 1, 'S'), ('A', 2, 'M'), ('A', 3, 'L'), ('A', 4, 'XL'), ('B', 1, '28'), ('B', 2, '29'), ('B', 3, '30'), ('B', 4, '31');
INSERT INTO Color VALUES ('01', '黑色'), ('02', '白色'), ('03', '蓝色');
INSERT INTO Goods VALUES ('G1001', '男式衬衫', 'A', 'S001', 199.00), ('G1002', '女式外套', 'A', 'S001', 399.00),
  ('G2001', '牛仔裤', 'B', 'S002', 259.00), ('G2002', '休闲裤', 'B', 'S002', 229.00);
INSERT INTO GoodsColor VALUES ('G1001', '01', ''), ('G1001', '02', ''), ('G1002', '03', ''), ('G2001', '03', '32'), ('G2001', '03', '34'), ('G2002', '01', '32');
INSERT INTO GoodsPlan VALUES ('G1001', 45.50, 30.00), ('G1002', 80.00, 65.25), ('G2001', 50.00, 40.00), ('G2002', 42.00, 35.50);
INSERT INTO GoodsLabel VALUES ('1001010001', 'G1001', '01', '', 2, 'ScBackStore'), ('1001010002', 'G1001', '01', '', 3, 'ScBackStore'),
  ('1001020003', 'G1001', '02', '', 2, 'ScBackStore'), ('1002030004', 'G1002', '03', '', 1, 'ScBackStore'),
  ('1002030005', 'G1002', '03', '', 4, 'InStock'), ('2001030006', 'G2001', '03', '32', 3, 'ScBackStore'),
  ('2002010007', 'G2002', '01', '32', 2, 'ScBackStore');
INSERT INTO ScBackFactory VALUES ('SB202612010001', '2026-12-01', 'M-001', 'S001', '衬衫开线', 0, '001', '2026-12-01 09:00:00',
  NULL, NULL, 0, NULL, NULL, 0), ('SB202612020001', '2026-12-02', 'M-002', 'S002', '', 1, '001', '2026-12-02 10:00:00', NULL, NULL, 0, NULL, NULL, 0);
INSERT INTO ScBackFactoryGoods VALUES ('SB202612010001-1', 'SB202612010001', 'G1001', 199.00, 3, 75.50, 7, '开线', '', 0),
  ('SB202612020001-1', 'SB202612020001', 'G2001', 259.00, 1, 90.00, 5, '拉链', '', 0);
INSERT INTO ScBackFactoryDetail (BackGoodsID, ColorID, `Long`, Quantity, S1, S2, S3) VALUES ('SB202612010001-1', '01', '', 2, NULL, 1, 1),
  ('SB202612010001-1', '02', '', 1, NULL, 1, NULL), ('SB202612020001-1', '03', '32', 1, NULL, NULL, 1);
INSERT INTO ScBackFactoryLabel VALUES ('SB202612020001', '2001030006', 1);
