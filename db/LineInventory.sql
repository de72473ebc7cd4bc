-- Catalog LineInventory: the tables the code reads and writes (plainest form).
CREATE TABLE [dbo].[t_BAS_Buckets] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [AreaNo] int,
    [BucketGroup] nvarchar(50),
    [BucketNo] nvarchar(50),
    [ChannelNum] int,
    [EditTime] datetime,
    [MaterialEditTime] datetime,
    [MaterialNo] nvarchar(50),
    [MesBinId] nvarchar(50),
    [PlcBucketNo] int
)
GO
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
CREATE TABLE [dbo].[t_BAS_MachineChannels] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [BucketChannel] int,
    [BucketID] int,
    [ChannelNo] int,
    [ChannelType] int,
    [Corp] nvarchar(50),
    [EditTime] datetime,
    [IsEnabled] bit,
    [MachineID] int,
    [SharedPipeline] bit,
    [SmallFlag] bit
)
GO
CREATE TABLE [dbo].[t_BAS_MachineChannelsTemp] (
    [ChannelNo] int,
    [ChannelType] int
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
CREATE TABLE [dbo].[t_BAS_Parts] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [BarcodeFormat] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [Creator] nvarchar(50),
    [EditTime] datetime,
    [Editor] nvarchar(50),
    [GroupNo1] nvarchar(50),
    [Notes] nvarchar(max),
    [PartClass] int,
    [PartName] nvarchar(50),
    [PartNo] nvarchar(50),
    [SafeStock] nvarchar(50),
    [UnitBagWeight] decimal(18,4),
    [UnitBarcodeWeight] decimal(18,4),
    [Units] nvarchar(50),
    [UsefulLife] int,
    [ValidFlag] bit DEFAULT 1
)
GO
