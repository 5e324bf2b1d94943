-- MvcContainer: the tables its models save and its DAL reads.

CREATE TABLE [dbo].[code_ctntk] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CTNNO] nvarchar(200) NULL,
    [CTNPROP] nvarchar(200) NULL,
    [CTNSTATUS] nvarchar(200) NULL,
    [NAMEPLATE] nvarchar(200) NULL,
    [OWNERCTN] nvarchar(200) NULL,
    [MADEDATE] datetime NULL,
    [MADEFACTORY] nvarchar(200) NULL,
    [TANKWALLTHICK] decimal(18,4) NULL,
    [HEADTHICK] decimal(18,4) NULL,
    [TANKVOLUMN] decimal(18,4) NULL,
    [TAREWEIGHT] decimal(18,4) NULL,
    [MAXWORKINGGPRESSURE] decimal(18,4) NULL,
    [TESTINGGPRESSURE] decimal(18,4) NULL,
    [DESIGNTEMPERATUREB] decimal(18,4) NULL,
    [DESIGNTEMPERATUREE] decimal(18,4) NULL,
    [TRAILPEDAL] nvarchar(200) NULL,
    [AIRVALVE] nvarchar(200) NULL,
    [SAFETYVALVE] nvarchar(200) NULL,
    [TOPVALVE] nvarchar(200) NULL,
    [BOTTOMVALVE] nvarchar(200) NULL,
    [EXSITSIPHONPIPE] bit NULL DEFAULT (0),
    [EXSITPRESSUREGAUGE] bit NULL DEFAULT (0),
    [EXSITTOPOVERFLOWBOX] bit NULL DEFAULT (0),
    [EXSITINTOOVERFLOWBOX] bit NULL DEFAULT (0),
    [EXSITBOTTONVALVEDUSTCOVER] bit NULL DEFAULT (0),
    [STEAMPIPE] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [CTNRENT] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [CURPORT] nvarchar(200) NULL,
    [CURSTATOIN] nvarchar(200) NULL,
    [ISSTOPUSE] bit NULL DEFAULT (0),
    [INSPECTION_EXPIRE_DATE] datetime NULL,
    [INSURANCE_EXPIRE_DATE] datetime NULL
)
GO

CREATE TABLE [dbo].[Code_CtnTkInspect] (
    [CYCLE] decimal(18,4) NULL,
    [DEPOT] nvarchar(200) NULL,
    [DEPOTAMOUNT] decimal(18,4) NULL,
    [DEPOTCURRENCY] nvarchar(200) NULL,
    [DEPOTDATE] datetime NULL,
    [GID] varchar(36) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [INSPECTAMOUNT] decimal(18,4) NULL,
    [INSPECTCORP] nvarchar(200) NULL,
    [INSPECTCURRENCY] nvarchar(200) NULL,
    [INSPECTDATE] datetime NULL,
    [LINKGID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[Code_CtnTkInsurance] (
    [BEGINDATE] datetime NULL,
    [BSNO] nvarchar(200) NULL,
    [CORPSNAME] nvarchar(200) NULL,
    [ENDDATE] datetime NULL,
    [GID] varchar(36) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [LINKGID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[Code_CtnTkNoLaneItems] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [LANEGID] varchar(36) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[code_msds] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [GOODNAME] nvarchar(200) NULL,
    [TRADEGOODSNAME] nvarchar(200) NULL,
    [CHEMICALGOODSNAME] nvarchar(200) NULL,
    [CHEMICALCGOODSNAME] nvarchar(200) NULL,
    [CASNO] nvarchar(200) NULL,
    [UNNO] nvarchar(200) NULL,
    [DCLASS] nvarchar(200) NULL,
    [SDCLASS] nvarchar(200) NULL,
    [PACKINGGROUP] nvarchar(200) NULL,
    [ISPOLLUTEOCEAN] bit NULL DEFAULT (0),
    [MELTINGPOINTB] nvarchar(200) NULL,
    [BOILINGPOINTB] nvarchar(200) NULL,
    [FLASHPOINTB] nvarchar(200) NULL,
    [MELTINGPOINTE] nvarchar(200) NULL,
    [BOILINGPOINTE] nvarchar(200) NULL,
    [FLASHPOINTE] nvarchar(200) NULL,
    [DENSITY] nvarchar(200) NULL,
    [PH] nvarchar(200) NULL,
    [STABILITY] nvarchar(200) NULL,
    [REACTIVE] nvarchar(200) NULL,
    [IMDG] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[code_msds_factry] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [MSDSID] nvarchar(200) NULL,
    [FACTORYNAME] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [FACTORYADDR] nvarchar(max) NULL,
    [CONSIGNEE] nvarchar(max) NULL,
    [CONSIGNEEADDR] nvarchar(max) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [LINKTEL] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [REJECTID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_msds_rejection] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [MSDSID] nvarchar(200) NULL,
    [REJECTID] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[CodeCtnTk_Inspect] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [DEPOT] nvarchar(200) NULL,
    [INSPECTDATE] datetime NULL,
    [CYCLE] decimal(18,4) NULL,
    [INSPECTCORP] nvarchar(200) NULL,
    [DEPOTAMOUNT] decimal(18,4) NULL,
    [DEPOTCURRENCY] nvarchar(200) NULL,
    [INSPECTAMOUNT] decimal(18,4) NULL,
    [INSPECTCURRENCY] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[CodeCtnTk_Insurance] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [BSNO] nvarchar(200) NULL,
    [ENDDATE] datetime NULL,
    [CORPSNAME] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[op_ctnapply] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BSNO] nvarchar(200) NULL,
    [BSDATE] datetime NULL,
    [SALE] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GOODTYPE] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL,
    [CTNNUM] int NULL,
    [ISOWNERBOOKING] bit NULL DEFAULT (0),
    [CUSTOMERNAME] nvarchar(200) NULL,
    [FACTORYNAME] nvarchar(200) NULL,
    [FACTORYADDR] nvarchar(max) NULL,
    [PLANCTNDATE] datetime NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [SLOAD_FREE_USECTNE_DAY] decimal(18,4) NULL,
    [SLOAD_OVER_USECTNE_RATE] decimal(18,4) NULL,
    [SDEST_FREE_USECTNE_DAY] decimal(18,4) NULL,
    [SDEST_OVER_USECTNE_RATE] decimal(18,4) NULL,
    [COMPANYID] varchar(36) NULL,
    [AGENTINPUTBY] nvarchar(200) NULL,
    [AGENTNAME] nvarchar(200) NULL,
    [AUDITBY] nvarchar(200) NULL,
    [AUDITRESULT] nvarchar(max) NULL,
    [AUDITSTATUS] decimal(18,4) NULL,
    [AUDITTIME] datetime NULL,
    [BSSTATUS] bit NULL DEFAULT (0),
    [CHANGERATE] decimal(18,4) NULL,
    [CLEAR_CTN_FREE_STORAGE_DAY] decimal(18,4) NULL,
    [CLEAR_CTN_OVER_STORAGE_RATE] decimal(18,4) NULL,
    [COSTAUDITBY] nvarchar(200) NULL,
    [COSTAUDITRESULT] nvarchar(max) NULL,
    [COSTAUDITSTATUS] nvarchar(200) NULL,
    [COSTAUDITTIME] datetime NULL,
    [CTN_PRICE] decimal(18,4) NULL,
    [CYCLEDAYS] decimal(18,4) NULL,
    [DEST_FREE_USECTNE_DAY] decimal(18,4) NULL,
    [DEST_OVER_USECTNE_RATE] decimal(18,4) NULL,
    [FULL_CTN_FREE_STORAGE_DAY] decimal(18,4) NULL,
    [FULL_CTN_OVER_STORAGE_RATE] decimal(18,4) NULL,
    [ISGOODSNAMESAME] bit NULL DEFAULT (0),
    [LOAD_FREE_USECTNE_DAY] decimal(18,4) NULL,
    [LOAD_OVER_USECTNE_RATE] decimal(18,4) NULL,
    [MNGAUDITBY] nvarchar(200) NULL,
    [MNGAUDITRESULT] nvarchar(max) NULL,
    [MNGAUDITSTATUS] nvarchar(200) NULL,
    [MNGAUDITTIME] datetime NULL,
    [NO_CLEAR_CTN_FREE_STORAGE_DAY] decimal(18,4) NULL,
    [NO_CLEAR_CTN_OVER_STORAGE_RATE] decimal(18,4) NULL,
    [PRODUCTGOODSNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_ctnapplycostitems] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [ITEMSNO] int NULL,
    [PRICETYPE] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL,
    [QUANTITY] decimal(18,4) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [AUDITBY] nvarchar(200) NULL,
    [AUDITRESULT] nvarchar(max) NULL,
    [AUDITSTATUS] decimal(18,4) NULL,
    [AUDITTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [SHOWNAME] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[op_ctnapplyctnitems] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [ITEMSNO] int NULL,
    [CTNNO] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [AUDITBY] nvarchar(200) NULL,
    [AUDITSTATUS] decimal(18,4) NULL,
    [AUDITTIME] datetime NULL,
    [CURPORT] nvarchar(200) NULL,
    [CURSTATOIN] nvarchar(200) NULL,
    [INSPECTION_EXPIRE_DATE] datetime NULL,
    [INSURANCE_EXPIRE_DATE] datetime NULL,
    [OWNERCTN] nvarchar(200) NULL,
    [PREGOODNAME] nvarchar(200) NULL,
    [TANKVOLUMN] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[op_ctnapplysalesitems] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [ITEMSNO] int NULL,
    [ITEMNAME] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[op_ctnbscard] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CTNNO] nvarchar(200) NULL,
    [CTNPROP] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [APPLYNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [PREGOODSNAME] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [ETA] datetime NULL,
    [AGENTNAME] nvarchar(200) NULL,
    [IS_RETURE_EMPTY] bit NULL DEFAULT (0),
    [IS_POD_CLEAN] bit NULL DEFAULT (0),
    [IS_BOOKING] bit NULL DEFAULT (0),
    [I_CUSTNO] nvarchar(200) NULL,
    [I_ETD] nvarchar(200) NULL,
    [I_ETA] nvarchar(200) NULL,
    [I_MBLNO] nvarchar(200) NULL,
    [I_CUSTNAME] nvarchar(200) NULL,
    [I_CARRIER] nvarchar(200) NULL,
    [I_CONTRACT] nvarchar(200) NULL,
    [I_PORTLOAD_CNT_TIME] datetime NULL,
    [I_PORTLOAD] nvarchar(200) NULL,
    [I_ARRIVALDATE] datetime NULL,
    [I_DEST_CNT_TIME] datetime NULL,
    [I_DEST_RTCNT_TIME] datetime NULL,
    [I_DESTPORT_STATOIN] nvarchar(200) NULL,
    [I_DESTPORT] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [BOOKGOODNAME] nvarchar(200) NULL,
    [TRUCKNAME] nvarchar(200) NULL,
    [TRUCKLINKNAME] nvarchar(200) NULL,
    [TRUCKLINKTEL] nvarchar(200) NULL,
    [CURSTATOIN] nvarchar(200) NULL,
    [LOADADDR] nvarchar(max) NULL,
    [CUSTOMGOODNAME] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [CARRIER] nvarchar(200) NULL,
    [PORTLOAD_STATOIN] nvarchar(200) NULL,
    [PORTLOAD_CNT_TIME] datetime NULL,
    [LOADFACTORY] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTLOAD_FREE_DAYS] decimal(18,4) NULL,
    [PORTLOAD_OVER_DAYS] decimal(18,4) NULL,
    [PORTLOAD_OVER_DAYS_FEE] decimal(18,4) NULL,
    [PORTLOAD_OVER_DAYS_AMT] decimal(18,4) NULL,
    [DESTPORT] nvarchar(200) NULL,
    [ARRIVALDATE] datetime NULL,
    [DESTAGENTNAME] nvarchar(200) NULL,
    [DEST_CNT_TIME] datetime NULL,
    [DEST_RTCNT_TIME] datetime NULL,
    [DESTPORT_STATOIN] nvarchar(200) NULL,
    [DESTPORT_FREE_DAYS] decimal(18,4) NULL,
    [DESTPORT_OVER_DAYS] decimal(18,4) NULL,
    [DESTPORT_OVER_DAYS_FEE] decimal(18,4) NULL,
    [DESTPORT_OVER_DAYS_AMT] decimal(18,4) NULL,
    [DETAIN_CTN_DAYS] decimal(18,4) NULL,
    [PRE_CNT_TIME] datetime NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [AUDITBY] nvarchar(200) NULL,
    [AUDITRESULT] nvarchar(max) NULL,
    [AUDITSTATUS] decimal(18,4) NULL,
    [AUDITTIME] datetime NULL,
    [CLEARINGSTATUS] nvarchar(200) NULL,
    [CLOSEDATE] datetime NULL,
    [ISCLOSE] bit NULL DEFAULT (0),
    [IS_PUTCTN] bit NULL DEFAULT (0),
    [PUTCTNDATE] datetime NULL,
    [REPAIRSTATUS] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_ctnbscard_img] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [IMAGEDESC] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [IMAGE1] nvarchar(200) NULL,
    [IMAGE2] nvarchar(200) NULL,
    [IMAGE_LINDADDR1] nvarchar(max) NULL,
    [IMAGE_LINDADDR2] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[op_ctnclearing] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [INSTATOINTIME] datetime NULL,
    [CLEARINGMODE] nvarchar(200) NULL,
    [PREGOODSNAME] nvarchar(200) NULL,
    [ISCLEAR_CERT] bit NULL DEFAULT (0),
    [CHECKGOV] nvarchar(200) NULL,
    [ISCLEAR_PLAN] bit NULL DEFAULT (0),
    [CLEARTIME] datetime NULL,
    [ISCOMPLETE] bit NULL DEFAULT (0),
    [FEENAME] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [AUDITBY] nvarchar(200) NULL,
    [AUDITRESULT] nvarchar(max) NULL,
    [AUDITSTATUS] decimal(18,4) NULL,
    [AUDITTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [EIR] nvarchar(200) NULL,
    [EIRPATH] nvarchar(max) NULL,
    [IMAGE1] nvarchar(200) NULL,
    [IMAGE_CHECKGOV] nvarchar(200) NULL,
    [IMAGE_CHECKGOVPATH] nvarchar(max) NULL,
    [IMAGE_CLEAR] nvarchar(200) NULL,
    [IMAGE_CLEARPATH] nvarchar(max) NULL,
    [IMAGE_LINDADDR] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[op_ctndelivery] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [CHECKITEMS] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[op_ctnrepair] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [REPAIRITEMS] nvarchar(200) NULL,
    [REPAIRTIME] datetime NULL,
    [CURSTATOIN] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [AUDITBY] nvarchar(200) NULL,
    [AUDITRESULT] nvarchar(max) NULL,
    [AUDITSTATUS] decimal(18,4) NULL,
    [AUDITTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [IMAGE1] nvarchar(200) NULL,
    [IMAGE2] nvarchar(200) NULL,
    [IMAGE_LINDADDR] nvarchar(max) NULL,
    [IMAGE_LINDADDR2] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[op_price] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PRICETYPE] nvarchar(200) NULL,
    [LINE] nvarchar(200) NULL,
    [COUNTRY] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [TRANSPORT] nvarchar(200) NULL,
    [CARRIER] nvarchar(200) NULL,
    [WEEKETD] nvarchar(200) NULL,
    [VOYAGE] nvarchar(200) NULL,
    [VALIDETD] nvarchar(200) NULL,
    [SERVICE] nvarchar(200) NULL,
    [GOODTYPE] nvarchar(200) NULL,
    [CTNSTATUS] nvarchar(200) NULL,
    [AGENTNAME] nvarchar(200) NULL,
    [AGENTATTN] nvarchar(200) NULL,
    [AGENTADDR] nvarchar(max) NULL,
    [DEBITCORPNAME] nvarchar(200) NULL,
    [PRICEDATE] datetime NULL,
    [FEETYPE] nvarchar(200) NULL,
    [YARD] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [CHANGERATE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[op_price_items] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [ITEMSNO] int NULL,
    [FEENAME] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL,
    [CHANGERATE] decimal(18,4) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [FEESTATUS] int NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [VALIDETD] nvarchar(200) NULL,
    [CTNSTATUS] nvarchar(200) NULL,
    [FREEDAY] int NULL,
    [AUDITDATE] datetime NULL,
    [AUDITOPERATOR] nvarchar(200) NULL
)
GO
