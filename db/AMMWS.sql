-- Catalog AMMWS: the tables the code reads and writes (plainest form).
CREATE TABLE [dbo].[t_BAS_BasicDataChange] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [DataChangeGUID] nvarchar(50)
)
GO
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
CREATE TABLE [dbo].[t_BAS_BucketStockWorkOrder] (
    [CreateTime] datetime DEFAULT (getdate()),
    [Flag] int,
    [MaterialNo] nvarchar(50),
    [Qty] decimal(18,4),
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_BAS_Groups] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Corp] nvarchar(50),
    [MachineID] int,
    [GroupNo] nvarchar(50)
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
CREATE TABLE [dbo].[t_BAS_MachineParameter] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Corp] nvarchar(50),
    [DropDiff] decimal(18,4),
    [Inch] decimal(18,4),
    [MachineID] int,
    [ScaleNo] nvarchar(50),
    [Speed1] decimal(18,4),
    [Speed2] decimal(18,4),
    [Tolerance] decimal(18,4)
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
CREATE TABLE [dbo].[t_BAS_MultiTankChoice] (
    [AreaNo] int,
    [BucketNo] nvarchar(50),
    [PlcBucketNo] int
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
CREATE TABLE [dbo].[t_BAS_Shifts] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Corp] nvarchar(50),
    [GUID] nvarchar(50),
    [IsDefault] bit DEFAULT (0),
    [IsEffect] bit DEFAULT (0),
    [MachineID] int,
    [Notes] nvarchar(max),
    [ShiftNo] nvarchar(50),
    [ShiftTime] decimal(18,4),
    [UpdateTime] datetime DEFAULT (getdate()),
    [CreateTime] datetime DEFAULT (getdate())
)
GO
CREATE TABLE [dbo].[t_BAS_ShiftsEntry] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [EndTime] nvarchar(10),
    [EndTimeMinutes] int,
    [GroupNo] nvarchar(50),
    [IsMorrow] bit,
    [ShiftGuid] nvarchar(50),
    [ShiftName] nvarchar(50),
    [StartTime] nvarchar(10),
    [StartTimeMinutes] int
)
GO
CREATE TABLE [dbo].[t_BAS_ShiftsEntryHistory] (
    [EndTime] nvarchar(10),
    [EndTimeMinutes] int,
    [GroupNo] nvarchar(50),
    [IsMorrow] bit,
    [ShiftGuid] nvarchar(50),
    [ShiftName] nvarchar(50),
    [StartTime] nvarchar(10),
    [StartTimeMinutes] int
)
GO
CREATE TABLE [dbo].[t_BAS_ShiftsHistory] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Corp] nvarchar(50),
    [Guid] nvarchar(50),
    [IsDefault] bit,
    [IsEffect] bit,
    [MachineID] int,
    [ShiftNo] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [Notes] nvarchar(max)
)
GO
CREATE TABLE [dbo].[t_MFG_AutoCheckScaleRecord] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [CalibrateType] int,
    [Corp] nvarchar(50),
    [EndTime] datetime,
    [IsError] bit DEFAULT 0,
    [MachineID] int,
    [RealValue] decimal(18,4),
    [ScaleNo] int,
    [StandardValue] decimal(18,4),
    [StartTime] datetime,
    [Tolerance] decimal(18,4)
)
GO
CREATE TABLE [dbo].[t_MFG_DataCollection] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [WorkOrderNo] nvarchar(50),
    [Batch] int,
    [CreateTime] datetime DEFAULT (getdate())
)
GO
CREATE TABLE [dbo].[t_MFG_Formula] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Corp] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [D] decimal(18,4),
    [FormulaCode] nvarchar(50),
    [FormulaGroupNo] nvarchar(50),
    [FormulaName] nvarchar(50),
    [FormulaVersion] nvarchar(50),
    [GUID] nvarchar(50),
    [I] decimal(18,4),
    [MachineCode] nvarchar(50),
    [MaterialTotalWeight] decimal(18,4),
    [MaxRotatingSpeed] decimal(18,4),
    [MinRotatingSpeed] decimal(18,4),
    [P] decimal(18,4),
    [ProcCode] nvarchar(50),
    [ProductNo] nvarchar(50),
    [ReviewState] int,
    [ReviewTime] datetime,
    [UpdateTime] datetime DEFAULT (getdate()),
    [ValidFlag] bit DEFAULT 1
)
GO
CREATE TABLE [dbo].[t_MFG_FormulaBlowdownRouting] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Interval] decimal(18,4),
    [MFormulaGUID] nvarchar(50),
    [ScaleNo] int,
    [StepNo] int
)
GO
CREATE TABLE [dbo].[t_MFG_FormulaEntry] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [CreateTime] datetime DEFAULT (getdate()),
    [DropDiff] decimal(18,4),
    [FormulaType] int,
    [Inch] decimal(18,4),
    [MFormulaGUID] nvarchar(50),
    [MaterialNo] nvarchar(50),
    [MaterialWeight] decimal(18,4),
    [ProcID] int,
    [ProcessID] int,
    [ScaleNo] int,
    [Speed1] decimal(18,4),
    [Speed2] decimal(18,4),
    [StepNo] int,
    [Tolerance] decimal(18,4),
    [UpdateTime] datetime DEFAULT (getdate()),
    [ValidFlag] bit DEFAULT 1,
    [WeighingSequenceNo] int
)
GO
CREATE TABLE [dbo].[t_MFG_FormulaProcess] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [ActionID] int,
    [ClosingConditionID] int,
    [ConfigCode] nvarchar(50),
    [FallingTime] decimal(18,4),
    [HighLowSpeedID] int,
    [IsLowMixer] bit,
    [MFormulaGUID] nvarchar(50),
    [MixingTemp] decimal(18,4),
    [MixingTime] decimal(18,4),
    [PlatformID] int,
    [Pressure] decimal(18,4),
    [RisingTime] decimal(18,4),
    [RotateSpeed] decimal(18,4),
    [SN] int,
    [StepNo] int,
    [TurningTimes] int
)
GO
CREATE TABLE [dbo].[t_MFG_ManHours] (
    [Batch] int,
    [BeginTime] datetime,
    [Corp] nvarchar(50),
    [EndTime] datetime,
    [GroupID] int,
    [IsValid] bit DEFAULT 1,
    [MachineID] int,
    [Minutes] decimal(18,4),
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_Process] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [ProcCode] nvarchar(50),
    [ProcNum] int
)
GO
CREATE TABLE [dbo].[t_MFG_ProcessConfig] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [ConfigCode] nvarchar(50),
    [ConfigGroup] nvarchar(50),
    [ConfigSN] int,
    [LanguageWordCode] nvarchar(50),
    [zh-CN] nvarchar(max)
)
GO
CREATE TABLE [dbo].[t_MFG_ProcessDataCollection] (
    [ID] bigint IDENTITY(1,1) PRIMARY KEY,
    [AttributeID] nvarchar(50),
    [AttributeName] nvarchar(50),
    [AttributeValue] nvarchar(max),
    [Batch] int,
    [Corp] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [LineID] int,
    [MachineType] int,
    [ProcessType] int,
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_ProcessEntry] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [ActionID] int,
    [ClosingConditionID] int,
    [FallingTime] decimal(18,4),
    [MixingTemp] decimal(18,4),
    [MixingTime] decimal(18,4),
    [PlatformID] int,
    [Pressure] decimal(18,4),
    [ProcID] int,
    [ProcNo] nvarchar(50),
    [RisingTime] decimal(18,4),
    [RotateSpeed] decimal(18,4),
    [TurningTimes] int
)
GO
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
CREATE TABLE [dbo].[t_MFG_TRSDataCollection] (
    [Batch] int,
    [CurrentRotatingSpeed] decimal(18,4),
    [CurrentTemperature] decimal(18,4),
    [CurrentTime] decimal(18,4),
    [Ga] decimal(18,4),
    [Ge] decimal(18,4),
    [Go] decimal(18,4),
    [SetTemperature] decimal(18,4),
    [SetTime] decimal(18,4),
    [TargetSpeed] decimal(18,4),
    [WorkOrderNo] nvarchar(50),
    [ti] decimal(18,4),
    [tip] decimal(18,4),
    [tis] decimal(18,4)
)
GO
CREATE TABLE [dbo].[t_MFG_TRSParameter] (
    [Batch] int,
    [C] decimal(18,4),
    [Gn] decimal(18,4),
    [HighSpeed] decimal(18,4),
    [HighTime] decimal(18,4),
    [IntervalTime] decimal(18,4),
    [LowSpeed] decimal(18,4),
    [LowTime] decimal(18,4),
    [RotateSpeedChangeRange] decimal(18,4),
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_TRSStepData] (
    [Batch] int,
    [CurrentRotateSpeed] decimal(18,4),
    [CurrentTemperature] decimal(18,4),
    [CurrentTime] decimal(18,4),
    [OutPutRotateSpeed] decimal(18,4),
    [RotateSpeedAdd] decimal(18,4),
    [SetTemperature] decimal(18,4),
    [SetTime] decimal(18,4),
    [TemperatureDeviation] decimal(18,4),
    [TemperatureRiseSpeed] decimal(18,4),
    [TemperatureRiseSpeedDeviation] decimal(18,4),
    [TheoreticalRotateSpeed] decimal(18,4),
    [TheoreticalTemperature] decimal(18,4),
    [TheoreticalTemperatureRiseSpeed] decimal(18,4),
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
CREATE TABLE [dbo].[t_MFG_WorkingDataCollection] (
    [Batch] int,
    [Corp] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [DataType] int,
    [DataValue] nvarchar(max),
    [MachineID] int,
    [WorkOrderNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_MFG_WorkingTimeRecord] (
    [Corp] nvarchar(50),
    [MachineID] int,
    [WorkOrderNo] nvarchar(50)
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
CREATE TABLE [dbo].[t_MFG_WorkOrderBlowdownRouting] (
    [Interval] decimal(18,4),
    [ScaleNo] int,
    [StepNo] int,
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
CREATE TABLE [dbo].[t_MFG_WorkOrderProcess] (
    [ActionID] int,
    [ClosingConditionID] int,
    [ConfigCode] nvarchar(50),
    [FallingTime] decimal(18,4),
    [HighLowSpeedID] int,
    [IsLowMixer] bit,
    [MixingTemp] decimal(18,4),
    [MixingTime] decimal(18,4),
    [PlatformID] int,
    [Pressure] decimal(18,4),
    [RisingTime] decimal(18,4),
    [RotateSpeed] decimal(18,4),
    [SN] int,
    [StepNo] int,
    [TurningTimes] int,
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
CREATE TABLE [dbo].[t_SYS_AppConfig] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [ConfigItem] nvarchar(50),
    [ConfigTitle] nvarchar(50),
    [ConfigValue] nvarchar(max),
    [GroupCode] nvarchar(50),
    [LanguageWordCode] nvarchar(50),
    [SerialNumber] int
)
GO
CREATE TABLE [dbo].[t_SYS_DBBackupConfig] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [AutoBackup] bit,
    [BackupPath] varchar(500),
    [BackupTime] varchar(10),
    [DeleteFileWeeks] int,
    [NetworkPwd] nvarchar(50),
    [NetworkRootPath] varchar(500),
    [NetworkStorage] bit,
    [NetworkSubPath] varchar(200),
    [NetworkUserName] nvarchar(50),
    [ScaleType] nvarchar(50),
    [UpdateTime] datetime DEFAULT (getdate()),
    [Retain1] nvarchar(50),
    [Retain2] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_Encryption] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [LevelID] int,
    [LevelName] nvarchar(50),
    [Password] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_EquipmentLogin] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [CardNo] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [FaceNo] nvarchar(50),
    [IsValid] bit DEFAULT 1,
    [Notes] nvarchar(max),
    [UpdateTime] datetime DEFAULT (getdate()),
    [UserName] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_FormulaGroup] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Corp] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [GroupNo] nvarchar(50),
    [MachineID] int,
    [UpdateTime] datetime DEFAULT (getdate())
)
GO
CREATE TABLE [dbo].[t_SYS_FormWordMapping] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [WordCode] nvarchar(50),
    [FormName] nvarchar(50),
    [ControlName] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_IOConfig] (
    [IOAddress] nvarchar(50),
    [IODecimal] int,
    [IOGroup1] nvarchar(50),
    [IOGroup2] nvarchar(50),
    [IOGroup3] nvarchar(50),
    [IOLength] int,
    [zh-CN] nvarchar(max)
)
GO
CREATE TABLE [dbo].[t_SYS_MenuLevel] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [LevelID] int,
    [MenuHeader] nvarchar(50),
    [MenuName] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_MultiLanguageWords] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [LanguageCode] nvarchar(50),
    [LanguageText] nvarchar(max),
    [WordCode] nvarchar(50),
    [zh-CN] nvarchar(max),
    [vi-VN] nvarchar(max),
    [en-US] nvarchar(max),
    [ja-JP] nvarchar(max),
    [zh-TW] nvarchar(max),
    [th-TH] nvarchar(max),
    [tr-TR] nvarchar(max)
)
GO
CREATE TABLE [dbo].[t_SYS_OperationLog] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [Field] nvarchar(50),
    [NewValue] nvarchar(50),
    [OldValve] nvarchar(50),
    [OperatingForm] nvarchar(50),
    [OperatingObject] nvarchar(50),
    [OperatingTime] datetime,
    [OperatingType] nvarchar(50),
    [Operator] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_ProcErrorLog] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [ProcName] nvarchar(50),
    [ErrorMsg] nvarchar(max),
    [CreateTime] datetime DEFAULT (getdate())
)
GO
CREATE TABLE [dbo].[t_SYS_UploadTasks] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [FinishTime] datetime,
    [IsFinished] bit DEFAULT 0,
    [Parameter1] nvarchar(max),
    [Parameter2] nvarchar(max),
    [Parameter3] nvarchar(max),
    [TaskCode] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate())
)
GO
CREATE TABLE [dbo].[t_SYS_User] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [CardNo] nvarchar(50),
    [CreateTime] datetime DEFAULT (getdate()),
    [IsValid] bit DEFAULT 1,
    [Notes] nvarchar(max),
    [Password] nvarchar(50),
    [UpdateTime] datetime DEFAULT (getdate()),
    [UserGroupNo] nvarchar(50),
    [UserName] nvarchar(50),
    [UserNickName] nvarchar(50),
    [UserNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_UserAuthority] (
    [AuthNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_UserFinger] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [CreateTime] datetime DEFAULT (getdate()),
    [FingerFPID] int,
    [FingerTemplate] nvarchar(max),
    [Notes] nvarchar(max),
    [UserNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_UserGroup] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [CreateTime] datetime DEFAULT (getdate()),
    [IsDefault] bit DEFAULT 0,
    [IsValid] bit DEFAULT 1,
    [Notes] nvarchar(max),
    [UpdateTime] datetime DEFAULT (getdate()),
    [UserGroupName] nvarchar(50),
    [UserGroupNameText] nvarchar(50),
    [UserGroupNo] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_UserGroupMapping] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [CreateTime] datetime DEFAULT (getdate()),
    [UpdateTime] datetime DEFAULT (getdate()),
    [UserGroupNo] nvarchar(50),
    [UserName] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_UserGroupPermission] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [AuthNo] nvarchar(50),
    [AuthType] int,
    [CreateTime] datetime DEFAULT (getdate()),
    [IsDisplay] nvarchar(50),
    [IsEnable] nvarchar(50),
    [MenuNo] nvarchar(50),
    [ParentAuthNo] nvarchar(50),
    [RoleNo] nvarchar(50),
    [UserGroupNo] nvarchar(50),
    [Notes] nvarchar(max)
)
GO
CREATE TABLE [dbo].[t_SYS_WordBank] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [AlarmGroup] nvarchar(50),
    [LanguageWordCode] nvarchar(50),
    [WordCode] nvarchar(50),
    [WordGroup] nvarchar(50),
    [zh-CN] nvarchar(max),
    [en-US] nvarchar(max),
    [SortID] int
)
GO
-- p_CreateWorkOrderNo: numbers a new work order (WO + date + sequence when none was given), opens it at
-- the end of the queue and copies its formula's weighing steps, mixing process and discharge routing.
CREATE PROCEDURE [dbo].[p_CreateWorkOrderNo] @WOGUID nvarchar(50)
AS
BEGIN
    DECLARE @WorkOrderNo nvarchar(50)
    DECLARE @FormulaGUID nvarchar(50)
    SELECT @WorkOrderNo = WorkOrderNo, @FormulaGUID = FormulaGUID FROM t_MFG_WorkOrder WHERE WOGUID = @WOGUID
    IF ISNULL(@WorkOrderNo, '') = ''
        SELECT @WorkOrderNo = 'WO' + CONVERT(varchar(8), GETDATE(), 112) + RIGHT('000' + CAST(COUNT(*) + 1 AS varchar(10)), 3)
        FROM t_MFG_WorkOrder WHERE WorkOrderNo LIKE 'WO' + CONVERT(varchar(8), GETDATE(), 112) + '%'
    UPDATE t_MFG_WorkOrder SET WorkOrderNo = @WorkOrderNo, OrderState = 1, FinishBatchNum = 0, CreateTime = GETDATE(),
        SortID = (SELECT ISNULL(MAX(SortID), 0) + 1 FROM t_MFG_WorkOrder)
    WHERE WOGUID = @WOGUID
    INSERT INTO t_MFG_WorkOrderFormula (WorkOrderNo, ScaleNo, StepNo, MaterialNo, MaterialWeight, Speed1, Speed2, DropDiff, Tolerance, Inch, WeighingSequenceNo)
    SELECT @WorkOrderNo, ScaleNo, StepNo, MaterialNo, MaterialWeight, Speed1, Speed2, DropDiff, Tolerance, Inch, WeighingSequenceNo
    FROM t_MFG_FormulaEntry WHERE MFormulaGUID = @FormulaGUID
    INSERT INTO t_MFG_WorkOrderProcess (WorkOrderNo, SN, StepNo, ConfigCode, ActionID, MixingTime, MixingTemp, RotateSpeed, Pressure, PlatformID, ClosingConditionID, TurningTimes, RisingTime, FallingTime, HighLowSpeedID, IsLowMixer)
    SELECT @WorkOrderNo, SN, StepNo, ConfigCode, ActionID, MixingTime, MixingTemp, RotateSpeed, Pressure, PlatformID, ClosingConditionID, TurningTimes, RisingTime, FallingTime, HighLowSpeedID, IsLowMixer
    FROM t_MFG_FormulaProcess WHERE MFormulaGUID = @FormulaGUID
    INSERT INTO t_MFG_WorkOrderBlowdownRouting (WorkOrderNo, StepNo, ScaleNo, Interval)
    SELECT @WorkOrderNo, StepNo, ScaleNo, Interval FROM t_MFG_FormulaBlowdownRouting WHERE MFormulaGUID = @FormulaGUID
END
GO
-- p_ICreateWorkOrderNo: the same in the integrated database mode.
CREATE PROCEDURE [dbo].[p_ICreateWorkOrderNo] @WOGUID nvarchar(50)
AS
    EXEC p_CreateWorkOrderNo @WOGUID
GO
-- p_CreateFormulaBlowdownRouting: one discharge routing row (interval 0) for each step and scale of the
-- formula's weighing entries; rows whose step and scale are gone are removed.
CREATE PROCEDURE [dbo].[p_CreateFormulaBlowdownRouting] @MFormulaGUID nvarchar(50)
AS
BEGIN
    DELETE FROM t_MFG_FormulaBlowdownRouting WHERE MFormulaGUID = @MFormulaGUID
        AND NOT EXISTS (SELECT 1 FROM t_MFG_FormulaEntry e WHERE e.MFormulaGUID = @MFormulaGUID
            AND e.StepNo = t_MFG_FormulaBlowdownRouting.StepNo AND e.ScaleNo = t_MFG_FormulaBlowdownRouting.ScaleNo)
    INSERT INTO t_MFG_FormulaBlowdownRouting (MFormulaGUID, StepNo, ScaleNo, Interval)
    SELECT DISTINCT @MFormulaGUID, e.StepNo, e.ScaleNo, 0 FROM t_MFG_FormulaEntry e
    WHERE e.MFormulaGUID = @MFormulaGUID AND NOT EXISTS (SELECT 1 FROM t_MFG_FormulaBlowdownRouting b
        WHERE b.MFormulaGUID = @MFormulaGUID AND b.StepNo = e.StepNo AND b.ScaleNo = e.ScaleNo)
END
GO
-- p_CreateHighFormulaBlowdownRouting: the same for the high mixer control.
CREATE PROCEDURE [dbo].[p_CreateHighFormulaBlowdownRouting] @MFormulaGUID nvarchar(50)
AS
    EXEC p_CreateFormulaBlowdownRouting @MFormulaGUID
GO
-- p_CreatePackingList: books one package of a work order (the next batch number) and returns it.
CREATE PROCEDURE [dbo].[p_CreatePackingList] @PackingNo nvarchar(50), @WorkOrderNo nvarchar(50), @PackingWeight decimal(18,4), @MachineID int
AS
BEGIN
    INSERT INTO t_MFG_WorkOrderPackingList (PackingNo, WorkOrderNo, Batch, PackingWeight, MachineID, CreateTime)
    SELECT @PackingNo, @WorkOrderNo, COUNT(*) + 1, @PackingWeight, @MachineID, GETDATE() FROM t_MFG_WorkOrderPackingList WHERE WorkOrderNo = @WorkOrderNo
    SELECT * FROM t_MFG_WorkOrderPackingList WHERE PackingNo = @PackingNo
END
GO
-- p_GetWeighingRecord (生产批次报表): one row per batch of the valid weighing records, filtered by work order,
-- weighing time (when @IsTime = 1), formula code and name: the batch's set weight (the work order's formula) and
-- weighed total, rounded to @DecimalDigit places.
CREATE PROCEDURE [dbo].[p_GetWeighingRecord] @WorkOrderNo nvarchar(50), @FromTime datetime, @ToTime datetime, @IsTime int,
    @FormulaCode nvarchar(50), @FormulaName nvarchar(50), @DecimalDigit int
AS
    SELECT w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch, ROUND(ISNULL(MAX(s.SettingValue), 0), @DecimalDigit) AS SettingValue,
        ROUND(SUM(w.WeighingValue), @DecimalDigit) AS WeighingValue, MAX(w.WeighTime) AS WeighTime
    FROM t_MFG_WeighingRecord w
    LEFT JOIN t_MFG_WorkOrder o ON o.WorkOrderNo = w.WorkOrderNo
    LEFT JOIN t_MFG_Formula f ON f.[GUID] = o.FormulaGUID
    LEFT JOIN (SELECT WorkOrderNo, SUM(MaterialWeight) AS SettingValue FROM t_MFG_WorkOrderFormula GROUP BY WorkOrderNo) s ON s.WorkOrderNo = w.WorkOrderNo
    WHERE w.IsValid = 1 AND w.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND (@IsTime = 0 OR w.WeighTime BETWEEN @FromTime AND @ToTime)
        AND ISNULL(f.FormulaCode, '') LIKE '%' + @FormulaCode + '%' AND ISNULL(f.FormulaName, '') LIKE '%' + @FormulaName + '%'
    GROUP BY w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch
    ORDER BY w.WorkOrderNo, w.Batch
GO
-- p_GetWeighingRecord_NotIncludeRubber: the same without the rubber scale (scale 0).
CREATE PROCEDURE [dbo].[p_GetWeighingRecord_NotIncludeRubber] @WorkOrderNo nvarchar(50), @FromTime datetime, @ToTime datetime, @IsTime int,
    @FormulaCode nvarchar(50), @FormulaName nvarchar(50), @DecimalDigit int
AS
    SELECT w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch, ROUND(ISNULL(MAX(s.SettingValue), 0), @DecimalDigit) AS SettingValue,
        ROUND(SUM(w.WeighingValue), @DecimalDigit) AS WeighingValue, MAX(w.WeighTime) AS WeighTime
    FROM t_MFG_WeighingRecord w
    LEFT JOIN t_MFG_WorkOrder o ON o.WorkOrderNo = w.WorkOrderNo
    LEFT JOIN t_MFG_Formula f ON f.[GUID] = o.FormulaGUID
    LEFT JOIN (SELECT WorkOrderNo, SUM(MaterialWeight) AS SettingValue FROM t_MFG_WorkOrderFormula WHERE ScaleNo > 0 GROUP BY WorkOrderNo) s ON s.WorkOrderNo = w.WorkOrderNo
    WHERE w.IsValid = 1 AND w.ScaleNo > 0 AND w.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND (@IsTime = 0 OR w.WeighTime BETWEEN @FromTime AND @ToTime)
        AND ISNULL(f.FormulaCode, '') LIKE '%' + @FormulaCode + '%' AND ISNULL(f.FormulaName, '') LIKE '%' + @FormulaName + '%'
    GROUP BY w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch
    ORDER BY w.WorkOrderNo, w.Batch
GO
-- p_GetWeighingRecord2 (陪料): the valid weighing records one by one, filtered by work order, weighing time and formula.
CREATE PROCEDURE [dbo].[p_GetWeighingRecord2] @WorkOrderNo nvarchar(50), @FromTime datetime, @ToTime datetime, @IsTime int, @FormulaCode nvarchar(50)
AS
    SELECT w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch, w.ScaleNo, w.StepNo, w.ChannelNo, w.MaterialNo, p.PartName,
        w.WeighingValue, w.WeighTime, w.op1
    FROM t_MFG_WeighingRecord w
    LEFT JOIN t_MFG_WorkOrder o ON o.WorkOrderNo = w.WorkOrderNo
    LEFT JOIN t_MFG_Formula f ON f.[GUID] = o.FormulaGUID
    LEFT JOIN t_BAS_Parts p ON p.PartNo = w.MaterialNo
    WHERE w.IsValid = 1 AND w.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND (@IsTime = 0 OR w.WeighTime BETWEEN @FromTime AND @ToTime)
        AND ISNULL(f.FormulaCode, '') LIKE '%' + @FormulaCode + '%'
    ORDER BY w.WorkOrderNo, w.Batch, w.StepNo, w.ScaleNo
GO
CREATE PROCEDURE [dbo].[p_GetWeighingRecord_NotIncludeRubber2] @WorkOrderNo nvarchar(50), @FromTime datetime, @ToTime datetime, @IsTime int, @FormulaCode nvarchar(50)
AS
    SELECT w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch, w.ScaleNo, w.StepNo, w.ChannelNo, w.MaterialNo, p.PartName,
        w.WeighingValue, w.WeighTime, w.op1
    FROM t_MFG_WeighingRecord w
    LEFT JOIN t_MFG_WorkOrder o ON o.WorkOrderNo = w.WorkOrderNo
    LEFT JOIN t_MFG_Formula f ON f.[GUID] = o.FormulaGUID
    LEFT JOIN t_BAS_Parts p ON p.PartNo = w.MaterialNo
    WHERE w.IsValid = 1 AND w.ScaleNo > 0 AND w.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND (@IsTime = 0 OR w.WeighTime BETWEEN @FromTime AND @ToTime)
        AND ISNULL(f.FormulaCode, '') LIKE '%' + @FormulaCode + '%'
    ORDER BY w.WorkOrderNo, w.Batch, w.StepNo, w.ScaleNo
GO
-- p_IGetWeighingRecord*: the same for the integrated database mode, from the line's records in PMS.
CREATE PROCEDURE [dbo].[p_IGetWeighingRecord] @WorkOrderNo nvarchar(50), @FromTime datetime, @ToTime datetime, @IsTime int,
    @FormulaCode nvarchar(50), @Corp nvarchar(50), @MachineID int
AS
    SELECT w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch, ISNULL(MAX(s.SettingValue), 0) AS SettingValue,
        SUM(w.WeighingValue) AS WeighingValue, MAX(w.WeighTime) AS WeighTime
    FROM [PMS].[dbo].[t_MFG_ZWeighingRecord] w
    LEFT JOIN t_MFG_WorkOrder o ON o.WorkOrderNo = w.WorkOrderNo
    LEFT JOIN t_MFG_Formula f ON f.[GUID] = o.FormulaGUID
    LEFT JOIN (SELECT WorkOrderNo, SUM(MaterialWeight) AS SettingValue FROM t_MFG_WorkOrderFormula GROUP BY WorkOrderNo) s ON s.WorkOrderNo = w.WorkOrderNo
    WHERE w.IsValid = 1 AND w.Corp = @Corp AND w.MachineID = @MachineID AND w.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND (@IsTime = 0 OR w.WeighTime BETWEEN @FromTime AND @ToTime) AND ISNULL(f.FormulaCode, '') LIKE '%' + @FormulaCode + '%'
    GROUP BY w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch
    ORDER BY w.WorkOrderNo, w.Batch
GO
CREATE PROCEDURE [dbo].[p_IGetWeighingRecord_NotIncludeRubber] @WorkOrderNo nvarchar(50), @FromTime datetime, @ToTime datetime, @IsTime int,
    @FormulaCode nvarchar(50), @Corp nvarchar(50), @MachineID int
AS
    SELECT w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch, ISNULL(MAX(s.SettingValue), 0) AS SettingValue,
        SUM(w.WeighingValue) AS WeighingValue, MAX(w.WeighTime) AS WeighTime
    FROM [PMS].[dbo].[t_MFG_ZWeighingRecord] w
    LEFT JOIN t_MFG_WorkOrder o ON o.WorkOrderNo = w.WorkOrderNo
    LEFT JOIN t_MFG_Formula f ON f.[GUID] = o.FormulaGUID
    LEFT JOIN (SELECT WorkOrderNo, SUM(MaterialWeight) AS SettingValue FROM t_MFG_WorkOrderFormula WHERE ScaleNo > 0 GROUP BY WorkOrderNo) s ON s.WorkOrderNo = w.WorkOrderNo
    WHERE w.IsValid = 1 AND w.ScaleNo > 0 AND w.Corp = @Corp AND w.MachineID = @MachineID AND w.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND (@IsTime = 0 OR w.WeighTime BETWEEN @FromTime AND @ToTime) AND ISNULL(f.FormulaCode, '') LIKE '%' + @FormulaCode + '%'
    GROUP BY w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch
    ORDER BY w.WorkOrderNo, w.Batch
GO
CREATE PROCEDURE [dbo].[p_IGetWeighingRecord2] @WorkOrderNo nvarchar(50), @FromTime datetime, @ToTime datetime, @IsTime int,
    @FormulaCode nvarchar(50), @Corp nvarchar(50), @MachineID int
AS
    SELECT w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch, w.ScaleNo, w.StepNo, w.ChannelNo, w.MaterialNo, p.PartName,
        w.WeighingValue, w.WeighTime, w.op1
    FROM [PMS].[dbo].[t_MFG_ZWeighingRecord] w
    LEFT JOIN t_MFG_WorkOrder o ON o.WorkOrderNo = w.WorkOrderNo
    LEFT JOIN t_MFG_Formula f ON f.[GUID] = o.FormulaGUID
    LEFT JOIN t_BAS_Parts p ON p.PartNo = w.MaterialNo
    WHERE w.IsValid = 1 AND w.Corp = @Corp AND w.MachineID = @MachineID AND w.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND (@IsTime = 0 OR w.WeighTime BETWEEN @FromTime AND @ToTime) AND ISNULL(f.FormulaCode, '') LIKE '%' + @FormulaCode + '%'
    ORDER BY w.WorkOrderNo, w.Batch, w.StepNo, w.ScaleNo
GO
CREATE PROCEDURE [dbo].[p_IGetWeighingRecord_NotIncludeRubber2] @WorkOrderNo nvarchar(50), @FromTime datetime, @ToTime datetime, @IsTime int,
    @FormulaCode nvarchar(50), @Corp nvarchar(50), @MachineID int
AS
    SELECT w.WorkOrderNo, f.FormulaCode, f.FormulaName, w.Batch, w.ScaleNo, w.StepNo, w.ChannelNo, w.MaterialNo, p.PartName,
        w.WeighingValue, w.WeighTime, w.op1
    FROM [PMS].[dbo].[t_MFG_ZWeighingRecord] w
    LEFT JOIN t_MFG_WorkOrder o ON o.WorkOrderNo = w.WorkOrderNo
    LEFT JOIN t_MFG_Formula f ON f.[GUID] = o.FormulaGUID
    LEFT JOIN t_BAS_Parts p ON p.PartNo = w.MaterialNo
    WHERE w.IsValid = 1 AND w.ScaleNo > 0 AND w.Corp = @Corp AND w.MachineID = @MachineID AND w.WorkOrderNo LIKE '%' + @WorkOrderNo + '%'
        AND (@IsTime = 0 OR w.WeighTime BETWEEN @FromTime AND @ToTime) AND ISNULL(f.FormulaCode, '') LIKE '%' + @FormulaCode + '%'
    ORDER BY w.WorkOrderNo, w.Batch, w.StepNo, w.ScaleNo
GO
-- Seed of the user and permission tables: what 014's role reset (frm_RoleInit, D_Menu.CreateUserGroupAuthorityInfo)
-- writes from Xml\menu.xml and Xml\menuAuth.xml; groups sa, default, level-1..3; users level-1..3 (password 1234).
INSERT INTO [dbo].[t_SYS_UserGroup] ([IsDefault],[IsValid],[Notes],[UserGroupName],[UserGroupNameText],[UserGroupNo]) VALUES
(0,1,N'',N'sa',N'开发者权限',N'sa'),
(1,1,N'未登录的默认权限',N'default',N'默认用户组',N'default'),
(0,1,N'',N'level-1',N'level-1',N'level-1'),
(0,1,N'',N'level-2',N'level-2',N'level-2'),
(0,1,N'',N'level-3',N'level-3',N'level-3')
GO
INSERT INTO [dbo].[t_SYS_User] ([IsValid],[Notes],[Password],[UserName],[UserNickName],[UserNo]) VALUES
(1,N'',N'f01683dbfcb1992c4f232eb33b579101',N'LanteBex',N'LanteBex',N'LanteBex'),
(1,N'',N'81dc9bdb52d04dc20036dbd8313ed055',N'level-1',N'level-1',N'level-1'),
(1,N'',N'81dc9bdb52d04dc20036dbd8313ed055',N'level-2',N'level-2',N'level-2'),
(1,N'',N'81dc9bdb52d04dc20036dbd8313ed055',N'level-3',N'level-3',N'level-3')
GO
INSERT INTO [dbo].[t_SYS_UserGroupMapping] ([UserGroupNo],[UserName]) VALUES
(N'sa',N'LanteBex'),
(N'level-1',N'level-1'),
(N'level-2',N'level-2'),
(N'level-3',N'level-3')
GO
INSERT INTO [dbo].[t_SYS_UserGroupPermission] ([AuthNo],[AuthType],[IsDisplay],[IsEnable],[ParentAuthNo],[RoleNo],[UserGroupNo]) VALUES
(N'MI01',0,N'1',N'1',N'',N'',N'sa'),
(N'MI0101',1,N'1',N'1',N'MI01',N'',N'sa'),
(N'MI0102',1,N'1',N'1',N'MI01',N'',N'sa'),
(N'MI0103',1,N'1',N'1',N'MI01',N'',N'sa'),
(N'MI0109',1,N'1',N'1',N'MI01',N'',N'sa'),
(N'MI0104',1,N'1',N'1',N'MI01',N'',N'sa'),
(N'MI0105',1,N'1',N'1',N'MI01',N'',N'sa'),
(N'MI0106',1,N'1',N'1',N'MI01',N'',N'sa'),
(N'MI0107',2,N'1',N'1',N'MI01',N'',N'sa'),
(N'MI0108',2,N'1',N'1',N'MI01',N'',N'sa'),
(N'MI02',0,N'1',N'1',N'',N'',N'sa'),
(N'MI0201',1,N'1',N'1',N'MI02',N'',N'sa'),
(N'MI0202',1,N'1',N'1',N'MI02',N'',N'sa'),
(N'MI0203',1,N'1',N'1',N'MI02',N'',N'sa'),
(N'MI03',0,N'1',N'1',N'',N'',N'sa'),
(N'MI0301',1,N'1',N'1',N'MI03',N'',N'sa'),
(N'MI0302',1,N'1',N'1',N'MI03',N'',N'sa'),
(N'MI0303',1,N'1',N'1',N'MI03',N'',N'sa'),
(N'MI04',0,N'1',N'1',N'',N'',N'sa'),
(N'MI0401',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI0403',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI0405',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI0406',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI0407',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI0408',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI0409',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI0411',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI0412',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI0413',1,N'1',N'1',N'MI04',N'',N'sa'),
(N'MI05',0,N'1',N'1',N'',N'',N'sa'),
(N'MI0501',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0502',0,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI050201',2,N'1',N'1',N'MI0502',N'',N'sa'),
(N'MI050202',2,N'1',N'1',N'MI0502',N'',N'sa'),
(N'MI050203',2,N'1',N'1',N'MI0502',N'',N'sa'),
(N'MI050204',2,N'1',N'1',N'MI0502',N'',N'sa'),
(N'MI050205',2,N'1',N'1',N'MI0502',N'',N'sa'),
(N'MI050206',2,N'1',N'1',N'MI0502',N'',N'sa'),
(N'MI050207',2,N'1',N'1',N'MI0502',N'',N'sa'),
(N'MI0503',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0504',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0505',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0506',4,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0507',4,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0508',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0509',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0510',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0511',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0512',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0513',0,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI051301',1,N'1',N'1',N'MI0513',N'',N'sa'),
(N'MI051302',1,N'1',N'1',N'MI0513',N'',N'sa'),
(N'MI051303',1,N'1',N'1',N'MI0513',N'',N'sa'),
(N'MI051304',1,N'1',N'1',N'MI0513',N'',N'sa'),
(N'MI051305',1,N'1',N'1',N'MI0513',N'',N'sa'),
(N'MI051306',1,N'1',N'1',N'MI0513',N'',N'sa'),
(N'MI051307',1,N'1',N'1',N'MI0513',N'',N'sa'),
(N'MI0514',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0515',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0516',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0517',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0518',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI0519',1,N'1',N'1',N'MI05',N'',N'sa'),
(N'MI01',0,N'1',N'1',N'',N'',N'default'),
(N'MI0106',1,N'1',N'1',N'MI01',N'',N'default'),
(N'MI0108',2,N'1',N'1',N'MI01',N'',N'default'),
(N'MI05',0,N'1',N'1',N'',N'',N'default'),
(N'MI0502',0,N'1',N'1',N'MI05',N'',N'default'),
(N'MI050201',2,N'1',N'1',N'MI0502',N'',N'default'),
(N'MI050202',2,N'1',N'1',N'MI0502',N'',N'default'),
(N'MI050203',2,N'1',N'1',N'MI0502',N'',N'default'),
(N'MI050204',2,N'1',N'1',N'MI0502',N'',N'default'),
(N'MI050205',2,N'1',N'1',N'MI0502',N'',N'default'),
(N'MI050206',2,N'1',N'1',N'MI0502',N'',N'default'),
(N'MI050207',2,N'1',N'1',N'MI0502',N'',N'default'),
(N'MI01',0,N'1',N'1',N'',N'',N'level-1'),
(N'MI0101',1,N'1',N'1',N'MI01',N'',N'level-1'),
(N'MI0102',1,N'1',N'1',N'MI01',N'',N'level-1'),
(N'MI0103',1,N'1',N'1',N'MI01',N'',N'level-1'),
(N'MI0109',1,N'1',N'1',N'MI01',N'',N'level-1'),
(N'MI0104',1,N'1',N'1',N'MI01',N'',N'level-1'),
(N'MI0105',1,N'1',N'1',N'MI01',N'',N'level-1'),
(N'MI0106',1,N'1',N'1',N'MI01',N'',N'level-1'),
(N'MI0107',2,N'1',N'1',N'MI01',N'',N'level-1'),
(N'MI0108',2,N'1',N'1',N'MI01',N'',N'level-1'),
(N'MI02',0,N'1',N'1',N'',N'',N'level-1'),
(N'MI0201',1,N'1',N'1',N'MI02',N'',N'level-1'),
(N'MI0202',1,N'1',N'1',N'MI02',N'',N'level-1'),
(N'MI0203',1,N'1',N'1',N'MI02',N'',N'level-1'),
(N'MI03',0,N'1',N'1',N'',N'',N'level-1'),
(N'MI0301',1,N'1',N'1',N'MI03',N'',N'level-1'),
(N'MI0302',1,N'1',N'1',N'MI03',N'',N'level-1'),
(N'MI0303',1,N'1',N'1',N'MI03',N'',N'level-1'),
(N'MI04',0,N'1',N'1',N'',N'',N'level-1'),
(N'MI0401',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI0403',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI0405',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI0406',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI0407',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI0408',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI0409',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI0411',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI0412',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI0413',1,N'1',N'1',N'MI04',N'',N'level-1'),
(N'MI05',0,N'1',N'1',N'',N'',N'level-1'),
(N'MI0501',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0502',0,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI050201',2,N'1',N'1',N'MI0502',N'',N'level-1'),
(N'MI050202',2,N'1',N'1',N'MI0502',N'',N'level-1'),
(N'MI050203',2,N'1',N'1',N'MI0502',N'',N'level-1'),
(N'MI050204',2,N'1',N'1',N'MI0502',N'',N'level-1'),
(N'MI050205',2,N'1',N'1',N'MI0502',N'',N'level-1'),
(N'MI050206',2,N'1',N'1',N'MI0502',N'',N'level-1'),
(N'MI050207',2,N'1',N'1',N'MI0502',N'',N'level-1'),
(N'MI0503',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0504',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0505',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0506',4,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0507',4,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0508',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0509',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0510',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0511',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0512',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0513',0,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI051301',1,N'1',N'1',N'MI0513',N'',N'level-1'),
(N'MI051302',1,N'1',N'1',N'MI0513',N'',N'level-1'),
(N'MI051303',1,N'1',N'1',N'MI0513',N'',N'level-1'),
(N'MI051304',1,N'1',N'1',N'MI0513',N'',N'level-1'),
(N'MI051305',1,N'1',N'1',N'MI0513',N'',N'level-1'),
(N'MI051306',1,N'1',N'1',N'MI0513',N'',N'level-1'),
(N'MI051307',1,N'1',N'1',N'MI0513',N'',N'level-1'),
(N'MI0514',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0515',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0516',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0517',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0518',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI0519',1,N'1',N'1',N'MI05',N'',N'level-1'),
(N'MI01',0,N'1',N'1',N'',N'',N'level-2'),
(N'MI0101',1,N'1',N'1',N'MI01',N'',N'level-2'),
(N'MI0102',1,N'1',N'1',N'MI01',N'',N'level-2'),
(N'MI0103',1,N'1',N'1',N'MI01',N'',N'level-2'),
(N'MI0109',1,N'1',N'1',N'MI01',N'',N'level-2'),
(N'MI0104',1,N'1',N'1',N'MI01',N'',N'level-2'),
(N'MI0105',1,N'1',N'1',N'MI01',N'',N'level-2'),
(N'MI0106',1,N'1',N'1',N'MI01',N'',N'level-2'),
(N'MI0107',2,N'1',N'1',N'MI01',N'',N'level-2'),
(N'MI0108',2,N'1',N'1',N'MI01',N'',N'level-2'),
(N'MI02',0,N'1',N'1',N'',N'',N'level-2'),
(N'MI0201',1,N'1',N'1',N'MI02',N'',N'level-2'),
(N'MI0202',1,N'1',N'1',N'MI02',N'',N'level-2'),
(N'MI0203',1,N'1',N'1',N'MI02',N'',N'level-2'),
(N'MI03',0,N'1',N'1',N'',N'',N'level-2'),
(N'MI0301',1,N'1',N'1',N'MI03',N'',N'level-2'),
(N'MI0302',1,N'1',N'1',N'MI03',N'',N'level-2'),
(N'MI0303',1,N'1',N'1',N'MI03',N'',N'level-2'),
(N'MI04',0,N'1',N'1',N'',N'',N'level-2'),
(N'MI0401',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI0403',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI0405',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI0406',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI0407',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI0408',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI0409',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI0411',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI0412',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI0413',1,N'1',N'1',N'MI04',N'',N'level-2'),
(N'MI05',0,N'1',N'1',N'',N'',N'level-2'),
(N'MI0501',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0502',0,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI050201',2,N'1',N'1',N'MI0502',N'',N'level-2'),
(N'MI050202',2,N'1',N'1',N'MI0502',N'',N'level-2'),
(N'MI050203',2,N'1',N'1',N'MI0502',N'',N'level-2'),
(N'MI050204',2,N'1',N'1',N'MI0502',N'',N'level-2'),
(N'MI050205',2,N'1',N'1',N'MI0502',N'',N'level-2'),
(N'MI050206',2,N'1',N'1',N'MI0502',N'',N'level-2'),
(N'MI050207',2,N'1',N'1',N'MI0502',N'',N'level-2'),
(N'MI0503',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0504',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0505',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0506',4,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0507',4,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0509',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0510',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0511',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0512',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0514',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0515',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0516',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0518',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI0519',1,N'1',N'1',N'MI05',N'',N'level-2'),
(N'MI01',0,N'1',N'1',N'',N'',N'level-3'),
(N'MI0101',1,N'1',N'1',N'MI01',N'',N'level-3'),
(N'MI0102',1,N'1',N'1',N'MI01',N'',N'level-3'),
(N'MI0103',1,N'1',N'1',N'MI01',N'',N'level-3'),
(N'MI0109',1,N'1',N'1',N'MI01',N'',N'level-3'),
(N'MI0104',1,N'1',N'1',N'MI01',N'',N'level-3'),
(N'MI0105',1,N'1',N'1',N'MI01',N'',N'level-3'),
(N'MI0106',1,N'1',N'1',N'MI01',N'',N'level-3'),
(N'MI0107',2,N'1',N'1',N'MI01',N'',N'level-3'),
(N'MI0108',2,N'1',N'1',N'MI01',N'',N'level-3'),
(N'MI03',0,N'1',N'1',N'',N'',N'level-3'),
(N'MI0301',1,N'1',N'1',N'MI03',N'',N'level-3'),
(N'MI0302',1,N'1',N'1',N'MI03',N'',N'level-3'),
(N'MI0303',1,N'1',N'1',N'MI03',N'',N'level-3'),
(N'MI05',0,N'1',N'1',N'',N'',N'level-3'),
(N'MI0501',1,N'1',N'1',N'MI05',N'',N'level-3'),
(N'MI0502',0,N'1',N'1',N'MI05',N'',N'level-3'),
(N'MI050201',2,N'1',N'1',N'MI0502',N'',N'level-3'),
(N'MI050202',2,N'1',N'1',N'MI0502',N'',N'level-3'),
(N'MI050203',2,N'1',N'1',N'MI0502',N'',N'level-3'),
(N'MI050204',2,N'1',N'1',N'MI0502',N'',N'level-3'),
(N'MI050205',2,N'1',N'1',N'MI0502',N'',N'level-3'),
(N'MI050206',2,N'1',N'1',N'MI0502',N'',N'level-3'),
(N'MI050207',2,N'1',N'1',N'MI0502',N'',N'level-3')
GO
