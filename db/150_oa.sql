-- OA area: the tables its models save and its DAL reads.

CREATE TABLE [dbo].[Info_Client_Company] (
    [CustomerGID] varchar(36) NOT NULL,
    [CompanyID] varchar(36) NOT NULL,
    [RelationShipName] nvarchar(200) NOT NULL,
    [FieldName] nvarchar(200) NULL,
    [Value] nvarchar(200) NULL,
    [Value1] nvarchar(200) NULL,
    [Value2] nvarchar(200) NULL,
    [NumValue] nvarchar(200) NULL,
    PRIMARY KEY ([CustomerGID], [CompanyID], [RelationShipName])
)
GO

CREATE TABLE [dbo].[OA_CustomerBalance] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CustomerGID] varchar(36) NULL,
    [StartTime] datetime NULL,
    [DeptGID] varchar(36) NULL,
    [Balance_1] nvarchar(200) NULL,
    [Balance_2] nvarchar(200) NULL,
    [Balance_3] nvarchar(200) NULL,
    [Balance_4] nvarchar(200) NULL,
    [Balance_5] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[OA_DeptFundsLimit] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [DEPTID] nvarchar(200) NULL,
    [Limit_1] nvarchar(200) NULL,
    [Limit_2] nvarchar(200) NULL,
    [Limit_3] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[oa_jiekuan] (
    [AMOUNT] decimal(18,4) NULL,
    [bsno] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DEPTID] nvarchar(200) NULL,
    [ENTERDATE] datetime NULL,
    [ENTEROPERATOR] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [JKSTATUS] nvarchar(200) NULL,
    [remark] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[OA_ProjectInfo] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PROJECTNO] nvarchar(200) NULL,
    [BLNO] nvarchar(200) NULL,
    [PROTYPE] nvarchar(200) NULL,
    [BLNOTYPE] nvarchar(200) NULL,
    [ISOVER] nvarchar(200) NULL,
    [OVERDATE] datetime NULL,
    [ISOVER_DEF] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[WorkFlow_Type] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [TYPENO] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[WorkFlow_UserPath] (
    [ID] nvarchar(200) NOT NULL PRIMARY KEY,
    [USERID] varchar(36) NULL,
    [WORKFLOWID] nvarchar(200) NULL,
    [WORKFLOWTYPENO] nvarchar(200) NULL
)
GO
