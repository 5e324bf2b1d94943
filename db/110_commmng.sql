-- CommMng area: the tables its models save and its DAL reads.

CREATE TABLE [dbo].[ch_cheque] (
    [CHEQUENUM] decimal(18,4) NULL,
    [DEPTID] nvarchar(200) NULL,
    [ISUSED] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[code_bltype] (
    [BLTYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL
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
    [ISREAD] bit NULL DEFAULT (0),
    [READCOUNT] int NULL DEFAULT (0),
    [MESSAGECONTENT] nvarchar(max) NULL,
    [LASTREADTIME] datetime NULL,
    [RECEIVER] nvarchar(200) NULL,
    [TYPE] int NULL,
    [TASKURL] nvarchar(max) NULL,
    [TASKID] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [NUMBER] nvarchar(200) NULL,
    [RECVTYPE] int NULL,
    [TOTAL] int NULL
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

CREATE TABLE [dbo].[tSysEnumValue] (
    [LangID] decimal(18,4) NULL,
    [EnumTypeID] nvarchar(200) NOT NULL,
    [EnumValueID] nvarchar(200) NOT NULL,
    [EnumValueName] nvarchar(200) NULL,
    [EnumValueName_2] nvarchar(200) NULL,
    [VerNo] nvarchar(200) NULL,
    [BillType] nvarchar(200) NULL,
    [BLSTATUS] nvarchar(200) NULL,
    [CIQ_canbesearch] nvarchar(200) NULL,
    [CODEANDNAME] nvarchar(200) NULL,
    [DispIndex] decimal(18,4) NULL,
    [FeeStatus] int NULL,
    [FeeType] nvarchar(200) NULL,
    [HZSTATUS] int NULL,
    [Inspection_Storage] int NULL,
    [IsDefault] bit NULL DEFAULT (0),
    [MainState] int NULL,
    [PaymentMethods] nvarchar(200) NULL,
    [PcBillType] nvarchar(200) NULL,
    [port] nvarchar(200) NULL,
    [RCVMode] nvarchar(200) NULL,
    [Sampling_need] nvarchar(200) NULL,
    [SecurityDeposit] nvarchar(200) NULL,
    [TransactionMethod] nvarchar(200) NULL,
    PRIMARY KEY ([EnumTypeID], [EnumValueID])
)
GO

-- The clients as the truck screens and the lookups name them (code, short name, code-name).
CREATE VIEW [dbo].[vMsTruckClient] AS
SELECT GID AS GId, CODENAME AS CustCode, SHORTNAME AS CustName, ISCARRIER, ISBOOKING, ISYARD, ISTRUCK, ISCONTROLLER,
    ISCUSTOM, ISAGENT, ISAGENTCN, ISEXPRESS, ISAIRLINES, ISSHIPPER, ISCONSIGNEE, ISNOTIFYPARTY, ISWAREHOUSE,
    CODENAME + '-' + SHORTNAME AS CodeAndName, DESCRIPTION AS BillRises1, ADDR, CODENAME, DESCRIPTION, ENFULLNAME,
    ISSTOP, CAST(NULL AS nvarchar(200)) AS RTNYARDCODE, SHORTNAME, YardCode AS YARDCODE
FROM info_client
GO

CREATE TABLE [dbo].[WorkFlow] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [TYPE] int NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [ISDEFAULT] bit NULL DEFAULT (0),
    [GetWorkFlowID] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [MODULEID] nvarchar(200) NULL,
    [SORT] int NULL,
    [STATE] int NULL,
    [STEPNO] int NULL,
    [TYPENO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[WorkFlow_Step] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [STEPNO] int NULL,
    [GROUPID] nvarchar(200) NULL,
    [NEEDALLPASS] nvarchar(200) NULL,
    [ISMUST] bit NULL DEFAULT (0),
    [ISLAST] bit NULL DEFAULT (0),
    [DESCRIPTION] nvarchar(max) NULL,
    [WORKFLOWID] nvarchar(200) NULL,
    [AUDITOR] nvarchar(200) NULL,
    [NEXTGROUP] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [REMARK] nvarchar(max) NULL,
    [BILLNO] nvarchar(200) NULL,
    [CONDITIONID] nvarchar(max) NULL,
    [DEFAULTAUDITOR] nvarchar(200) NULL,
    [DEPARTMENTID] nvarchar(200) NULL,
    [FEEID] nvarchar(200) NULL,
    [ISDEPARTMENT] bit NULL DEFAULT (0),
    [ISPARALLEL] bit NULL DEFAULT (0),
    [SHOWNAME] nvarchar(200) NULL,
    [TASKURL] nvarchar(max) NULL
)
GO

-- Columns in the order that WorkFlowDAL.WorkFlowStart's insert lists its values in.
CREATE TABLE [dbo].[workflow_using] (
    [BSNO] nvarchar(200) NULL,
    [WORKFLOWID] nvarchar(200) NULL,
    [STEPNO] int NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [currentid] int NULL,
    [REJECTOR_ID] varchar(36) NULL,
    [REJECT_TIME] datetime NULL,
    [FINISHED] int NULL,
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [GETNEXTSTEP] nvarchar(200) NULL,
    [reason] nvarchar(max) NULL,
    [op] nvarchar(200) NULL
)
GO
