-- Catalog PMS_DC: the tables the code reads and writes (plainest form).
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
