-- Catalog AMMWS_Language: the tables the code reads and writes (plainest form).
CREATE TABLE [dbo].[t_SYS_MultiLanguageWords] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [LanguageCode] nvarchar(50),
    [LanguageText] nvarchar(max),
    [WordCode] nvarchar(50)
)
GO
CREATE TABLE [dbo].[t_SYS_FormWordMapping] (
    [id] bigint IDENTITY(1,1) PRIMARY KEY,
    [WordCode] nvarchar(50),
    [FormName] nvarchar(50),
    [ControlName] nvarchar(50),
    [WeighingType] nvarchar(50)
)
GO
