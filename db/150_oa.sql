-- OA area: the tables its models save and its DAL reads.

CREATE TABLE [dbo].[Info_Client_Company] (
    [CustomerGID] varchar(36) NOT NULL,
    [CompanyID] varchar(36) NOT NULL,
    [RelationShipName] nvarchar(200) NOT NULL,
    [FieldName] nvarchar(200) NULL,
    [Value] nvarchar(200) NULL,
    [Value1] nvarchar(200) NULL,
    [Value2] nvarchar(200) NULL,
    [NumValue] decimal(18,4) NULL,
    [INSERTED] datetime NULL DEFAULT (getdate()),
    PRIMARY KEY ([CustomerGID], [CompanyID], [RelationShipName])
)
GO

CREATE TABLE [dbo].[OA_Baoxiao] (
    [BXGID] varchar(36) NOT NULL PRIMARY KEY,
    [BSNO] nvarchar(200) NULL,
    [COMPANY] nvarchar(200) NULL,
    [DEPTNAME] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATEDATE] datetime NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [BXSTATUS] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [CHEQUENO] nvarchar(200) NULL,
    [CHEQUEAMOUNT] decimal(18,4) NULL,
    [BXNO] nvarchar(200) NULL,
    [CHEQUENUM] decimal(18,4) NULL,
    [GID] varchar(36) NULL,
    [ISVOU] bit NULL DEFAULT (0),
    [VOUCHERNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[OA_Baoxiao_Pay] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BXGID] varchar(36) NULL,
    [SETTLEMENTTYPE] nvarchar(200) NULL,
    [TICKETNO] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [FINANCIALCODE] nvarchar(200) NULL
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

CREATE TABLE [dbo].[OA_Jiekuan] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [ENTEROPERATOR] nvarchar(200) NULL,
    [ENTERDATE] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [DEPTID] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [BSNO] nvarchar(200) NULL,
    [JKSTATUS] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [JKTYPE] nvarchar(200) NULL,
    [CHEQUENO] nvarchar(200) NULL,
    [EXREPAYDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[OA_ProjectInfo] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PROJECTNO] decimal(18,4) NULL,
    [BLNO] nvarchar(200) NULL,
    [PROTYPE] nvarchar(200) NULL,
    [BLNOTYPE] nvarchar(200) NULL,
    [ISOVER] bit NULL DEFAULT (0),
    [OVERDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[WorkFlow_Type] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [TYPENO] int NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[WorkFlow_UserPath] (
    [USERID] varchar(36) NULL,
    [WORKFLOWTYPENO] nvarchar(200) NULL,
    [WORKFLOWID] nvarchar(200) NULL,
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY
)
GO
