-- AMMWS: the line's main catalog (T-SQL). Tables and procedures read by the report forms (005 MI04xx).

CREATE TABLE t_MFG_Formula (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    [GUID] nvarchar(50),
    FormulaCode nvarchar(50),
    FormulaName nvarchar(100)
)
GO
CREATE TABLE t_MFG_WorkOrder (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    WorkOrderNo nvarchar(50),
    LineID nvarchar(20),
    FormulaGUID nvarchar(50),
    TargetBatchNum int,
    FinishBatchNum int,
    StartTime datetime,
    FinishTime datetime,
    FormDate datetime
)
GO
CREATE TABLE t_MFG_WorkOrderFormula (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    WorkOrderNo nvarchar(50),
    ScaleNo int,
    StepNo int,
    MaterialNo nvarchar(50),
    MaterialWeight decimal(18,4),
    Tolerance decimal(18,4)
)
GO
CREATE TABLE t_MFG_WeighingRecord (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    WorkOrderNo nvarchar(50),
    ScaleNo nvarchar(10),
    StepNo int,
    Batch int,
    ChannelNo nvarchar(10),
    MaterialNo nvarchar(50),
    WeighingValue decimal(18,4),
    IsError int DEFAULT 0,
    IsValid int DEFAULT 1,
    op1 nvarchar(50),
    WeighTime datetime,
    StartTime datetime,
    HighSpeedTime int,
    LowSpeedTime int
)
GO
CREATE TABLE t_MFG_WorkOrderCompletionBarcode (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    WorkOrderNo nvarchar(50),
    Batch int,
    Barcode nvarchar(50),
    CreateTime datetime
)
GO
CREATE TABLE t_MFG_WeighingRecheckRecord (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    WorkOrderNo nvarchar(50),
    Batch int,
    ScaleNo int,
    StepNo int,
    SettingValue decimal(18,4),
    WeighingValue decimal(18,4),
    RecheckingValue decimal(18,4),
    RecheckingTime datetime,
    IsValid int DEFAULT 1
)
GO
CREATE TABLE t_MFG_AutoCheckScaleRecord (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    MachineID int,
    CalibrateType int,
    ScaleNo int,
    Tolerance decimal(18,4),
    StandardValue decimal(18,4),
    RealValue decimal(18,4),
    StartTime datetime,
    EndTime datetime,
    IsError int
)
GO
CREATE TABLE t_BAS_Parts (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    PartNo nvarchar(50),
    PartName nvarchar(100)
)
GO
CREATE TABLE t_SYS_AlarmLog (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    AlarmGroup nvarchar(50),
    AlarmTime datetime,
    AlarmCode nvarchar(50),
    AlarmMsg nvarchar(200),
    Notes nvarchar(200)
)
GO
CREATE TABLE t_SYS_MultiLanguageWords (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    WordCode nvarchar(50),
    [zh-CN] nvarchar(200),
    [en-US] nvarchar(200)
)
GO
CREATE TABLE t_SYS_OperationLog (
    id bigint IDENTITY(1,1) PRIMARY KEY,
    OperatingForm nvarchar(100),
    OperatingType nvarchar(50),
    Operator nvarchar(50),
    OperatingObject nvarchar(100),
    Field nvarchar(100),
    OldValve nvarchar(200),
    NewValue nvarchar(200),
    OperatingTime datetime
)
GO

-- 称量记录（按批次汇总）：工单、配方、批次、设定总重、称量总重；@IsTime=1 时按称量时间过滤
CREATE PROCEDURE p_GetWeighingRecord
    @WorkOrderNo nvarchar(50), @FromTime varchar(20), @ToTime varchar(20), @IsTime int,
    @FormulaCode nvarchar(50), @FormulaName nvarchar(100), @DecimalDigit int
AS
BEGIN
    SELECT t1.WorkOrderNo, t3.FormulaCode, t3.FormulaName, t1.Batch,
        MIN(t1.WeighTime) StartTime, MAX(t1.WeighTime) WeighTime,
        ROUND(ISNULL(MAX(t4.SettingValue), 0), @DecimalDigit) SettingValue,
        ROUND(SUM(t1.WeighingValue), @DecimalDigit) WeighingValue
    FROM t_MFG_WeighingRecord t1
    LEFT JOIN t_MFG_WorkOrder t2 ON t1.WorkOrderNo = t2.WorkOrderNo
    LEFT JOIN t_MFG_Formula t3 ON t2.FormulaGUID = t3.[GUID]
    LEFT JOIN (SELECT WorkOrderNo, SUM(MaterialWeight) SettingValue FROM t_MFG_WorkOrderFormula GROUP BY WorkOrderNo) t4 ON t1.WorkOrderNo = t4.WorkOrderNo
    WHERE t1.IsValid = 1 AND t1.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND ISNULL(t3.FormulaCode, '') LIKE '%' + @FormulaCode + '%' AND ISNULL(t3.FormulaName, '') LIKE '%' + @FormulaName + '%'
        AND (@IsTime = 0 OR (t1.WeighTime >= @FromTime AND t1.WeighTime <= @ToTime))
    GROUP BY t1.WorkOrderNo, t3.FormulaCode, t3.FormulaName, t1.Batch
    ORDER BY t1.WorkOrderNo, t1.Batch
END
GO
-- 同上，不含胶料秤（称量秤为 1..9 号秤）
CREATE PROCEDURE p_GetWeighingRecord_NotIncludeRubber
    @WorkOrderNo nvarchar(50), @FromTime varchar(20), @ToTime varchar(20), @IsTime int,
    @FormulaCode nvarchar(50), @FormulaName nvarchar(100), @DecimalDigit int
AS
BEGIN
    SELECT t1.WorkOrderNo, t3.FormulaCode, t3.FormulaName, t1.Batch,
        MIN(t1.WeighTime) StartTime, MAX(t1.WeighTime) WeighTime,
        ROUND(ISNULL(MAX(t4.SettingValue), 0), @DecimalDigit) SettingValue,
        ROUND(SUM(t1.WeighingValue), @DecimalDigit) WeighingValue
    FROM t_MFG_WeighingRecord t1
    LEFT JOIN t_MFG_WorkOrder t2 ON t1.WorkOrderNo = t2.WorkOrderNo
    LEFT JOIN t_MFG_Formula t3 ON t2.FormulaGUID = t3.[GUID]
    LEFT JOIN (SELECT WorkOrderNo, SUM(MaterialWeight) SettingValue FROM t_MFG_WorkOrderFormula WHERE ScaleNo > 0 AND ScaleNo < 10 GROUP BY WorkOrderNo) t4 ON t1.WorkOrderNo = t4.WorkOrderNo
    WHERE t1.IsValid = 1 AND t1.ScaleNo > 0 AND t1.ScaleNo < 10 AND t1.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND ISNULL(t3.FormulaCode, '') LIKE '%' + @FormulaCode + '%' AND ISNULL(t3.FormulaName, '') LIKE '%' + @FormulaName + '%'
        AND (@IsTime = 0 OR (t1.WeighTime >= @FromTime AND t1.WeighTime <= @ToTime))
    GROUP BY t1.WorkOrderNo, t3.FormulaCode, t3.FormulaName, t1.Batch
    ORDER BY t1.WorkOrderNo, t1.Batch
END
GO
-- 陪料称量记录（逐条）：工单、配方、批次、秤、步序、物料、称量值、称量时间
CREATE PROCEDURE p_GetWeighingRecord2
    @WorkOrderNo nvarchar(50), @FromTime varchar(20), @ToTime varchar(20), @IsTime int, @FormulaCode nvarchar(50)
AS
BEGIN
    SELECT t1.WorkOrderNo, t3.FormulaCode, t1.Batch, t1.ScaleNo, t1.StepNo, t1.MaterialNo, t5.PartName, t1.WeighingValue, t1.WeighTime
    FROM t_MFG_WeighingRecord t1
    LEFT JOIN t_MFG_WorkOrder t2 ON t1.WorkOrderNo = t2.WorkOrderNo
    LEFT JOIN t_MFG_Formula t3 ON t2.FormulaGUID = t3.[GUID]
    LEFT JOIN t_BAS_Parts t5 ON t1.MaterialNo = t5.PartNo
    WHERE t1.IsValid = 1 AND t1.WorkOrderNo LIKE '%' + @WorkOrderNo + '%' AND ISNULL(t3.FormulaCode, '') LIKE '%' + @FormulaCode + '%'
        AND (@IsTime = 0 OR (t1.WeighTime >= @FromTime AND t1.WeighTime <= @ToTime))
    ORDER BY t1.WorkOrderNo, t1.Batch, t1.ScaleNo, t1.StepNo
END
GO
-- 同上，不含胶料秤
CREATE PROCEDURE p_GetWeighingRecord_NotIncludeRubber2
    @WorkOrderNo nvarchar(50), @FromTime varchar(20), @ToTime varchar(20), @IsTime int, @FormulaCode nvarchar(50)
AS
BEGIN
    SELECT t1.WorkOrderNo, t3.FormulaCode, t1.Batch, t1.ScaleNo, t1.StepNo, t1.MaterialNo, t5.PartName, t1.WeighingValue, t1.WeighTime
    FROM t_MFG_WeighingRecord t1
    LEFT JOIN t_MFG_WorkOrder t2 ON t1.WorkOrderNo = t2.WorkOrderNo
    LEFT JOIN t_MFG_Formula t3 ON t2.FormulaGUID = t3.[GUID]
    LEFT JOIN t_BAS_Parts t5 ON t1.MaterialNo = t5.PartNo
    WHERE t1.IsValid = 1 AND t1.ScaleNo > 0 AND t1.ScaleNo < 10 AND t1.WorkOrderNo LIKE '%' + @WorkOrderNo + '%' AND ISNULL(t3.FormulaCode, '') LIKE '%' + @FormulaCode + '%'
        AND (@IsTime = 0 OR (t1.WeighTime >= @FromTime AND t1.WeighTime <= @ToTime))
    ORDER BY t1.WorkOrderNo, t1.Batch, t1.ScaleNo, t1.StepNo
END
GO
