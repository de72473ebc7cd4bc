-- MySQL/MariaDB database mixerdatacollection (DataCollectionUseMysql=Y): the tables 013 reads and writes (plainest form).
-- Load: mariadb < db/mixerdatacollection.sql; on Linux the server needs lower_case_table_names=1 (README).
CREATE DATABASE mixerdatacollection CHARACTER SET utf8mb4;
USE mixerdatacollection;
CREATE TABLE t_MFG_ProcessDataCollection (
    AttributeID varchar(50),
    AttributeName varchar(50),
    AttributeValue text,
    Batch int,
    CreateTime datetime,
    LineID int,
    MachineType int,
    ProcessType int,
    WorkOrderNo varchar(50)
);
CREATE TABLE t_MFG_ProcessTypeRecord (
    AttributeGroup varchar(50),
    AttributeID varchar(50),
    AttributeName varchar(50),
    AttributeTime datetime,
    AttributeValue text,
    Batch int,
    CreateTime datetime,
    ProcessSN int,
    ProcessType int,
    WorkOrderNo varchar(50)
);
