-- Catalog PMS: the tables the code reads and writes (plainest form).
CREATE TABLE [dbo].[t_MFG_ProcessTypeRecord] (
    [AttributeGroup] nvarchar(50),
    [AttributeID] nvarchar(50),
    [AttributeName] nvarchar(50),
    [AttributeTime] datetime,
    [AttributeValue] nvarchar(max),
    [Batch] int,
    [Corp] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [MachineID] int,
    [ProcessSN] int,
    [ProcessType] int,
    [SetSecTime] decimal(18,4),
    [StartTime] datetime,
    [StepEndTime] datetime,
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_WeighingRecheckRecord] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Batch] int,
    [Corp] nvarchar(50),
    [IsValid] bit DEFAULT 1,
    [MachineID] int,
    [RecheckingTime] datetime,
    [RecheckingValue] decimal(18,4),
    [ScaleNo] int,
    [SettingValue] decimal(18,4),
    [StepNo] int,
    [WeighingValue] decimal(18,4),
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_WorkOrderPackingList] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Batch] int,
    [Corp] nvarchar(50),
    [MachineID] int,
    [PackingWeight] decimal(18,4),
    [WorkOrderNo] nvarchar(50),
    [PackingNo] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate())
)
GO
CREATE TABLE [dbo].[t_MFG_ZWeighingRecord] (
    [Batch] int,
    [ChannelNo] int,
    [Corp] nvarchar(50),
    [HighSpeedTime] decimal(18,4),
    [IsError] bit DEFAULT 0,
    [IsValid] bit DEFAULT 1,
    [LowSpeedTime] decimal(18,4),
    [MachineID] int,
    [MaterialNo] nvarchar(50),
    [ScaleNo] int,
    [StartTime] datetime,
    [StepNo] int,
    [WeighTime] datetime,
    [WeighingValue] decimal(18,4),
    [WorkOrderNo] nvarchar(50),
    [op1] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_ZWeighingRecordBarcode] (
    [Barcode] nvarchar(50),
    [Batch] int,
    [ChannelNo] int,
    [Corp] nvarchar(50),
    [IsValid] bit DEFAULT 1,
    [MachineID] int,
    [MaterialNo] nvarchar(50),
    [StepNo] int,
    [WeighingValue] decimal(18,4),
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_ZWorkOrderCompletionBarcode] (
    [Barcode] nvarchar(50),
    [Batch] int,
    [BatchWeight] decimal(18,4),
    [Corp] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [IsValid] bit DEFAULT 1,
    [MachineID] int,
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_ZAlarmLog] (
    [AlarmGroup] nvarchar(50),
    [AlarmMsg] nvarchar(max),
    [AlarmTime] datetime,
    [Batch] int,
    [Corp] nvarchar(50),
    [MachineID] int,
    [WorkOrderNo] nvarchar(50)
)
GO
