-- Import area: the tables its models save and its DAL reads.

CREATE TABLE [dbo].[ch_fee_advance_payment] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [BILLNO] nvarchar(200) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [AMOUNT] nvarchar(200) NULL,
    [EXCHANGERATE] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [REMARK] nvarchar(max) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [VOUCHERNO] nvarchar(200) NULL,
    [BANKACCID] nvarchar(200) NULL,
    [REASON] nvarchar(max) NULL,
    [DOAMOUNT] decimal(18,4) NULL,
    [ISFINISH] bit NULL DEFAULT (0),
    [ISVOU] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[ch_fee_public] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [Local_GID] varchar(36) NULL,
    [BSNO] nvarchar(200) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [Local_BSNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [UNITPRICE] nvarchar(200) NULL,
    [QUANTITY] nvarchar(200) NULL,
    [AMOUNT] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [EXCHANGERATE] nvarchar(200) NULL,
    [SETTLEDATE] datetime NULL,
    [SETTLEMENT] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_total] (
    [auditdate] datetime NULL,
    [customername] nvarchar(200) NULL,
    [dotype] nvarchar(200) NULL,
    [dotyperef] nvarchar(200) NULL,
    [parid] nvarchar(200) NULL,
    [total] int NULL
)
GO

CREATE TABLE [dbo].[Import_approval] (
    [id] nvarchar(200) NOT NULL PRIMARY KEY,
    [gid] varchar(36) NULL,
    [SQDH] nvarchar(200) NULL,
    [SLJG] nvarchar(200) NULL,
    [APPNO] nvarchar(200) NULL,
    [cargoinfo_id] varchar(36) NULL,
    [cargociq_id] varchar(36) NULL,
    [AppName] nvarchar(200) NULL,
    [Countryid] nvarchar(200) NULL,
    [Weight] nvarchar(200) NULL,
    [ValidDate] datetime NULL,
    [isdeleted] bit NULL DEFAULT (0),
    [company] nvarchar(200) NULL,
    [depot] nvarchar(200) NULL,
    [usedweight] nvarchar(200) NULL,
    [JustWriteoffs] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SPECIFICATIONS] nvarchar(200) NULL,
    [Match] nvarchar(200) NULL,
    [tt] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_Appstate] (
    [id] nvarchar(200) NOT NULL,
    [ContractNo] nvarchar(200) NOT NULL,
    [app_id] varchar(36) NULL,
    [cargo_id] varchar(36) NULL,
    [weight] nvarchar(200) NULL,
    [cancellation] nvarchar(200) NULL,
    [cancellation_date] datetime NULL,
    [REMARK] nvarchar(max) NULL,
    PRIMARY KEY ([id], [ContractNo])
)
GO

CREATE TABLE [dbo].[Import_AuditStatus] (
    [GID] varchar(36) NOT NULL PRIMARY KEY DEFAULT (newid()),
    [BSNO] nvarchar(200) NULL,
    [RECEIPTNAME] nvarchar(200) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [AUDITSTATUS] nvarchar(200) NULL,
    [CZSTATUS] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_AuditStatus_Body] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BSNO] nvarchar(200) NULL,
    [LINKID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [AUDITSTATUS] nvarchar(200) NULL,
    [CZSTATUS] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_Cargo] (
    [id] nvarchar(200) NOT NULL PRIMARY KEY,
    [GID] varchar(36) NULL,
    [ContractNo] nvarchar(200) NULL,
    [cargoinfo_id] varchar(36) NULL,
    [cargociq_id] varchar(36) NULL,
    [name] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [U_PRICE] nvarchar(200) NULL,
    [U_weight] nvarchar(200) NULL,
    [weight] nvarchar(200) NULL,
    [m_weight] nvarchar(200) NULL,
    [price] nvarchar(200) NULL,
    [price_agio] nvarchar(200) NULL,
    [price_limit] nvarchar(200) NULL,
    [Amount] nvarchar(200) NULL,
    [tax_Amount] nvarchar(200) NULL,
    [pay_Amount] nvarchar(200) NULL,
    [BoxCount] nvarchar(200) NULL,
    [BoxWeight] nvarchar(200) NULL,
    [Exporter] nvarchar(200) NULL,
    [FactoryNo] nvarchar(200) NULL,
    [Productiondate] datetime NULL,
    [currid] nvarchar(200) NULL,
    [prepayments] nvarchar(200) NULL,
    [balance] nvarchar(200) NULL,
    [pay_prepayments] nvarchar(200) NULL,
    [pay_balance] nvarchar(200) NULL,
    [Paypart] nvarchar(200) NULL,
    [baolv] nvarchar(200) NULL,
    [tariff] nvarchar(200) NULL,
    [tax] nvarchar(200) NULL,
    [tax_zz] nvarchar(200) NULL,
    [Declarenumber] nvarchar(200) NULL,
    [Exchangerate] nvarchar(200) NULL,
    [Exchangerate_Customs] nvarchar(200) NULL,
    [tax_1] nvarchar(200) NULL,
    [tax_2] nvarchar(200) NULL,
    [tax_zz_1] nvarchar(200) NULL,
    [tax_zz_2] nvarchar(200) NULL,
    [PreProportion] nvarchar(200) NULL,
    [AMOUNT_WRITEOFFS] nvarchar(200) NULL,
    [SEQUENCE] nvarchar(200) NULL,
    [Ename] nvarchar(200) NULL,
    [SBYS] nvarchar(200) NULL,
    [BZTCHNO] nvarchar(200) NULL,
    [CargoType] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SPECIFICATIONS] nvarchar(200) NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [WEIGHT_ACT] nvarchar(200) NULL,
    [BOXCOUNT_ACT] nvarchar(200) NULL,
    [Productiondate_min] nvarchar(200) NULL,
    [Productiondate_max] nvarchar(200) NULL,
    [ExpirationDate] datetime NULL,
    [AGENCRATE] nvarchar(200) NULL,
    [MOREORLESS] nvarchar(200) NULL,
    [WEIGHT_HT] nvarchar(200) NULL,
    [BOXCOUNT_HT] nvarchar(200) NULL,
    [Exchangerate_Cust] nvarchar(200) NULL,
    [AGENCRATE_Cust] nvarchar(200) NULL,
    [STOCKDATE_1] nvarchar(200) NULL,
    [STOCKDATE_2] nvarchar(200) NULL,
    [FinanceStatus] nvarchar(200) NULL,
    [ISLOCKED] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[import_cargo_public] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [ContractNo] nvarchar(200) NULL,
    [cargoinfo_id] varchar(36) NULL,
    [cargociq_id] varchar(36) NULL,
    [Name] nvarchar(200) NULL,
    [Ename] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [U_PRICE] nvarchar(200) NULL,
    [U_weight] nvarchar(200) NULL,
    [weight] nvarchar(200) NULL,
    [m_weight] nvarchar(200) NULL,
    [price] nvarchar(200) NULL,
    [price_limit] nvarchar(200) NULL,
    [Amount] nvarchar(200) NULL,
    [pay_Amount] nvarchar(200) NULL,
    [tax_Amount] nvarchar(200) NULL,
    [BoxCount] nvarchar(200) NULL,
    [BoxWeight] nvarchar(200) NULL,
    [Exporter] nvarchar(200) NULL,
    [FactoryNo] nvarchar(200) NULL,
    [Productiondate] datetime NULL,
    [currid] nvarchar(200) NULL,
    [prepayments] nvarchar(200) NULL,
    [balance] nvarchar(200) NULL,
    [paypart] nvarchar(200) NULL,
    [baolv] nvarchar(200) NULL,
    [tariff] nvarchar(200) NULL,
    [tax] nvarchar(200) NULL,
    [tax_zz] nvarchar(200) NULL,
    [tax_1] nvarchar(200) NULL,
    [tax_zz_1] nvarchar(200) NULL,
    [tax_2] nvarchar(200) NULL,
    [tax_zz_2] nvarchar(200) NULL,
    [Declarenumber] nvarchar(200) NULL,
    [Exchangerate] nvarchar(200) NULL,
    [Exchangerate_Customs] nvarchar(200) NULL,
    [PreProportion] nvarchar(200) NULL,
    [Amount_Writeoffs] nvarchar(200) NULL,
    [sequence] nvarchar(200) NULL,
    [SBYS] nvarchar(200) NULL,
    [BZTCHNO] nvarchar(200) NULL,
    [CargoType] nvarchar(200) NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [Weight_Act] nvarchar(200) NULL,
    [BoxCount_Act] nvarchar(200) NULL,
    [ExpirationDate] datetime NULL,
    [AGENCRATE] nvarchar(200) NULL,
    [MOREORLESS] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [SPECIFICATIONS] nvarchar(200) NULL,
    [FinanceStatus] nvarchar(200) NULL,
    [isLocked] bit NULL DEFAULT (0),
    [price_agio] nvarchar(200) NULL,
    [productiondate_max] nvarchar(200) NULL,
    [productiondate_min] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_Cargociq] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CargoinfoID] nvarchar(max) NULL,
    [CargoinfoCode] nvarchar(max) NULL,
    [CiqCode] nvarchar(200) NULL,
    [CiqName] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_cargoinfo] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Code] nvarchar(200) NULL,
    [Name] nvarchar(200) NULL,
    [Tax_Zhg] decimal(18,4) NULL,
    [Tax_Pt] decimal(18,4) NULL,
    [Tax_Zz] decimal(18,4) NULL,
    [JG] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_CargoName] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CLIENTGID] varchar(36) NULL,
    [ENNAME] nvarchar(200) NULL,
    [CNNAME] nvarchar(200) NULL,
    [HS_ID] varchar(36) NULL,
    [CIQ_ID] varchar(36) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [SBYS] nvarchar(200) NULL,
    [CARGOTYPE] nvarchar(200) NULL,
    [CODENAME] nvarchar(200) NULL,
    [AREA] nvarchar(200) NULL,
    [FACTORYNOGID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[Import_Delivery] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [SALESNO] nvarchar(200) NULL,
    [DELIVERYNO] nvarchar(200) NULL,
    [DELIVERYDATE] datetime NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [DEPTGID] varchar(36) NULL,
    [OP] nvarchar(200) NULL,
    [SALER] nvarchar(200) NULL,
    [CONTACT] nvarchar(200) NULL,
    [TEL] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [WAREHOUSE] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [BSSTATUS] nvarchar(200) NULL,
    [OUTRECEIPT] nvarchar(200) NULL,
    [SFKC] nvarchar(200) NULL,
    [SFCM] nvarchar(200) NULL,
    [DeliveryType] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_Deliverydetail] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [DELIVERYNO] nvarchar(200) NULL,
    [SALEDETAIL_GID] varchar(36) NULL,
    [WEIGHT] nvarchar(200) NULL,
    [BOXCOUNT] nvarchar(200) NULL,
    [WEIGHT_EX] nvarchar(200) NULL,
    [BOXCOUNT_EX] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[Import_FactoryNo] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CLIENTGID] varchar(36) NULL,
    [FACTORYNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [COUNTRYID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_Finance] (
    [F_NO] nvarchar(200) NOT NULL PRIMARY KEY,
    [MAINNO] nvarchar(200) NULL,
    [F_STATUS] nvarchar(200) NULL,
    [F_CURRENCY] nvarchar(200) NULL,
    [F_AMOUNT] decimal(18,4) NULL,
    [CUSTOMER] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [OP] nvarchar(200) NULL,
    [ENTERDATE] datetime NULL,
    [STARTDATE] datetime NULL,
    [ENDDATE] datetime NULL,
    [BANKENDDATE] datetime NULL,
    [DAYS] int NULL,
    [BANK_EXCHANGERATE] decimal(18,4) NULL,
    [CUST_EXCHANGERATE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[IMPORT_FINANCE_BANK] (
    [AMOUNT] decimal(18,4) NULL,
    [BANK] nvarchar(200) NULL,
    [BANKINTEREST] nvarchar(200) NULL,
    [DOAMOUNT] decimal(18,4) NULL,
    [F_NO] nvarchar(200) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[Import_Finance_Bankdo] (
    [BANKID] nvarchar(200) NULL,
    [DOAMOUNT] decimal(18,4) NULL,
    [F_NO] nvarchar(200) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[Import_Finance_Body] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [F_NO] nvarchar(200) NULL,
    [F_CURRENCY] nvarchar(200) NULL,
    [F_AMOUNT] decimal(18,4) NULL,
    [CUSTOMER] nvarchar(200) NULL,
    [BANKID] nvarchar(200) NULL,
    [ENDDATE] datetime NULL,
    [DAYS] int NULL,
    [INTEREST_RATE] decimal(18,4) NULL,
    [INTEREST] decimal(18,4) NULL,
    [INTERESTUSD] decimal(18,4) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [ISFEE] bit NULL DEFAULT (0),
    [F_TYPE] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [RMBAMOUNT] decimal(18,4) NULL,
    [HANDFEE] decimal(18,4) NULL,
    [TELXFEE] decimal(18,4) NULL,
    [OTFEE] decimal(18,4) NULL,
    [TTLAMOUNTRMB] decimal(18,4) NULL,
    [FINEFEE] decimal(18,4) NULL,
    [RMBVALUE] decimal(18,4) NULL,
    [OP] nvarchar(200) NULL,
    [ENTERDATE] datetime NULL,
    [BSNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_Finance_do] (
    [AMOUNT] decimal(18,4) NULL,
    [contractno] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DOAMOUNT] decimal(18,4) NULL,
    [F_NO] nvarchar(200) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[Import_KC] (
    [id] nvarchar(200) NOT NULL PRIMARY KEY,
    [ContractNo] nvarchar(200) NULL,
    [cargo_id] varchar(36) NULL,
    [czstate] nvarchar(200) NULL,
    [innum] nvarchar(200) NULL,
    [outnum] nvarchar(200) NULL,
    [kfstate] nvarchar(200) NULL,
    [czdate] datetime NULL,
    [text] nvarchar(max) NULL,
    [days] nvarchar(200) NULL,
    [FeeName] nvarchar(200) NULL,
    [UnitPrice] nvarchar(200) NULL,
    [Quantity] nvarchar(200) NULL,
    [Amount] nvarchar(200) NULL,
    [Sended] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [TRUCKTEL] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [ENTEROPERATOR] nvarchar(200) NULL,
    [PLEDGE] nvarchar(200) NULL,
    [deptgid] varchar(36) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[Import_main] (
    [id] decimal(18,4) NOT NULL PRIMARY KEY,
    [ContractNo] nvarchar(200) NULL,
    [HTH] nvarchar(200) NULL,
    [company] nvarchar(200) NULL,
    [seller] nvarchar(200) NULL,
    [buyer] nvarchar(200) NULL,
    [STT] nvarchar(200) NULL,
    [countryid] nvarchar(200) NULL,
    [Mainstate] nvarchar(200) NULL,
    [Printed] nvarchar(200) NULL,
    [AutoAPP] nvarchar(200) NULL,
    [ShipCompany_id] varchar(36) NULL,
    [BillNo] nvarchar(200) NULL,
    [BillType] nvarchar(200) NULL,
    [BillTime] datetime NULL,
    [Vessel] nvarchar(200) NULL,
    [Voyage] nvarchar(200) NULL,
    [Ex_sailingdate] datetime NULL,
    [Sailingdate] datetime NULL,
    [ArrivalDate] datetime NULL,
    [ContainerNo] nvarchar(200) NULL,
    [SealNo] nvarchar(200) NULL,
    [TransactionMethod] nvarchar(200) NULL,
    [PaymentMethods] nvarchar(200) NULL,
    [SecurityDeposit] nvarchar(200) NULL,
    [CustomsReleaseDate] datetime NULL,
    [SamplingDate_Plan] nvarchar(200) NULL,
    [SamplingDate_Act] nvarchar(200) NULL,
    [inspection_Signup_date] datetime NULL,
    [inspection_no] nvarchar(200) NULL,
    [inspection_date] datetime NULL,
    [creattime] datetime NULL,
    [Audittime] datetime NULL,
    [Freetime] datetime NULL,
    [CIQ_licence] nvarchar(200) NULL,
    [CIQ_canbesearch] nvarchar(200) NULL,
    [tax_date] datetime NULL,
    [tax_paydate] datetime NULL,
    [port] nvarchar(200) NULL,
    [remark] nvarchar(max) NULL,
    [Writeoffs] nvarchar(200) NULL,
    [Paydate] datetime NULL,
    [Prepaydate] datetime NULL,
    [E_Billtime] datetime NULL,
    [HDtime] datetime NULL,
    [FinanceStatus] nvarchar(200) NULL,
    [remark_2] nvarchar(max) NULL,
    [remark_3] nvarchar(max) NULL,
    [remark_4] nvarchar(max) NULL,
    [Sampling_need] nvarchar(200) NULL,
    [DeclareNumber] nvarchar(200) NULL,
    [Inspection_Storage] nvarchar(200) NULL,
    [DeliveryDate] datetime NULL,
    [DeliveryAddress] nvarchar(max) NULL,
    [Contacter] nvarchar(200) NULL,
    [Tel] nvarchar(200) NULL,
    [Overfilled] nvarchar(200) NULL,
    [ReceiptStatus] nvarchar(200) NULL,
    [Receiptremark] nvarchar(max) NULL,
    [TRADINGAGENCY] nvarchar(200) NULL,
    [KCClear] nvarchar(200) NULL,
    [RCVMode] nvarchar(200) NULL,
    [MZBZ] nvarchar(200) NULL,
    [RecDate] datetime NULL,
    [PortDays] nvarchar(200) NULL,
    [BUZTYPE] nvarchar(200) NULL,
    [Inspection_Buyer] nvarchar(200) NULL,
    [CTN] nvarchar(200) NULL,
    [BILLTRANCNO] nvarchar(200) NULL,
    [LOCK_EXCHANGERATE] nvarchar(200) NULL,
    [EXCHANGERATE] nvarchar(200) NULL,
    [Unsealdate] datetime NULL,
    [ISREFORM] bit NULL DEFAULT (0),
    [CreateTime_2] nvarchar(200) NULL,
    [ResendTime] datetime NULL,
    [Dock] nvarchar(200) NULL,
    [Customs_broker] nvarchar(200) NULL,
    [inspection_broker] nvarchar(200) NULL,
    [ACCDATE] datetime NULL,
    [ContractStatus] nvarchar(200) NULL,
    [OPBillTime] datetime NULL,
    [Agent] nvarchar(200) NULL,
    [Agent2] nvarchar(200) NULL,
    [Agent3] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [Supplier_Billno] nvarchar(200) NULL,
    [Other_Billno] nvarchar(200) NULL,
    [Buy_Type] nvarchar(200) NULL,
    [Buy_Op] nvarchar(200) NULL,
    [Bill_ExpressNo] nvarchar(200) NULL,
    [Agents_paydate] datetime NULL,
    [Agents_b_paydate] datetime NULL,
    [OP] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [remark_5] nvarchar(max) NULL,
    [remark_6] nvarchar(max) NULL,
    [STOCKDATE_1] nvarchar(200) NULL,
    [STOCKDATE_2] nvarchar(200) NULL,
    [FUNDDATE_1] nvarchar(200) NULL,
    [FUNDDATE_2] nvarchar(200) NULL,
    [creator] nvarchar(200) NULL,
    [Auditor] nvarchar(200) NULL,
    [OwnApp] nvarchar(200) NULL,
    [HAVESAMPLE] nvarchar(200) NULL,
    [CHECKSAMPLE] nvarchar(200) NULL,
    [MBLNOREPEAT] nvarchar(200) NULL,
    [HaveContract] nvarchar(200) NULL,
    [HaveCargoMark] nvarchar(200) NULL,
    [customername] nvarchar(200) NULL,
    [DEPTID] nvarchar(200) NULL,
    [FeeDate] datetime NULL,
    [feename] nvarchar(200) NULL,
    [FeeType] nvarchar(200) NULL,
    [gid] varchar(36) NULL,
    [Inspection_Contacter] nvarchar(200) NULL,
    [Inspection_DeliveryAddress] nvarchar(max) NULL,
    [Inspection_Tel] nvarchar(200) NULL,
    [ISBONDED] bit NULL DEFAULT (0),
    [ISVOU] bit NULL DEFAULT (0),
    [sf_ref] nvarchar(200) NULL,
    [ss_ref] nvarchar(200) NULL,
    [s_ref] nvarchar(200) NULL,
    [VOUCHERNO] nvarchar(200) NULL,
    [yf] nvarchar(200) NULL,
    [yf_ref] nvarchar(200) NULL,
    [ys] nvarchar(200) NULL,
    [ys_ref] nvarchar(200) NULL,
    [y_ref] nvarchar(200) NULL,
    [ZJY] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_main_public] (
    [id] decimal(18,4) NOT NULL,
    [ContractNo] nvarchar(200) NOT NULL,
    [HTH] nvarchar(200) NULL,
    [company] nvarchar(200) NULL,
    [seller] nvarchar(200) NULL,
    [buyer] nvarchar(200) NULL,
    [STT] nvarchar(200) NULL,
    [countryid] nvarchar(200) NULL,
    [Mainstate] nvarchar(200) NULL,
    [Printed] nvarchar(200) NULL,
    [AutoAPP] nvarchar(200) NULL,
    [ShipCompany_id] varchar(36) NULL,
    [BillNo] nvarchar(200) NULL,
    [BillType] nvarchar(200) NULL,
    [BillTime] datetime NULL,
    [Vessel] nvarchar(200) NULL,
    [Voyage] nvarchar(200) NULL,
    [Ex_sailingdate] datetime NULL,
    [Sailingdate] datetime NULL,
    [ArrivalDate] datetime NULL,
    [ContainerNo] nvarchar(200) NULL,
    [SealNo] nvarchar(200) NULL,
    [TransactionMethod] nvarchar(200) NULL,
    [PaymentMethods] nvarchar(200) NULL,
    [SecurityDeposit] nvarchar(200) NULL,
    [CustomsReleaseDate] datetime NULL,
    [SamplingDate_Plan] nvarchar(200) NULL,
    [SamplingDate_Act] nvarchar(200) NULL,
    [inspection_Signup_date] datetime NULL,
    [inspection_no] nvarchar(200) NULL,
    [inspection_date] datetime NULL,
    [creattime] datetime NULL,
    [Audittime] datetime NULL,
    [Freetime] datetime NULL,
    [CIQ_licence] nvarchar(200) NULL,
    [CIQ_canbesearch] nvarchar(200) NULL,
    [tax_date] datetime NULL,
    [tax_paydate] datetime NULL,
    [port] nvarchar(200) NULL,
    [remark] nvarchar(max) NULL,
    [Writeoffs] nvarchar(200) NULL,
    [Paydate] datetime NULL,
    [Prepaydate] datetime NULL,
    [E_Billtime] datetime NULL,
    [HDtime] datetime NULL,
    [FinanceStatus] nvarchar(200) NULL,
    [remark_2] nvarchar(max) NULL,
    [remark_3] nvarchar(max) NULL,
    [remark_4] nvarchar(max) NULL,
    [Sampling_need] nvarchar(200) NULL,
    [DeclareNumber] nvarchar(200) NULL,
    [Inspection_Storage] nvarchar(200) NULL,
    [DeliveryDate] datetime NULL,
    [DeliveryAddress] nvarchar(max) NULL,
    [Contacter] nvarchar(200) NULL,
    [Tel] nvarchar(200) NULL,
    [Overfilled] nvarchar(200) NULL,
    [ReceiptStatus] nvarchar(200) NULL,
    [Receiptremark] nvarchar(max) NULL,
    [TRADINGAGENCY] nvarchar(200) NULL,
    [KCClear] nvarchar(200) NULL,
    [RCVMode] nvarchar(200) NULL,
    [MZBZ] nvarchar(200) NULL,
    [RecDate] datetime NULL,
    [PortDays] nvarchar(200) NULL,
    [BUZTYPE] nvarchar(200) NULL,
    [Inspection_Buyer] nvarchar(200) NULL,
    [CTN] nvarchar(200) NULL,
    [BILLTRANCNO] nvarchar(200) NULL,
    [LOCK_EXCHANGERATE] nvarchar(200) NULL,
    [EXCHANGERATE] nvarchar(200) NULL,
    [Unsealdate] datetime NULL,
    [ISREFORM] bit NULL DEFAULT (0),
    [CreateTime_2] nvarchar(200) NULL,
    [ResendTime] datetime NULL,
    [Dock] nvarchar(200) NULL,
    [Customs_broker] nvarchar(200) NULL,
    [inspection_broker] nvarchar(200) NULL,
    [Local_ContractNo] nvarchar(200) NULL,
    [received] nvarchar(200) NULL,
    [ReceiveDate] datetime NULL,
    [ACCDATE] datetime NULL,
    [Agent] nvarchar(200) NULL,
    [Bill_ExpressNo] nvarchar(200) NULL,
    [Buy_OP] nvarchar(200) NULL,
    [Buy_Type] nvarchar(200) NULL,
    [CHECKSAMPLE] nvarchar(200) NULL,
    [ContractStatus] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [DEPTID] nvarchar(200) NULL,
    [HaveCargoMark] nvarchar(200) NULL,
    [HaveContract] nvarchar(200) NULL,
    [HAVESAMPLE] nvarchar(200) NULL,
    [Inspection_Contacter] nvarchar(200) NULL,
    [Inspection_DeliveryAddress] nvarchar(max) NULL,
    [Inspection_Tel] nvarchar(200) NULL,
    [ISBONDED] bit NULL DEFAULT (0),
    [ISVOU] bit NULL DEFAULT (0),
    [OP] nvarchar(200) NULL,
    [OPBillTime] datetime NULL,
    [Other_Billno] nvarchar(200) NULL,
    [OwnApp] nvarchar(200) NULL,
    [Supplier_Billno] nvarchar(200) NULL,
    [VOUCHERNO] nvarchar(200) NULL,
    PRIMARY KEY ([id], [ContractNo])
)
GO

CREATE TABLE [dbo].[Import_payment] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [REMARK] nvarchar(max) NULL,
    [PAYTIME] datetime NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [DHF] decimal(18,4) NULL,
    [SXF] decimal(18,4) NULL,
    [ReceiveAgio] decimal(18,4) NULL,
    [TotalAmount] decimal(18,4) NULL,
    [CZDATE] datetime NULL,
    [AMOUNT] decimal(18,4) NULL,
    [buyer] nvarchar(200) NULL,
    [createtime] datetime NULL DEFAULT (getdate()),
    [currency] nvarchar(200) NULL,
    [feename] nvarchar(200) NULL,
    [id] nvarchar(200) NULL,
    [op] nvarchar(200) NULL,
    [seller] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_Receipt] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ContractNo] nvarchar(200) NULL,
    [Receiptid] nvarchar(200) NULL,
    [ReceiptNo] nvarchar(200) NULL,
    [state] nvarchar(200) NULL,
    [Send_date] datetime NULL,
    [receive_date] datetime NULL,
    [repeat_date] datetime NULL,
    [trancer] nvarchar(200) NULL,
    [trancNo] nvarchar(200) NULL,
    [remark] nvarchar(max) NULL,
    [BSNO] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [RECEIPTSTATE] nvarchar(200) NULL,
    [RECEIPTTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Import_Saledetail] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [SALESNO] nvarchar(200) NULL,
    [CARGO_GID] varchar(36) NULL,
    [BSNO] nvarchar(200) NULL,
    [WEIGHT] nvarchar(200) NULL,
    [BOXCOUNT] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [PRICE] nvarchar(200) NULL,
    [AMOUNT] nvarchar(200) NULL,
    [PREPAYMENT] nvarchar(200) NULL,
    [PREPAYMENT_ACT] nvarchar(200) NULL,
    [EXCHANGERATE] nvarchar(200) NULL,
    [AMOUNTRMB] nvarchar(200) NULL,
    [PRICERMB] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [PRICEREMARK] nvarchar(max) NULL,
    [DirectPrice] nvarchar(200) NULL,
    [DirectShop] nvarchar(200) NULL,
    [AD_BILLNO] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [DEPTGID] varchar(36) NULL,
    [SETTLEBILLNO] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[Import_Sales] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [SALESNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [SALER] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [DEPTGID] varchar(36) NULL,
    [CARGONAME] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [EXCHANGERATE] nvarchar(200) NULL,
    [AMOUNT] nvarchar(200) NULL,
    [AMOUNTRMB] nvarchar(200) NULL,
    [SALESDATE] datetime NULL,
    [DELIVERYDATE] datetime NULL,
    [DELIVERYADDRESS] nvarchar(max) NULL,
    [DELIVERYCONTACTS] nvarchar(200) NULL,
    [DELIVERYTEL] nvarchar(200) NULL,
    [BSSTATUS] nvarchar(200) NULL,
    [FEESTATUS] nvarchar(200) NULL,
    [MAINSTATE] nvarchar(200) NULL,
    [SALESTATUS] nvarchar(200) NULL,
    [REPLY] nvarchar(200) NULL,
    [ISMAKED] bit NULL DEFAULT (0),
    [PREPAYMENT] nvarchar(200) NULL,
    [FUNDRATE] nvarchar(200) NULL,
    [ISINVOICE] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[IMPORT_TableCustomize] (
    [id] nvarchar(200) NOT NULL PRIMARY KEY,
    [USERID] varchar(36) NULL,
    [FORMNAME] nvarchar(200) NULL,
    [DATAORDER] nvarchar(200) NULL,
    [dataIndex] nvarchar(200) NULL,
    [header] nvarchar(200) NULL,
    [width] nvarchar(200) NULL,
    [hidden] nvarchar(200) NULL,
    [sortable] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ImportTrade_Cargo] (
    [costprice] decimal(18,4) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[OP_Receipt_IO] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [TRANCNO] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [DEPTGID] varchar(36) NULL,
    [OP] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [REMARK] nvarchar(max) NULL,
    [IOTYPE] nvarchar(200) NULL,
    [RecvCompany] nvarchar(200) NULL,
    [RecvName] nvarchar(200) NULL,
    [isdelete] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[op_Receipt_IO_Body] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [IO_GID] varchar(36) NULL,
    [BSNO] nvarchar(200) NULL,
    [ReceiptName] nvarchar(200) NULL,
    [Receipt_GID] varchar(36) NULL,
    [NeedType] nvarchar(200) NULL,
    [SEQUENCE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[Receipt_Doc] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [R_GID] varchar(36) NULL,
    [RECEIPTTYPE] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [URL] nvarchar(max) NULL,
    [Driect_URL] nvarchar(max) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[Receipt_Doc_public] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [RECEIPTTYPE] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [LOCAL_BSNO] nvarchar(200) NULL,
    [URL] nvarchar(max) NULL,
    [Driect_URL] nvarchar(max) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDUSERRef] nvarchar(200) NULL,
    [R_GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[SalesAdvancePay_state] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [SALESNO] nvarchar(200) NULL,
    [DOAMOUNT] nvarchar(200) NULL,
    [AD_BILLNO] nvarchar(200) NULL,
    [PASSED] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [AUDITOR] nvarchar(200) NULL,
    [AUDITTIME] datetime NULL
)
GO
