-- SysMng and RptMng areas: the tables their models save and their DAL reads.

CREATE TABLE [dbo].[TMSWLBIL] (
    [BILLNO] nvarchar(200) NULL,
    [DASJ] nvarchar(200) NULL,
    [DELFLAG] bit NULL DEFAULT (0),
    [GID] varchar(36) NULL,
    [TRUCKNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[TMSWLTYREACC] (
    [ORGCODE] nvarchar(200) NULL,
    [PCNO] nvarchar(200) NULL,
    [PLANMIL] decimal(18,4) NULL,
    [PLUCODE] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SCRAPMIL] decimal(18,4) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [YKMIL] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tSysEnumType] (
    [LangID] decimal(18,4) NOT NULL,
    [EnumTypeID] decimal(18,4) NOT NULL,
    [EnumTypeName] nvarchar(200) NULL,
    [VerNo] nvarchar(200) NULL,
    PRIMARY KEY ([LangID], [EnumTypeID])
)
GO

-- sMsExesqlQry: the report screens build their query and have it run here; its rows are the
-- report's result set.
CREATE PROCEDURE [dbo].[sMsExesqlQry]
    @sSQL nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON
    EXEC (@sSQL)
END
GO
