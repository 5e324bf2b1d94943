-- CommMng area: the tables its models save and its DAL reads.

CREATE TABLE [dbo].[code_bltype] (
    [BLTYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[code_goods_detail] (
    [GID] varchar(36) NULL,
    [GOODCODE] nvarchar(200) NULL,
    [GOODNAME] nvarchar(200) NULL,
    [LINKGID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[code_goodsType] (
    [Description] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [GoodsTypeCode] nvarchar(200) NULL,
    [GoodsTypeName] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[crm_keycode] (
    [GID] varchar(36) NULL,
    [KEYTYPE] nvarchar(200) NULL,
    [KEYVALUE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[sys_message] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [ISREAD] nvarchar(200) NULL,
    [READCOUNT] nvarchar(200) NULL,
    [MESSAGECONTENT] nvarchar(max) NULL,
    [LASTREADTIME] datetime NULL,
    [RECEIVER] nvarchar(200) NULL,
    [TYPE] nvarchar(200) NULL,
    [TASKURL] nvarchar(max) NULL,
    [TASKID] nvarchar(200) NULL,
    [ISDELETE] nvarchar(200) NULL,
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [NUMBER] nvarchar(200) NULL,
    [RECVTYPE] nvarchar(200) NULL,
    [READTOTAL] int NULL,
    [TOTAL] int NULL,
    [UNREADTOTAL] int NULL
)
GO

CREATE TABLE [dbo].[sys_remind] (
    [REMINDNAME] nvarchar(200) NULL,
    [REMINDSQL] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[tSys_child] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BSNO] nvarchar(200) NULL,
    [CHILDNAME] nvarchar(200) NULL,
    [CHILDNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[vMsTruckClient] (
    [GId] varchar(36) NULL,
    [CustCode] nvarchar(200) NOT NULL PRIMARY KEY,
    [CustName] nvarchar(200) NULL,
    [ISCARRIER] nvarchar(200) NULL,
    [ISBOOKING] nvarchar(200) NULL,
    [ISYARD] nvarchar(200) NULL,
    [ISTRUCK] nvarchar(200) NULL,
    [ISCONTROLLER] nvarchar(200) NULL,
    [ISCUSTOM] nvarchar(200) NULL,
    [ISAGENT] nvarchar(200) NULL,
    [ISAGENTCN] nvarchar(200) NULL,
    [ISEXPRESS] nvarchar(200) NULL,
    [ISAIRLINES] nvarchar(200) NULL,
    [ISSHIPPER] nvarchar(max) NULL,
    [ISCONSIGNEE] nvarchar(max) NULL,
    [ISNOTIFYPARTY] nvarchar(max) NULL,
    [ISWAREHOUSE] nvarchar(200) NULL,
    [CodeAndName] nvarchar(200) NULL,
    [BillRises1] nvarchar(200) NULL,
    [ADDR] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[WorkFlow] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [TYPE] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [ISDEFAULT] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [MODULEID] nvarchar(200) NULL,
    [SORT] int NULL,
    [STATE] int NULL,
    [TYPENO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[WorkFlow_Step] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [STEPNO] nvarchar(200) NULL,
    [GROUPID] nvarchar(200) NULL,
    [NEEDALLPASS] nvarchar(200) NULL,
    [ISMUST] nvarchar(200) NULL,
    [ISLAST] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [WORKFLOWID] nvarchar(200) NULL,
    [AUDITOR] nvarchar(200) NULL,
    [NEXTGROUP] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [REMARK] nvarchar(max) NULL,
    [CONDITIONID] nvarchar(max) NULL,
    [DEFAULTAUDITOR] nvarchar(200) NULL,
    [DEPARTMENTID] nvarchar(200) NULL,
    [ISDEPARTMENT] bit NULL DEFAULT (0),
    [ISPARALLEL] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[workflow_using] (
    [BSNO] nvarchar(200) NULL,
    [WORKFLOWID] nvarchar(200) NULL,
    [STEPNO] nvarchar(200) NULL,
    [REJECTOR_ID] varchar(36) NULL,
    [REJECT_TIME] datetime NULL,
    [FINISHED] nvarchar(200) NULL,
    [ISDELETE] nvarchar(200) NULL,
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [CanEdit] nvarchar(200) NULL,
    [currentid] nvarchar(200) NULL,
    [op] nvarchar(200) NULL,
    [reason] nvarchar(max) NULL
)
GO
