-- TruckMng area: the tables its models save and its DAL reads.

CREATE TABLE [dbo].[BS_PC_Status] (
    [GID] varchar(36) NULL,
    [BS_BILLNO] nvarchar(200) NULL,
    [PC_BILLNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[City_Distance] (
    [id] nvarchar(200) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [DISTANCE] decimal(18,4) NULL,
    [PAY_DISTANCE] decimal(18,4) NULL,
    [IN_PROVINCE] decimal(18,4) NULL,
    [WEIGHTPRICE] decimal(18,4) NULL,
    [DISTANCEPRICE] decimal(18,4) NULL,
    [AREANAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[info_files] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PID] nvarchar(200) NULL,
    [UPLOADEMPLY] nvarchar(200) NULL,
    [UPLOADDATE] datetime NULL,
    [FILETYPE] nvarchar(200) NULL,
    [FILENAME] nvarchar(200) NULL,
    [FILEPATH] nvarchar(max) NULL,
    [IMGFILE] image NULL
)
GO

CREATE TABLE [dbo].[tCard_Use] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CARDGID] varchar(36) NULL,
    [CARDNO] nvarchar(200) NULL,
    [BILLNO] nvarchar(200) NULL,
    [OPERATE] nvarchar(200) NULL,
    [INNUM] decimal(18,4) NULL,
    [OUTNUM] decimal(18,4) NULL,
    [OPTIME] datetime NULL,
    [REMARK] nvarchar(max) NULL,
    [REMAIN] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tKfCgBody] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [PluCode] nvarchar(200) NULL,
    [PluName] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [Price] decimal(18,4) NULL,
    [CgCount] decimal(18,4) NULL,
    [CgTotal] decimal(18,4) NULL,
    [SdCount] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tKfCgHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [LrTime] datetime NULL,
    [RzDate] datetime NULL,
    [RzTime] datetime NULL,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [CkCode] nvarchar(200) NULL,
    [CkName] nvarchar(200) NULL,
    [PluType] nvarchar(200) NULL,
    [CgDate] datetime NULL,
    [CgyCode] nvarchar(200) NULL,
    [CgyName] nvarchar(200) NULL,
    [CgCount] decimal(18,4) NULL,
    [CgTotal] decimal(18,4) NULL,
    [SdCount] decimal(18,4) NULL,
    [ZxFlag] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [TIMEMARK] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tMsJhSparepart] (
    [PcNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [PluCode] nvarchar(200) NULL,
    [PluName] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [TyreType] nvarchar(200) NULL,
    [JhDate] datetime NULL,
    [JhBillNo] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [RealMil] decimal(18,4) NULL,
    [CargoNo] nvarchar(200) NULL,
    [CODEANDNAME] nvarchar(200) NULL,
    [FPRICE] decimal(18,4) NULL,
    [SparepartNo] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tMsKfBzWx] (
    [WxLxCode] nvarchar(200) NOT NULL PRIMARY KEY,
    [WxLxName] nvarchar(200) NULL,
    [FyTotal] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[tMsKfJhBody] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [PluCode] nvarchar(200) NULL,
    [PluName] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [Price] decimal(18,4) NULL,
    [JhCount] decimal(18,4) NULL,
    [JhTotal] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [PcNo] nvarchar(200) NULL,
    [TyreType] nvarchar(200) NULL,
    [RealMil] decimal(18,4) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tMsKfJhHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [BillType] nvarchar(200) NULL,
    [CkCode] nvarchar(200) NULL,
    [CkName] nvarchar(200) NULL,
    [JhDate] datetime NULL,
    [JhrCode] nvarchar(200) NULL,
    [JhrName] nvarchar(200) NULL,
    [JhCount] decimal(18,4) NULL,
    [JhTotal] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [PluType] nvarchar(200) NULL,
    [Supplier] nvarchar(200) NULL,
    [TIMEMARK] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tMsKfLyBody] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [PluCode] nvarchar(200) NULL,
    [PluName] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [Price] decimal(18,4) NULL,
    [LyCount] decimal(18,4) NULL,
    [LyTotal] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [PcNo] nvarchar(200) NULL,
    [PlanMil] decimal(18,4) NULL,
    [TyreType] nvarchar(200) NULL,
    [TyrePos] nvarchar(200) NULL,
    [JhCount] decimal(18,4) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tMsKfLyHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [BillType] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [CkCode] nvarchar(200) NULL,
    [CkName] nvarchar(200) NULL,
    [LyDate] datetime NULL,
    [LyrCode] nvarchar(200) NULL,
    [LyrName] nvarchar(200) NULL,
    [LyCount] decimal(18,4) NULL,
    [TruckNo] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [PluType] nvarchar(200) NULL,
    [WxBillNo] nvarchar(200) NULL,
    [TIMEMARK] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tMsKfWxBody] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [WxLxCode] nvarchar(200) NULL,
    [WxItem] nvarchar(200) NULL,
    [QuotaHours] decimal(18,4) NULL,
    [RealHours] decimal(18,4) NULL,
    [SkillUser] nvarchar(200) NULL,
    [KfWxUser] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [WORKAMOUNT] decimal(18,4) NULL,
    [MATERIALAMOUNT] decimal(18,4) NULL,
    [TYREAMOUNT] decimal(18,4) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tMsKfWxHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL,
    [PgDate] datetime NULL,
    [GzBgnDate] datetime NULL,
    [GzEndDate] datetime NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [PlanEndDate] datetime NULL,
    [Remark] nvarchar(max) NULL,
    [RealMil] decimal(18,4) NULL DEFAULT (0),
    [REPAIRDAYS] nvarchar(200) NULL,
    [REPAIRAMOUNT] decimal(18,4) NULL,
    [MATERIALAMOUNT] decimal(18,4) NULL,
    [WORKAMOUNT] decimal(18,4) NULL,
    [TYREAMOUNT] decimal(18,4) NULL,
    [ACCDATE] varchar(20) NULL,
    [TIMEMARK] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tMsKfWxPlu] (
    [BillNo] nvarchar(200) NULL,
    [SerialNo] decimal(18,4) NULL,
    [PluCode] nvarchar(200) NULL,
    [PluName] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [PcNo] nvarchar(200) NULL,
    [TyreType] nvarchar(200) NULL,
    [TyrePos] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [Price] decimal(18,4) NULL,
    [LyCount] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [PlanMil] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tMsLsKc] (
    [SerialNo] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrgCode] nvarchar(200) NULL,
    [CkCode] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [JxCount] decimal(18,4) NULL,
    [JxTotal] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tMsLsKcPc] (
    [SerialNo] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrgCode] nvarchar(200) NULL,
    [CkCode] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [PcNo] nvarchar(200) NULL,
    [PluType] nvarchar(200) NULL,
    [JhCount] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tMsLsPluAcc] (
    [SerialNo] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [TzType] nvarchar(200) NULL,
    [BillNo] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [CkCode] nvarchar(200) NULL,
    [JxFsCount] decimal(18,4) NULL,
    [JxJcCount] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[tMsMlieage] (
    [SerialNo] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [TruckNo] nvarchar(200) NULL,
    [RptDate] datetime NULL,
    [TotalMil] decimal(18,4) NULL,
    [HeavyMileage] decimal(18,4) NULL,
    [EmptyMileage] decimal(18,4) NULL,
    [TransVolume] decimal(18,4) NULL,
    [AroundTon] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[TMSRPT_MONTH] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [COMPANYID] varchar(36) NULL,
    [ACCDATE] varchar(20) NULL,
    [EXPDATEBGN] datetime NULL,
    [EXPDATEEND] datetime NULL,
    [FUELPRICE] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [OP] nvarchar(200) NULL,
    [OPDATE] datetime NULL,
    [AUDITOR] nvarchar(200) NULL,
    [AUDITTIME] datetime NULL,
    [BLSTATUS] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [COMPANYNAME] nvarchar(200) NULL,
    [LINKGID] varchar(36) NULL,
    [TIMEMARK] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[TMSRPT_MONTH_TRUCKDETAIL] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [COMPANYID] varchar(36) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [ZJF] decimal(18,4) NULL,
    [BXF] nvarchar(200) NULL,
    [GZJZ] nvarchar(200) NULL,
    [SBF] decimal(18,4) NULL,
    [GJJ] decimal(18,4) NULL,
    [FUELPRICE] decimal(18,4) NULL,
    [FUELAMOUNT] decimal(18,4) NULL,
    [LQF] nvarchar(200) NULL,
    [REPAIRAMOUNT] decimal(18,4) NULL,
    [TYREAMOUNT] decimal(18,4) NULL,
    [OTHERAMOUNT] decimal(18,4) NULL,
    [TAX] decimal(18,4) NULL,
    [TRUCKCOST] decimal(18,4) NULL,
    [TRUCKPROFIT_M] decimal(18,4) NULL,
    [CARDAYS] decimal(18,4) NULL,
    [WORKDAYS] nvarchar(200) NULL,
    [USABLEDAYS] nvarchar(200) NULL,
    [USABLERATE] nvarchar(200) NULL,
    [WORKRATE] nvarchar(200) NULL,
    [REPAIRDAYS] nvarchar(200) NULL,
    [NOGOODDAYS] nvarchar(200) NULL,
    [NODRVDAYS] nvarchar(200) NULL,
    [RATEDMIL] decimal(18,4) NULL,
    [OVERLOADMIL] decimal(18,4) NULL,
    [TEU] decimal(18,4) NULL,
    [TONS] decimal(18,4) NULL,
    [MILPERDAY] nvarchar(200) NULL,
    [REALFUEL] nvarchar(200) NULL,
    [RATEDFUEL] decimal(18,4) NULL,
    [REMAINFUEL] nvarchar(200) NULL,
    [FUELAMOUNTRATE] nvarchar(200) NULL,
    [OTHERPAY] nvarchar(200) NULL,
    [OTHERPAYREMARK] nvarchar(max) NULL,
    [ACCDATE] varchar(20) NULL,
    [COMPANYNAME] nvarchar(200) NULL,
    [InsureBgnDate] datetime NULL,
    [InsureEndDate] datetime NULL,
    [LOADCOUNT] decimal(18,4) NULL,
    [PcBillType] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [TRUCKSPEC] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tMsTruckPlu] (
    [PluCode] nvarchar(200) NOT NULL PRIMARY KEY,
    [PluName] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [Weight] decimal(18,4) NULL,
    [Volume] nvarchar(200) NULL,
    [Produce] nvarchar(200) NULL,
    [Grade] nvarchar(200) NULL,
    [ScEtpName] nvarchar(200) NULL,
    [CargoNo] nvarchar(200) NULL,
    [LrDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [Price] decimal(18,4) NULL,
    [PluCcYq] nvarchar(200) NULL,
    [PluType] nvarchar(200) NULL,
    [BarCode] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tmswl_IxridexMain] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [ACCDATE] varchar(20) NULL,
    [TruckNo] nvarchar(200) NULL,
    [DrvCode] nvarchar(200) NULL,
    [TotalMil] decimal(18,4) NULL,
    [FuelPrice] decimal(18,4) NULL,
    [FuelAmount] decimal(18,4) NULL,
    [XXF] nvarchar(200) NULL,
    [EBF] nvarchar(200) NULL,
    [DZXF] nvarchar(200) NULL,
    [LTSH] nvarchar(200) NULL,
    [LQF] nvarchar(200) NULL,
    [LTKF] nvarchar(200) NULL,
    [RGF] nvarchar(200) NULL,
    [YLS] nvarchar(200) NULL,
    [LCJL] nvarchar(200) NULL,
    [Amount_1] decimal(18,4) NULL,
    [Tax] decimal(18,4) NULL,
    [ZFJL] nvarchar(200) NULL,
    [ZCGL] nvarchar(200) NULL,
    [YXCB] nvarchar(200) NULL,
    [YSSR] nvarchar(200) NULL,
    [CLBX] nvarchar(200) NULL,
    [CLZJ] nvarchar(200) NULL,
    [Amount_2] decimal(18,4) NULL,
    [CLJL] nvarchar(200) NULL,
    [CLSJ] nvarchar(200) NULL,
    [AQKH] nvarchar(200) NULL,
    [Amount_3] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tmswl_lk_cargo] (
    [AREA] nvarchar(200) NULL,
    [CARGOCOUNT] decimal(18,4) NULL,
    [CARGOINFO_GID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ID] nvarchar(200) NULL,
    [PalletCount] decimal(18,4) NULL,
    [PC_BILLNO] nvarchar(200) NULL,
    [POINT_GID] varchar(36) NULL,
    [sequence] int NULL,
    [sheetcode] nvarchar(200) NULL,
    [WEIGHT] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tmswl_lk_mccargo] (
    [CargoCount] decimal(18,4) NULL,
    [CARGOINFO_GID] varchar(36) NULL,
    [ID] nvarchar(200) NULL,
    [PalletCount] decimal(18,4) NULL,
    [POINT_GID] varchar(36) NULL,
    [sequence] int NULL,
    [sheetcode] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[TMSWLTRUCK] (
    [FLAG] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LoadCount] decimal(18,4) NULL,
    [NATIVEADDR] nvarchar(max) NULL,
    [NSDQDATE] datetime NULL,
    [ORGCODE] nvarchar(200) NULL,
    [Property] int NULL,
    [PUTEXPDATE] datetime NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [TRUNCCLASS] nvarchar(200) NULL,
    [trunkbrand] nvarchar(200) NULL,
    [WORKNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tSavings_card] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CARDNO] nvarchar(200) NULL,
    [CARDTYPE] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [OWNGID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tValreRel_FuelDateInput] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [STATION] nvarchar(200) NULL,
    [BLSH] nvarchar(200) NULL,
    [ZH] nvarchar(200) NULL,
    [KLX] nvarchar(200) NULL,
    [CKR] nvarchar(200) NULL,
    [CH] nvarchar(200) NULL,
    [JH] nvarchar(200) NULL,
    [YP] nvarchar(200) NULL,
    [FUEL] decimal(18,4) NULL,
    [PRICE] decimal(18,4) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [YHED] nvarchar(200) NULL,
    [SS] decimal(18,4) NULL,
    [YE] nvarchar(200) NULL,
    [YY] nvarchar(200) NULL,
    [DEPT] nvarchar(200) NULL,
    [JYTIME] datetime NULL,
    [BSNO] nvarchar(200) NULL,
    [INSERTED] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_HH_ZY] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [OrgCode] nvarchar(200) NULL,
    [Destination] nvarchar(200) NULL,
    [ExpDate] datetime NULL,
    [TruckNo] nvarchar(200) NULL,
    [ContractNo] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [CargoQty] decimal(18,4) NULL,
    [Tons] decimal(18,4) NULL,
    [Distance] decimal(18,4) NULL,
    [Pay_Distance] decimal(18,4) NULL,
    [Price_1] nvarchar(200) NULL,
    [Price_2] nvarchar(200) NULL,
    [Amount_1] decimal(18,4) NULL,
    [Amount_2] decimal(18,4) NULL,
    [In_Province] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [Paid_Amount_1] decimal(18,4) NULL,
    [Paid_Amount_2] decimal(18,4) NULL,
    [HZSTATUS] int NULL,
    [BillingType] int NULL,
    [Tax] decimal(18,4) NULL,
    [Pay_Amount_2] decimal(18,4) NULL,
    [TaxAmount_1] decimal(18,4) NULL,
    [TaxAmount_2] decimal(18,4) NULL,
    [agio_Amount_1] decimal(18,4) NULL,
    [agio_Amount_2] decimal(18,4) NULL,
    [AmountPaid_1] decimal(18,4) NULL,
    [AmountPaid_2] decimal(18,4) NULL,
    [Price_3] nvarchar(200) NULL,
    [Amount_3] decimal(18,4) NULL,
    [agio_Amount_3] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_IxridexMain] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [ACCDATE] varchar(20) NULL,
    [TruckNo] nvarchar(200) NULL,
    [DrvCode] nvarchar(200) NULL,
    [TotalMil] decimal(18,4) NULL,
    [FuelAmount] decimal(18,4) NULL,
    [XXF] nvarchar(200) NULL,
    [EBF] nvarchar(200) NULL,
    [DZXF] nvarchar(200) NULL,
    [LTSH] nvarchar(200) NULL,
    [LQF] nvarchar(200) NULL,
    [RGF] nvarchar(200) NULL,
    [YLS] nvarchar(200) NULL,
    [LCJL] nvarchar(200) NULL,
    [Amount_1] decimal(18,4) NULL,
    [Tax] decimal(18,4) NULL,
    [ZFJL] nvarchar(200) NULL,
    [ZCGL] nvarchar(200) NULL,
    [YXCB] nvarchar(200) NULL,
    [YSSR] nvarchar(200) NULL,
    [CLBX] nvarchar(200) NULL,
    [CLZJ] nvarchar(200) NULL,
    [Amount_2] decimal(18,4) NULL,
    [CLJL] nvarchar(200) NULL,
    [CLSJ] nvarchar(200) NULL,
    [AQKH] nvarchar(200) NULL,
    [Amount_3] decimal(18,4) NULL,
    [LTKF] nvarchar(200) NULL,
    [FuelPrice] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_LK_Cargo] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [SEQUENCE] int NULL,
    [PC_BILLNO] nvarchar(200) NULL,
    [CARGOINFO_GID] varchar(36) NULL,
    [PalletCount] decimal(18,4) NULL,
    [CargoCount] decimal(18,4) NULL,
    [WEIGHT] decimal(18,4) NULL,
    [POINT_GID] varchar(36) NULL,
    [Remark] nvarchar(max) NULL,
    [AREA] nvarchar(200) NULL,
    [ID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_LK_CargoDo] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PC_BILLNO] nvarchar(200) NULL,
    [CARGO_GID] varchar(36) NULL,
    [CARGOINFO_GID] varchar(36) NULL,
    [INNUM] decimal(18,4) NULL,
    [OUTNUM] decimal(18,4) NULL,
    [DODATE] datetime NULL,
    [Remark] nvarchar(max) NULL,
    [SEQUENCE] int NULL,
    [POINT_GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_LK_CargoInfo] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PARENT_GID] varchar(36) NULL,
    [PARENT_GID2] nvarchar(200) NULL,
    [CARGOTYPE] nvarchar(200) NULL,
    [CARGONAME] nvarchar(200) NULL,
    [SPECIFICATION] nvarchar(200) NULL,
    [WEIGHT] decimal(18,4) NULL,
    [BOXCOUNT] decimal(18,4) NULL,
    [BOXWEIGHT] decimal(18,4) NULL,
    [STARTDATE] datetime NULL,
    [STARTNUM] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [AREA] nvarchar(200) NULL,
    [CARGOINFO_GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_LK_Line] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [LINETYPE] nvarchar(200) NULL,
    [NoLoadMil] decimal(18,4) NULL,
    [OverLoadMil] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [SEQUENCE] int NULL,
    [AREA] nvarchar(200) NULL,
    [INSERTED] nvarchar(200) NULL DEFAULT ('1'),
    [RefBillNoSe] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_LK_LineDetail] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [REMARK] nvarchar(max) NULL,
    [SEQUENCE] int NULL,
    [INSERTED] nvarchar(200) NULL,
    [LINE_GID] varchar(36) NULL,
    [POINT_GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_LK_MCCargo] (
    [ID] nvarchar(200) NOT NULL PRIMARY KEY,
    [SheetCode] nvarchar(200) NULL,
    [SheetCode_Parent] nvarchar(200) NULL,
    [SEQUENCE] int NULL,
    [PC_BILLNO] nvarchar(200) NULL,
    [POINT_GID] varchar(36) NULL,
    [CARGOINFO_GID] varchar(36) NULL,
    [PalletCount] decimal(18,4) NULL,
    [CargoCount] decimal(18,4) NULL,
    [WEIGHT] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [StateName] nvarchar(200) NULL,
    [SignInQuantity] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_LK_MCHead] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SheetCode] nvarchar(200) NULL,
    [SupplierWareHouse] nvarchar(200) NULL,
    [SupplierWareHouseName] nvarchar(200) NULL,
    [State] int NULL,
    [StateName] nvarchar(200) NULL,
    [PreArrivalDate] datetime NULL,
    [PreDepartDate] datetime NULL,
    [Remark] nvarchar(max) NULL,
    [PcBillType] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_LK_Point] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [POINTTYPE] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [ADDRESS] nvarchar(max) NULL,
    [CONTACTER] nvarchar(200) NULL,
    [TEL] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [SEQUENCE] int NULL,
    [AREA] nvarchar(200) NULL,
    [INSERTED] nvarchar(200) NULL DEFAULT ('1'),
    [POINT_GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_Port] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [TRUCKNO] nvarchar(200) NULL,
    [DRVCODE] nvarchar(200) NULL,
    [EXPDATE] datetime NULL,
    [ACCDATE] varchar(20) NULL,
    [Amount_1] decimal(18,4) NULL,
    [Amount_2] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [BODYTYPE] nvarchar(max) NULL,
    [Locked] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_Port_Ctn] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKID] varchar(36) NULL,
    [DRVCODE] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [Ctn20] nvarchar(200) NULL,
    [Ctn40] nvarchar(200) NULL,
    [Ctn45] nvarchar(200) NULL,
    [Mov] nvarchar(200) NULL,
    [TEU] decimal(18,4) NULL,
    [Price_1] nvarchar(200) NULL,
    [Price_2] nvarchar(200) NULL,
    [AvrOil] nvarchar(200) NULL,
    [Factor] nvarchar(200) NULL,
    [Plus] nvarchar(200) NULL,
    [Amount_1] decimal(18,4) NULL,
    [Amount_2] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_Port_FuelDate] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [TRUCKNO] nvarchar(200) NULL,
    [DRVCODE] nvarchar(200) NULL,
    [FuelType] nvarchar(200) NULL,
    [FuelQty] decimal(18,4) NULL,
    [FuelDate] datetime NULL,
    [INSERTED] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_Port_FuelPrice] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [FuelDate] datetime NULL,
    [FuelType] nvarchar(200) NULL,
    [Price] decimal(18,4) NULL,
    [COMPANYID] varchar(36) NULL,
    [COMPANYNAME] nvarchar(200) NULL,
    [inserted] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_Port_GJ] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKID] varchar(36) NULL,
    [DRVCODE] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [DX] nvarchar(200) NULL,
    [DX_Price_1] nvarchar(200) NULL,
    [DX_Price_2] nvarchar(200) NULL,
    [XZ] nvarchar(200) NULL,
    [XZ_Price_1] nvarchar(200) NULL,
    [XZ_Price_2] nvarchar(200) NULL,
    [PT] nvarchar(200) NULL,
    [PT_Price_1] nvarchar(200) NULL,
    [PT_Price_2] nvarchar(200) NULL,
    [Amount_1] decimal(18,4) NULL,
    [Amount_2] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_Port_MovCtn] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKID] varchar(36) NULL,
    [DRVCODE] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [Emp] nvarchar(200) NULL,
    [Single] nvarchar(200) NULL,
    [Double] nvarchar(200) NULL,
    [BG] nvarchar(200) NULL,
    [Mov] nvarchar(200) NULL,
    [AvrOil] nvarchar(200) NULL,
    [Factor] nvarchar(200) NULL,
    [Plus] nvarchar(200) NULL,
    [Amount_1] decimal(18,4) NULL,
    [Amount_2] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_Port_OTHER] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKID] varchar(36) NULL,
    [DRVCODE] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [GP] nvarchar(200) NULL,
    [HZ] nvarchar(200) NULL,
    [BG_TEU] decimal(18,4) NULL,
    [Mov] nvarchar(200) NULL,
    [TEU] decimal(18,4) NULL,
    [AvrOil] nvarchar(200) NULL,
    [Factor] nvarchar(200) NULL,
    [Plus] nvarchar(200) NULL,
    [Amount_1] decimal(18,4) NULL,
    [Amount_2] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_Port_RO] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKID] varchar(36) NULL,
    [DRVCODE] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [Trans] nvarchar(200) NULL,
    [Dock] nvarchar(200) NULL,
    [Mov] nvarchar(200) NULL,
    [AvrOil] nvarchar(200) NULL,
    [Factor] nvarchar(200) NULL,
    [Plus] nvarchar(200) NULL,
    [Amount_1] decimal(18,4) NULL,
    [Amount_2] decimal(18,4) NULL,
    [Trans_Price] decimal(18,4) NULL,
    [Dock_Price] decimal(18,4) NULL,
    [Mov_Price] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tValreRel_ZALDERENFuel] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [TRUCKNO] nvarchar(200) NULL,
    [DRVCODE] nvarchar(200) NULL,
    [EXPDATE_BGN] nvarchar(200) NULL,
    [EXPDATE_END] nvarchar(200) NULL,
    [REALFUEL] decimal(18,4) NULL,
    [FUELPRICE] decimal(18,4) NULL,
    [FUELPRICE_AGIO] decimal(18,4) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[tValreRelBsCtn] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [ContainerType] nvarchar(200) NULL,
    [ContainerQty] decimal(18,4) NULL,
    [ContainerNo] nvarchar(200) NULL,
    [SealNo] nvarchar(200) NULL,
    [BSTYPE] int NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelBsFixed] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [CreditDebit] nvarchar(200) NULL,
    [FeeTypeCode] nvarchar(200) NULL,
    [FeeTypeName] nvarchar(200) NULL,
    [FsTotal] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [GId] varchar(36) NULL,
    [FeeStatus] decimal(18,4) NULL,
    [AUDITDATE] datetime NULL,
    [AUDITOPERATOR] nvarchar(200) NULL,
    [AUDITSTATUS] decimal(18,4) NULL DEFAULT (0),
    [DISTCOUNT] decimal(18,4) NULL DEFAULT (0),
    [FEESTATUS_REF] nvarchar(200) NULL,
    [JSTOTAL] decimal(18,4) NULL DEFAULT (0),
    [PRICE] decimal(18,4) NULL DEFAULT (0),
    [SUBMITDATE] datetime NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelBsHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [LogisticsNo] nvarchar(200) NULL,
    [CustCode] nvarchar(200) NULL,
    [CustName] nvarchar(200) NULL,
    [CustDate] datetime NULL,
    [VoyVeg] nvarchar(200) NULL,
    [EtDate] datetime NULL,
    [EndPortDate] datetime NULL,
    [MblNo] nvarchar(200) NULL,
    [SalesCode] nvarchar(200) NULL,
    [SalesName] nvarchar(200) NULL,
    [DispatchCode] nvarchar(200) NULL,
    [DispatchName] nvarchar(200) NULL,
    [SendYardCode] nvarchar(200) NULL,
    [SendYardName] nvarchar(200) NULL,
    [RtnYardCode] nvarchar(200) NULL,
    [RtnYard] nvarchar(200) NULL,
    [DstArea] nvarchar(200) NULL,
    [DetiNation] nvarchar(200) NULL,
    [DetiLinkTel] nvarchar(200) NULL,
    [DetiLinkMan] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [BsType] int NULL,
    [BillStatus] nvarchar(200) NULL,
    [FeeStatus] int NULL,
    [GId] varchar(36) NULL,
    [CustLikeManCode] nvarchar(200) NULL,
    [CustLikeManName] nvarchar(200) NULL,
    [CustTel] nvarchar(200) NULL,
    [NeadLoadDate] datetime NULL,
    [NeedArriveDate] datetime NULL,
    [BillRises1] nvarchar(200) NULL,
    [FeeOpStatus] nvarchar(200) NULL,
    [VoyVegSe] nvarchar(200) NULL,
    [GoodsName] nvarchar(200) NULL,
    [FactoryAddr] nvarchar(max) NULL,
    [FEESTATUS_REF] nvarchar(200) NULL,
    [LinkMan] nvarchar(200) NULL,
    [LinkTel] nvarchar(200) NULL,
    [TIMEMARK] timestamp NOT NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [YardCode] nvarchar(200) NULL,
    [YardName] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRelBulkDetail] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [TransPrice] decimal(18,4) NULL,
    [LoadPlace] nvarchar(200) NULL,
    [UnLoadPlace] nvarchar(200) NULL,
    [LoadCount] decimal(18,4) NULL,
    [Weight] decimal(18,4) NULL,
    [TransTotal] decimal(18,4) NULL,
    [TonMil] decimal(18,4) NULL,
    [OneMil] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [GId] varchar(36) NULL,
    [FeeStatus] decimal(18,4) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelBulkHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [WcDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [YwType] nvarchar(200) NULL,
    [GId] varchar(36) NULL,
    [SalesCode] nvarchar(200) NULL,
    [SalesName] nvarchar(200) NULL,
    [CustCode] nvarchar(200) NULL,
    [CustName] nvarchar(200) NULL,
    [CustLinkman] nvarchar(200) NULL,
    [DetiNation] nvarchar(200) NULL,
    [LinkTel] nvarchar(200) NULL,
    [Shipper] nvarchar(max) NULL,
    [Consignee] nvarchar(max) NULL,
    [CustDate] datetime NULL,
    [DepartureDate] datetime NULL,
    [ArrivalDate] datetime NULL,
    [ClsName] nvarchar(200) NULL,
    [PackSpec] nvarchar(200) NULL,
    [CargoLevel] nvarchar(200) NULL,
    [LoadItem] nvarchar(200) NULL,
    [Vessel] nvarchar(200) NULL,
    [Weight] decimal(18,4) NULL,
    [LoadPlace] nvarchar(200) NULL,
    [UnLoadPlace] nvarchar(200) NULL,
    [OneMil] decimal(18,4) NULL,
    [PayCustCode] nvarchar(200) NULL,
    [PayCustName] nvarchar(200) NULL,
    [PayDate] datetime NULL,
    [TransPrice] decimal(18,4) NULL,
    [LoadPrice] decimal(18,4) NULL,
    [BillStatus] nvarchar(200) NULL,
    [RealWeight] decimal(18,4) NULL,
    [DumpPrice] decimal(18,4) NULL,
    [JZDATE] datetime NULL,
    [RPTDATE] datetime NULL,
    [TIMEMARK] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tValreRelBulkPound] (
    [GId] varchar(36) NULL,
    [RealTransPrice] decimal(18,4) NULL,
    [RealTransTotal] decimal(18,4) NULL,
    [BillNo] nvarchar(200) NULL,
    [SerialNo] decimal(18,4) NULL,
    [BulkBillNo] nvarchar(200) NULL,
    [CustCode] nvarchar(200) NULL,
    [CustName] nvarchar(200) NULL,
    [PayCustCode] nvarchar(200) NULL,
    [PayCustName] nvarchar(200) NULL,
    [TransPrice] decimal(18,4) NULL,
    [ClsName] nvarchar(200) NULL,
    [PackSpec] nvarchar(200) NULL,
    [DepartureDate] datetime NULL,
    [DepartureTime] datetime NULL,
    [LoadPlace] nvarchar(200) NULL,
    [UnLoadPlace] nvarchar(200) NULL,
    [PlanOverLoadMil] decimal(18,4) NULL,
    [PlanNoLoadMil] decimal(18,4) NULL,
    [PlanLoadCount] decimal(18,4) NULL,
    [OverLoadMil] decimal(18,4) NULL,
    [NoLoadMil] decimal(18,4) NULL,
    [LoadCount] decimal(18,4) NULL,
    [Weight] decimal(18,4) NULL,
    [TransTotal] decimal(18,4) NULL,
    [TruckNo] nvarchar(200) NULL,
    [DrvName] nvarchar(200) NULL,
    [WorkTime] datetime NULL,
    [UnLoadCount] decimal(18,4) NULL,
    [RatedFuel] decimal(18,4) NULL,
    [TonMil] decimal(18,4) NULL,
    [HeapWeight] decimal(18,4) NULL,
    [OneMil] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[tValreRelCkBody] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [WlCode] nvarchar(200) NULL,
    [CwCode] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [PluName] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [Weight] decimal(18,4) NULL,
    [Volume] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [PcNo] nvarchar(200) NULL,
    [CkCount] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelCkHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRelDjHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [YwType] nvarchar(200) NULL,
    [GId] varchar(36) NULL,
    [SalesCode] nvarchar(200) NULL,
    [SalesName] nvarchar(200) NULL,
    [CustCode] nvarchar(200) NULL,
    [CustName] nvarchar(200) NULL,
    [CustDate] datetime NULL,
    [NeedLoadDate] datetime NULL,
    [NeedArriveDate] datetime NULL,
    [ClsName] nvarchar(200) NULL,
    [PNum] decimal(18,4) NULL,
    [PKgs] decimal(18,4) NULL,
    [Weight] decimal(18,4) NULL,
    [Length] decimal(18,4) NULL,
    [Wide] decimal(18,4) NULL,
    [Height] decimal(18,4) NULL,
    [InsureTotal] decimal(18,4) NULL,
    [SedArea] nvarchar(200) NULL,
    [SedNation] nvarchar(200) NULL,
    [DstArea] nvarchar(200) NULL,
    [DetNation] nvarchar(200) NULL,
    [BillStatus] nvarchar(200) NULL,
    [FeeStatus] int NULL,
    [FeeOpStatus] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [OneMil] decimal(18,4) NULL,
    [OverPNum] decimal(18,4) NULL,
    [FEESTATUS_REF] nvarchar(200) NULL,
    [TIMEMARK] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tValreRelDjPound] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [DjBillNo] nvarchar(200) NULL,
    [GId] varchar(36) NULL,
    [CustCode] nvarchar(200) NULL,
    [CustName] nvarchar(200) NULL,
    [ClsName] nvarchar(200) NULL,
    [DepartureDate] datetime NULL,
    [LoadPlace] nvarchar(200) NULL,
    [UnLoadPlace] nvarchar(200) NULL,
    [PlanOverLoadMil] decimal(18,4) NULL,
    [PlanNoLoadMil] decimal(18,4) NULL,
    [PlanLoadCount] decimal(18,4) NULL,
    [OverLoadMil] decimal(18,4) NULL,
    [NoLoadMil] decimal(18,4) NULL,
    [LoadCount] decimal(18,4) NULL,
    [PNum] decimal(18,4) NULL,
    [PKgs] decimal(18,4) NULL,
    [Weight] decimal(18,4) NULL,
    [RatedFuel] decimal(18,4) NULL,
    [RealFuel] decimal(18,4) NULL,
    [TonMil] decimal(18,4) NULL,
    [WorkTime] datetime NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelDriver] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [OrgCode] nvarchar(200) NULL,
    [DrvCode] nvarchar(200) NULL,
    [DrvName] nvarchar(200) NULL,
    [DrvClass] nvarchar(200) NULL,
    [JzNo] nvarchar(200) NULL,
    [LzDate] datetime NULL,
    [LimitDays] decimal(18,4) NULL DEFAULT (0),
    [DriverYears] decimal(18,4) NULL DEFAULT (0),
    [TruckType] nvarchar(200) NULL,
    [Licence] nvarchar(200) NULL,
    [YearCheckDate] datetime NULL,
    [NextCheckDate] datetime NULL,
    [NoticeDays] decimal(18,4) NULL DEFAULT (0),
    [Mobile] nvarchar(200) NULL,
    [OffTel] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [CertificateNo] nvarchar(200) NULL,
    [Addr] nvarchar(max) NULL,
    [CODEANDNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRelInsureBody] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [InsureType] nvarchar(200) NULL,
    [InsureTotal] decimal(18,4) NULL,
    [InsureAmount] decimal(18,4) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelInsureHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [YwType] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL,
    [OpUserCode] nvarchar(200) NULL,
    [OpUserName] nvarchar(200) NULL,
    [InsureCompCode] nvarchar(200) NULL,
    [InsureComp] nvarchar(200) NULL,
    [InsureBillNo] nvarchar(200) NULL,
    [InsureDate] datetime NULL,
    [NextDate] datetime NULL,
    [NoticeDays] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [Beneficiary] nvarchar(200) NULL,
    [InsureBgnDate] datetime NULL,
    [InsureEndDate] datetime NULL,
    [INSURETOTAL] decimal(18,4) NULL,
    [JzDate] datetime NULL,
    [JzrCode] nvarchar(200) NULL,
    [JzrName] nvarchar(200) NULL,
    [RptDate] datetime NULL,
    [TimeMark] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tValreRelInsureLtd] (
    [Code] nvarchar(200) NOT NULL PRIMARY KEY,
    [Name] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRelPcFixed] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [CreditDebit] nvarchar(200) NULL,
    [FeeTypeCode] nvarchar(200) NULL,
    [FeeTypeName] nvarchar(200) NULL,
    [DistCount] decimal(18,4) NULL,
    [Price] decimal(18,4) NULL,
    [FsTotal] decimal(18,4) NULL,
    [JsTotal] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [GId] varchar(36) NULL,
    [FeeStatus] decimal(18,4) NULL DEFAULT (0),
    [AUDITDATE] datetime NULL,
    [AUDITOPERATOR] nvarchar(200) NULL,
    [AUDITSTATUS] decimal(18,4) NULL DEFAULT (0),
    [FEESTATUS_REF] nvarchar(200) NULL,
    [SUBMITDATE] datetime NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelPcHead] (
    [BillNo] nvarchar(200) NULL,
    [PcBillType] nvarchar(200) NULL DEFAULT ('0'),
    [gId] varchar(36) NULL,
    [PGid] varchar(36) NULL,
    [BLTYPE] nvarchar(200) NULL,
    [ExpDate] datetime NULL,
    [ArriveDate] datetime NULL,
    [ReturnDate] datetime NULL,
    [CustomerName] nvarchar(200) NULL,
    [F_CustomerName] nvarchar(200) NULL,
    [DrvName] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL,
    [MblNo] nvarchar(200) NULL,
    [LinkMan] nvarchar(200) NULL,
    [DstArea] nvarchar(200) NULL,
    [DetiNation] nvarchar(200) NULL,
    [ContainerQty] decimal(18,4) NULL DEFAULT (0),
    [Ton] decimal(18,4) NULL DEFAULT (0),
    [LoadCount] decimal(18,4) NULL DEFAULT (0),
    [LoadPlace] nvarchar(200) NULL,
    [TruckSpec] nvarchar(200) NULL,
    [IsDouble] bit NULL DEFAULT (0),
    [Property] int NULL,
    [Remark] nvarchar(max) NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [LrDate] datetime NULL,
    [Ddcode] nvarchar(200) NULL,
    [RefBillNo] nvarchar(200) NULL,
    [RefBillNose] nvarchar(200) NULL,
    [MblNoSe] nvarchar(200) NULL,
    [VoyVeg] nvarchar(200) NULL,
    [EtDate] datetime NULL,
    [ContainerType] nvarchar(200) NULL,
    [LinkTel] nvarchar(200) NULL,
    [YardName] nvarchar(200) NULL,
    [LinkManSe] nvarchar(200) NULL,
    [LinkTelSe] nvarchar(200) NULL,
    [RtnYardName] nvarchar(200) NULL,
    [BsType] int NULL,
    [ChangedReson] nvarchar(200) NULL,
    [CustName] nvarchar(200) NULL,
    [CustLikeManName] nvarchar(200) NULL,
    [CustTel] nvarchar(200) NULL,
    [RoadFee] decimal(18,4) NULL DEFAULT (0),
    [FactoryAddr] nvarchar(max) NULL,
    [DispatchName] nvarchar(200) NULL,
    [INVOICENO] nvarchar(200) NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [JzDate] datetime NULL,
    [FuelQty] decimal(18,4) NULL DEFAULT (0),
    [OilLrDate] datetime NULL,
    [OilUser] nvarchar(200) NULL,
    [DrvCode] nvarchar(200) NULL,
    [Mobile] nvarchar(200) NULL,
    [RatedMil] decimal(18,4) NULL DEFAULT (0),
    [RatedFuel] decimal(18,4) NULL DEFAULT (0),
    [RealMil] decimal(18,4) NULL DEFAULT (0),
    [RealFuel] decimal(18,4) NULL DEFAULT (0),
    [NoLoadMil] decimal(18,4) NULL DEFAULT (0),
    [OverLoadMil] decimal(18,4) NULL DEFAULT (0),
    [AroundTon] decimal(18,4) NULL DEFAULT (0),
    [DdName] nvarchar(200) NULL,
    [BillStatus] nvarchar(200) NULL,
    [FeeStatus] int NULL,
    [TotalMil] decimal(18,4) NULL DEFAULT (0),
    [EndPortDate] datetime NULL,
    [YardCode] nvarchar(200) NULL,
    [ActualWeight] decimal(18,4) NULL DEFAULT (0),
    [ContainerTypeSe] nvarchar(200) NULL,
    [ContainerQtySe] decimal(18,4) NULL DEFAULT (0),
    [VoyVegSe] nvarchar(200) NULL,
    [EtDateSe] nvarchar(200) NULL,
    [EndPortDateSe] nvarchar(200) NULL,
    [YardCodeSe] nvarchar(200) NULL,
    [YardNameSe] nvarchar(200) NULL,
    [DstAreaSe] nvarchar(200) NULL,
    [FactoryAddrSe] nvarchar(max) NULL,
    [DetiNationSe] nvarchar(200) NULL,
    [RtnYardCode] nvarchar(200) NULL,
    [RtnYardCodeSe] nvarchar(200) NULL,
    [RtnYardNameSe] nvarchar(200) NULL,
    [LoadFuel] decimal(18,4) NULL DEFAULT (0),
    [NoLoadFuel] decimal(18,4) NULL DEFAULT (0),
    [BillRises1] nvarchar(200) NULL,
    [ChangedMil] decimal(18,4) NULL DEFAULT (0),
    [ChangedFuel] decimal(18,4) NULL DEFAULT (0),
    [RunTimes] decimal(18,4) NULL DEFAULT (0),
    [CustLikeManCode] nvarchar(200) NULL,
    [ArriveTime] datetime NULL,
    [ReturnTime] datetime NULL,
    [ACCDATE] varchar(20) NULL,
    [ContainerNo] nvarchar(200) NULL,
    [SealNo] nvarchar(200) NULL,
    [ContainerNoSe] nvarchar(200) NULL,
    [SealNoSe] nvarchar(200) NULL,
    [CustCode] nvarchar(200) NULL,
    [CutoffTime] datetime NULL,
    [isEnd] bit NULL DEFAULT (0),
    [FuelPrice] decimal(18,4) NULL DEFAULT (0),
    [ISPC] decimal(18,4) NULL DEFAULT (0),
    [ISBACK] decimal(18,4) NULL DEFAULT (0),
    [FeeOpStatus] nvarchar(200) NULL,
    [FEESTATUS_REF] nvarchar(200) NULL,
    [FUELAMOUNT] decimal(18,4) NULL DEFAULT (0),
    [oilticketno] nvarchar(200) NULL,
    [TimeMark] timestamp NOT NULL
)
GO

CREATE TABLE [dbo].[tValreRelRkBody] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [WlCode] nvarchar(200) NULL,
    [CwCode] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [PluName] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [Weight] decimal(18,4) NULL,
    [Volume] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [PcNo] nvarchar(200) NULL,
    [RkCount] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelRkHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [YwBillNo] nvarchar(200) NULL,
    [YwType] nvarchar(200) NULL,
    [EtpCode] nvarchar(200) NULL,
    [EtpName] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [RkCount] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [TIMEMARK] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tValreRelTruck] (
    [Emissions] nvarchar(200) NULL,
    [BizProperty] nvarchar(200) NULL,
    [NativeAddr] nvarchar(max) NULL,
    [MngOrg] nvarchar(200) NULL,
    [Property] int NULL,
    [FuelType] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [TruckSpec] nvarchar(200) NULL,
    [TruckType] nvarchar(200) NULL,
    [TrunkColor] nvarchar(200) NULL,
    [TrunkBrand] nvarchar(200) NULL,
    [LoadCount] decimal(18,4) NULL,
    [CjNo] nvarchar(200) NULL,
    [FdjNo] nvarchar(200) NULL,
    [GzDate] datetime NULL,
    [ZrDate] datetime NULL,
    [DrvCode] nvarchar(200) NULL,
    [NowStatus] nvarchar(200) NULL,
    [NsDqDate] datetime NULL,
    [VerifiType] nvarchar(200) NULL,
    [InsureType] nvarchar(200) NULL,
    [InsureDate] datetime NULL,
    [AcciDate] datetime NULL,
    [AcciExplain] nvarchar(max) NULL,
    [DealResult] nvarchar(max) NULL,
    [RepairDate] datetime NULL,
    [IsRotine] bit NULL DEFAULT (0),
    [Remark] nvarchar(max) NULL,
    [Level2Date] datetime NULL,
    [UnloadFuel] decimal(18,4) NULL,
    [CraneFuel] decimal(18,4) NULL,
    [BasisFuel] decimal(18,4) NULL,
    [TonMilFuel] decimal(18,4) NULL,
    [OWNER] nvarchar(200) NULL,
    [WORKNO] nvarchar(200) NULL,
    [LINKTRUCKNO] nvarchar(200) NULL,
    [CODEANDNAME] nvarchar(200) NULL,
    [COMPANYNAME] nvarchar(200) NULL,
    [DRVNAME] nvarchar(200) NULL,
    [hz] nvarchar(200) NULL,
    [MOBILE] nvarchar(200) NULL,
    [TEAMGID] varchar(36) NULL,
    [TEAMNAME] nvarchar(200) NULL,
    [TRUNCCLASS] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRelTruck_Month] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [TRUCKNO] nvarchar(200) NULL,
    [ACCDATE] varchar(20) NULL,
    [ZJF] decimal(18,4) NULL,
    [BXF] nvarchar(200) NULL,
    [GZCR] nvarchar(200) NULL
)
GO

-- tmswltruck_month: a truck's monthly costs, as the truck screen saves them, under the name its list reads
CREATE VIEW [dbo].[tmswltruck_month] AS
SELECT GID, TRUCKNO, ACCDATE, ZJF, BXF, GZCR FROM tValreRelTruck_Month
GO

CREATE TABLE [dbo].[tValreRelTruckFee] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [TruckNo] nvarchar(200) NULL,
    [FeeDate] datetime NULL,
    [FeeName] nvarchar(200) NULL,
    [Amount] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [Inserted] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRelTruckFuel] (
    [TruckNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [LoadType] nvarchar(200) NULL,
    [Ton1] decimal(18,4) NULL,
    [Ton2] decimal(18,4) NULL,
    [FuelTotal] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [FuelPrice] decimal(18,4) NULL,
    [CONDITION1] nvarchar(max) NULL,
    [CONDITION2] nvarchar(max) NULL,
    PRIMARY KEY ([TruckNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelTruckInsure] (
    [TruckNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [OrgCode] nvarchar(200) NULL,
    [LrDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [OpUserCode] nvarchar(200) NULL,
    [InsureType] nvarchar(200) NULL,
    [InsureBillNo] nvarchar(200) NULL,
    [InsureDate] datetime NULL,
    [InsureComp] nvarchar(200) NULL,
    [InsureTotal] decimal(18,4) NULL,
    [NextDate] datetime NULL,
    [NoticeDays] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    PRIMARY KEY ([TruckNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValrerelTruckTeam] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [ORGCODE] nvarchar(200) NULL,
    [TEAMNAME] nvarchar(200) NULL,
    [COMPANYNAME] nvarchar(200) NULL,
    [INSERTED] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRelTyre] (
    [SerialNo] decimal(18,4) NOT NULL PRIMARY KEY,
    [TruckNo] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [TyreType] nvarchar(200) NULL,
    [TyrePos] nvarchar(200) NULL,
    [PcNo] nvarchar(200) NULL,
    [PlanMil] decimal(18,4) NULL,
    [InitMil] decimal(18,4) NULL,
    [InitDate] datetime NULL,
    [RealMil] decimal(18,4) NULL,
    [OrgCode] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[tValreRelTyreAcc] (
    [SerialNo] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [TruckNo] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [TyreType] nvarchar(200) NULL,
    [TyrePos] nvarchar(200) NULL,
    [PcNo] nvarchar(200) NULL,
    [PlanMil] decimal(18,4) NULL,
    [UseDate] datetime NULL,
    [RoofDate] datetime NULL,
    [RealMil] decimal(18,4) NULL,
    [ScrapDate] datetime NULL,
    [ScrapMil] decimal(18,4) NULL,
    [YkMil] decimal(18,4) NULL,
    [OrgCode] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[tValreRelTyreCk] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL,
    [CargoNo] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [TyreType] nvarchar(200) NULL,
    [TyrePos] nvarchar(200) NULL,
    [CkDate] datetime NULL,
    [EtpName] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [ORGNAME] nvarchar(200) NULL,
    [USERNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRelTyreRepBody] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [PluCode] nvarchar(200) NULL,
    [PluName] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [PcNo] nvarchar(200) NULL,
    [TyreType] nvarchar(200) NULL,
    [TyrePos] nvarchar(200) NULL,
    [NewPluCode] nvarchar(200) NULL,
    [NewPluName] nvarchar(200) NULL,
    [NewSpec] nvarchar(200) NULL,
    [NewPcNo] nvarchar(200) NULL,
    [TyreStatus] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [NewTyreType] nvarchar(200) NULL,
    [RealMil] decimal(18,4) NULL,
    [PlanMil] decimal(18,4) NULL,
    PRIMARY KEY ([BillNo], [SerialNo])
)
GO

CREATE TABLE [dbo].[tValreRelTyreRepHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [JzDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [UserName] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [OrgName] nvarchar(200) NULL,
    [CkCode] nvarchar(200) NULL,
    [CkName] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL,
    [RepDate] datetime NULL,
    [RepCode] nvarchar(200) NULL,
    [RepName] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [TIMEMARK] decimal(18,4) NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[tValreRelTyreScrap] (
    [SerialNo] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrgCode] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL,
    [PcNo] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [TyreType] nvarchar(200) NULL,
    [TyrePos] nvarchar(200) NULL,
    [RealMil] decimal(18,4) NULL,
    [ScrapDate] datetime NULL,
    [ScrapReason] nvarchar(max) NULL,
    [Remark] nvarchar(max) NULL,
    [PLUNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tValreRelTyreWx] (
    [SerialNo] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrgCode] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL,
    [PcNo] nvarchar(200) NULL,
    [PluCode] nvarchar(200) NULL,
    [Spec] nvarchar(200) NULL,
    [TyreType] nvarchar(200) NULL,
    [TyrePos] nvarchar(200) NULL,
    [WxTotal] decimal(18,4) NULL,
    [WxDate] datetime NULL,
    [EtpName] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [PLUNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tWlBsCardFixed] (
    [BillNo] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [CreditDebit] nvarchar(200) NOT NULL,
    [FeeTypeCode] nvarchar(200) NULL,
    [DistCount] decimal(18,4) NULL,
    [Price] decimal(18,4) NULL,
    [FsTotal] decimal(18,4) NULL,
    [JsTotal] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    PRIMARY KEY ([BillNo], [SerialNo], [CreditDebit])
)
GO

CREATE TABLE [dbo].[tWlBsCardHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [UserCode] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [LogisticsNo] nvarchar(200) NULL,
    [CustDate] datetime NULL,
    [CustName] nvarchar(200) NULL,
    [Sales] nvarchar(200) NULL,
    [ContainerInfo] nvarchar(max) NULL,
    [ContainerNa] nvarchar(200) NULL,
    [VoyVeg] nvarchar(200) NULL,
    [EtDate] datetime NULL,
    [EndPortDate] datetime NULL,
    [MblNo] nvarchar(200) NULL,
    [SendYard] nvarchar(200) NULL,
    [RtnYard] nvarchar(200) NULL,
    [DstArea] nvarchar(200) NULL,
    [DetiNation] nvarchar(200) NULL,
    [FactoryAddr] nvarchar(max) NULL,
    [LinkTel] nvarchar(200) NULL,
    [LinkMan] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[tWlDriver] (
    [DrvCode] nvarchar(200) NULL,
    [DrvName] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tWlPcHead] (
    [BillNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [LrDate] datetime NULL,
    [UserCode] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL,
    [DrvName] nvarchar(200) NULL,
    [Mobile] nvarchar(200) NULL,
    [ExpDate] datetime NULL,
    [ExpTime] datetime NULL,
    [ContainerType] nvarchar(200) NULL,
    [ContainerQty] decimal(18,4) NULL,
    [ContainerNa] nvarchar(200) NULL,
    [IsDouble] bit NULL DEFAULT (0),
    [VoyVeg] nvarchar(200) NULL,
    [EtDate] datetime NULL,
    [EndPortDate] datetime NULL,
    [MblNo] nvarchar(200) NULL,
    [SendYard] nvarchar(200) NULL,
    [RtnYard] nvarchar(200) NULL,
    [DstArea] nvarchar(200) NULL,
    [DetiNation] nvarchar(200) NULL,
    [FactoryAddr] nvarchar(max) NULL,
    [LinkTel] nvarchar(200) NULL,
    [LinkMan] nvarchar(200) NULL,
    [VoyVegSe] nvarchar(200) NULL,
    [EtDateSe] nvarchar(200) NULL,
    [EndPortDateSe] nvarchar(200) NULL,
    [MblNoSe] nvarchar(200) NULL,
    [SendYardSe] nvarchar(200) NULL,
    [RtnYardSe] nvarchar(200) NULL,
    [DstAreaSe] nvarchar(200) NULL,
    [DetiNationSe] nvarchar(200) NULL,
    [FactoryAddrSe] nvarchar(max) NULL,
    [LinkTelSe] nvarchar(200) NULL,
    [LinkManSe] nvarchar(200) NULL,
    [RatedMil] decimal(18,4) NULL,
    [RatedFuel] decimal(18,4) NULL,
    [RealMil] decimal(18,4) NULL,
    [RealFuel] decimal(18,4) NULL,
    [NoLoadMil] decimal(18,4) NULL,
    [OverLoadMil] decimal(18,4) NULL,
    [Ton] decimal(18,4) NULL,
    [AroundTon] decimal(18,4) NULL,
    [LoadCount] decimal(18,4) NULL,
    [DdCode] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [ContainerTypeSe] nvarchar(200) NULL,
    [ContainerQtySe] decimal(18,4) NULL,
    [RefBillNo] nvarchar(200) NULL,
    [RefBillNoSe] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tWlTruck] (
    [OrgCode] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NOT NULL PRIMARY KEY,
    [TruckSpec] nvarchar(200) NULL,
    [TruckType] nvarchar(200) NULL,
    [TrunkColor] nvarchar(200) NULL,
    [TrunkBrand] nvarchar(200) NULL,
    [LoadCount] decimal(18,4) NULL,
    [CjNo] nvarchar(200) NULL,
    [FdjNo] nvarchar(200) NULL,
    [GzDate] datetime NULL,
    [ZrDate] datetime NULL,
    [DrvCode] nvarchar(200) NULL,
    [NowStatus] nvarchar(200) NULL,
    [DepCode] nvarchar(200) NULL,
    [TruncClass] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[vRPT_ly] (
    [id] decimal(18,4) NULL,
    [mblno] nvarchar(200) NULL,
    [custdate] datetime NULL,
    [ExpDate] datetime NULL,
    [custname] nvarchar(200) NULL,
    [username] nvarchar(200) NULL,
    [detination] nvarchar(200) NULL,
    [billno] nvarchar(200) NULL,
    [ys] decimal(18,4) NULL,
    [yf] decimal(18,4) NULL,
    [lr] nvarchar(200) NULL,
    [lrl] nvarchar(200) NULL
)
GO
