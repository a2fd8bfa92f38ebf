-- Tables of Data\BrilerelDb.db, one per row class of Obvalio.Core.DataModel (HelperDB).
-- HelperSQLite.Connection runs this file when it creates the database file.
CREATE TABLE User (Id INTEGER PRIMARY KEY, Name TEXT, Password TEXT, Level INTEGER, InTime DATETIME);
CREATE TABLE Report (Id INTEGER PRIMARY KEY, OrderNo INTEGER, Data BLOB, Parameter TEXT, Results TEXT, UserName TEXT, InTime DATETIME);
CREATE TABLE NLog (Id INTEGER PRIMARY KEY, DType TEXT, Data BLOB, Msg TEXT, User TEXT, InTime DATETIME);
CREATE TABLE CommandNLog (Id INTEGER PRIMARY KEY, IsUp INTEGER, IPaddress TEXT, Data TEXT, Msg TEXT, InTime DATETIME);
CREATE TABLE CANSetting (Id INTEGER PRIMARY KEY, Name TEXT, Remark TEXT, InTime DATETIME);
CREATE TABLE MFCTest (Id INTEGER PRIMARY KEY, Modules TEXT, CANID INTEGER, SegmentCount INTEGER, SegmentNO INTEGER, TestValue REAL, AverageValue REAL, ActualValue REAL, InTime DATETIME);
CREATE TABLE MFCSetting (Id INTEGER PRIMARY KEY, Modules TEXT, CANID INTEGER, SegmentCount INTEGER, SegmentNO INTEGER, SegmentMAXFlow REAL, A REAL, B REAL, C REAL, InTime DATETIME);
-- Sequence configurations of 004's UC_SequenceConfig (HelperDAL): sets, their items, run states.
-- UC_SequenceConfig looks a set's Name up as SequenceConfigName: the same value under that name.
CREATE TABLE SequenceConfigList (Id INTEGER PRIMARY KEY, Name TEXT, RunMode INTEGER, InTime DATETIME, SequenceConfigName TEXT AS (Name));
CREATE TABLE SequenceConfigItem (Id INTEGER PRIMARY KEY, Name TEXT, Counts INTEGER, SequeConfigID INTEGER, No INTEGER, Remarks TEXT, SetVolume INTEGER, SampleFlow INTEGER, IsDouble INTEGER, OnTimeInt INTEGER, On30MinInt INTEGER, Internal TEXT, N3608Valve INTEGER, N2207Valve INTEGER, SampleMode TEXT, ConfigName TEXT, InTime DATETIME);
CREATE TABLE SequenceRunState (Id INTEGER PRIMARY KEY, Name TEXT, Counts INTEGER, SequeConfigID INTEGER, No INTEGER, Remarks TEXT, SetVolume INTEGER, SampleFlow INTEGER, IsDouble INTEGER, OnTimeInt INTEGER, On30MinInt INTEGER, Internal TEXT, N3608Valve INTEGER, N2207Valve INTEGER, SampleMode TEXT, ConfigName TEXT, SequenceID INTEGER, ConfigListID INTEGER, AnalysisCount INTEGER, SampleCount INTEGER, InTime DATETIME);
