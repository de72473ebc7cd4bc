-- Catalog AWS_V5: the tables the code reads and writes (plainest form).
CREATE TABLE [dbo].[t_BAS_BucketStock] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [AreaNo] int,
    [Barcode] nvarchar(50),
    [BucketNo] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [MachineID] int,
    [MaterialNo] nvarchar(50),
    [Qty] decimal(18,4),
    [SignedQty] decimal(18,4),
    [ValidFlag] bit DEFAULT 1,
    [op1] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_BAS_BucketStockAdjustment] (
    [AdjustFlag] int,
    [AdjustTime] datetime DEFAULT (getdate()),
    [AreaNo] int,
    [BucketNo] nvarchar(50),
    [MachineID] int,
    [MaterialNo] nvarchar(50),
    [Qty] decimal(18,4)
)
GO
CREATE TABLE [dbo].[t_BAS_BucketStockWorkOrder] (
    [CreateTime] datetime DEFAULT (getdate()),
    [Flag] int,
    [MaterialNo] nvarchar(50),
    [Qty] decimal(18,4),
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_BAS_MaterialBarcode] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Barcode] nvarchar(50),
    [BeUsed] bit DEFAULT 0,
    [CreateTime] datetime DEFAULT (getdate()),
    [ExpirationDate] datetime,
    [MaterialNo] nvarchar(50),
    [UnitBarcodeWeight] decimal(18,4),
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_WeighingRecord] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Batch] int,
    [ChannelNo] int,
    [HighSpeedTime] decimal(18,4),
    [IsError] bit DEFAULT 0,
    [IsValid] bit DEFAULT 1,
    [LowSpeedTime] decimal(18,4),
    [MaterialNo] nvarchar(50),
    [ScaleNo] int,
    [StartTime] datetime,
    [StepNo] int,
    [WeighTime] datetime,
    [WeighingValue] decimal(18,4),
    [WorkOrderNo] nvarchar(50),
    [op1] nvarchar(50),
    [Corp] nvarchar(50),
    [MachineID] int
)
GO
CREATE TABLE [dbo].[t_MFG_WeighingRecordBarcode] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Barcode] nvarchar(50),
    [Batch] int,
    [ChannelNo] int,
    [CreateTime] datetime DEFAULT (getdate()),
    [IsValid] bit DEFAULT 1,
    [MaterialNo] nvarchar(50),
    [StepNo] int,
    [WeighingValue] decimal(18,4),
    [WorkOrderNo] nvarchar(50),
    [Corp] nvarchar(50),
    [MachineID] int
)
GO
CREATE TABLE [dbo].[t_MFG_WorkOrder] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [BU_Code] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [FinishBatchNum] int DEFAULT 0,
    [FinishTime] datetime,
    [FinishWeight] decimal(18,4),
    [FormDate] datetime,
    [FormulaGUID] nvarchar(50),
    [IsJump] bit DEFAULT 0,
    [LineID] nvarchar(50),
    [MachineID] int,
    [OrderBatchNum] int,
    [OrderState] int,
    [OrderWeight] decimal(18,4),
    [ProductNo] nvarchar(50),
    [RejectsWeight] decimal(18,4),
    [SortID] int,
    [StartTime] datetime,
    [TargetBatchNum] int,
    [UpdateTime] datetime DEFAULT (getdate()),
    [WOGUID] nvarchar(50),
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_WorkOrderCompletionBarcode] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Barcode] nvarchar(50),
    [Batch] int,
    [BatchWeight] decimal(18,4),
    [CreateTime] datetime DEFAULT (getdate()),
    [IsValid] bit DEFAULT 1,
    [ShiftGuid] nvarchar(50),
    [WorkOrderNo] nvarchar(50),
    [Corp] nvarchar(50),
    [MachineID] int
)
GO
CREATE TABLE [dbo].[t_MFG_WorkOrderFormula] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [AreaNo] int,
    [BucketNo] nvarchar(50),
    [ChannelNo] int,
    [DropDiff] decimal(18,4),
    [Inch] decimal(18,4),
    [MaterialClass] int,
    [MaterialNo] nvarchar(50),
    [MaterialWeight] decimal(18,4),
    [PlcBucketNo] int,
    [ScaleNo] int,
    [Speed1] decimal(18,4),
    [Speed2] decimal(18,4),
    [Speed3] decimal(18,4),
    [StepNo] int,
    [Tolerance] decimal(18,4),
    [WeighingSequenceNo] int,
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_AlarmLog] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [AlarmCode] nvarchar(50),
    [AlarmGroup] nvarchar(50),
    [AlarmMsg] nvarchar(max),
    [AlarmTime] datetime,
    [Batch] int,
    [MachineID] int,
    [Notes] nvarchar(max),
    [WorkOrderNo] nvarchar(50),
    [Corp] nvarchar(50)
)
GO
