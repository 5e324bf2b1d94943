-- MvcShipping area: the tables its models save and its DAL reads.

CREATE TABLE [dbo].[BookingCargoContainer] (
    [GID] varchar(36) NULL,
    [CTNCODE] nvarchar(200) NULL,
    [SIZE] nvarchar(200) NULL,
    [CTN] nvarchar(200) NULL,
    [CTNNUM] int NULL,
    [TEU] int NULL,
    [CTNALL] nvarchar(200) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [SEALNO] nvarchar(200) NULL,
    [PKGS] int NULL,
    [KGS] decimal(18,4) NULL,
    [CBM] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [TAREWEIGHT] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[BookingCargoSpace] (
    [AUDITOR] nvarchar(200) NULL,
    [BookingTYPE] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [BSSTATUS] bit NULL DEFAULT (0),
    [companyID] varchar(36) NULL,
    [forwarder] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[BookingCargoSpaceChange] (
    [BSNO] nvarchar(200) NULL,
    [changeID] nvarchar(200) NULL,
    [CTN_ID] varchar(36) NULL,
    [del_sign] nvarchar(200) NULL,
    [fieldName] nvarchar(200) NULL,
    [fieldValue] nvarchar(200) NULL,
    [isContainer] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[BookingCargoSpaceStatus] (
    [BSNO] nvarchar(200) NULL,
    [del_sign] nvarchar(200) NULL,
    [FlowID] nvarchar(200) NULL,
    [FLowType] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [subdate] datetime NULL
)
GO

CREATE TABLE [dbo].[BoxTypeInfo] (
    [boxType] nvarchar(200) NULL,
    [boxTypeID] nvarchar(200) NULL,
    [del_sign] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_custbalance] (
    [AMOUNT] decimal(18,4) NULL,
    [BSSOURCE] nvarchar(200) NULL,
    [BSSOURCEDETAIL] nvarchar(max) NULL,
    [CORPID] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [MONTHCR] nvarchar(200) NULL,
    [MONTHCRBAL] nvarchar(200) NULL,
    [MONTHCRSTL] nvarchar(200) NULL,
    [MONTHDR] nvarchar(200) NULL,
    [MONTHDRBAL] nvarchar(200) NULL,
    [MONTHDRSTL] nvarchar(200) NULL,
    [MONTHTTLCR] nvarchar(200) NULL,
    [MONTHTTLCRBAL] nvarchar(200) NULL,
    [MONTHTTLCRSTL] nvarchar(200) NULL,
    [MONTHTTLDR] nvarchar(200) NULL,
    [MONTHTTLDRBAL] nvarchar(200) NULL,
    [MONTHTTLDRSTL] nvarchar(200) NULL,
    [OPLBNAME] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [SALEDEPT] nvarchar(200) NULL,
    [UPMONTHCRBAL] nvarchar(200) NULL,
    [UPMONTHDRBAL] nvarchar(200) NULL,
    [UPMONTHTTLCRBAL] nvarchar(200) NULL,
    [UPMONTHTTLDRBAL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_dui] (
    [DUINO] nvarchar(200) NOT NULL PRIMARY KEY,
    [CUSTNAME] nvarchar(200) NULL,
    [DUIDATE] datetime NULL,
    [DM_ID] varchar(36) NULL,
    [OP] nvarchar(200) NULL,
    [DUINAME] nvarchar(200) NULL,
    [DC] nvarchar(200) NULL,
    [ISNOSTL] nvarchar(200) NULL,
    [ISNOTAX] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [BILLSTATUS] int NULL
)
GO

CREATE TABLE [dbo].[ch_dui_bill] (
    [BSNO] nvarchar(200) NULL,
    [DUINO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_dui_detail] (
    [BSNO] nvarchar(200) NULL,
    [CH_ID] varchar(36) NULL,
    [DUINO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee] (
    [GId] varchar(36) NOT NULL PRIMARY KEY,
    [BsNo] nvarchar(200) NULL,
    [FeeStatus] int NULL,
    [FeeType] decimal(18,4) NULL,
    [FeeName] nvarchar(200) NULL,
    [CustomerName] nvarchar(200) NULL,
    [Unit] nvarchar(200) NULL,
    [UnitPrice] decimal(18,4) NULL,
    [TaxUnitPrice] decimal(18,4) NULL,
    [Quantity] decimal(18,4) NULL,
    [TaxRate] decimal(18,4) NULL,
    [NoTaxAmount] decimal(18,4) NULL,
    [Amount] decimal(18,4) NULL,
    [PreAmount] decimal(18,4) NULL,
    [INPUTMODE] nvarchar(200) NULL,
    [AccTaxRate] decimal(18,4) NULL,
    [Currency] nvarchar(200) NULL,
    [ExChangerate] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [Commissionrate] decimal(18,4) NULL,
    [Settlement] decimal(18,4) NULL,
    [Invoice] decimal(18,4) NULL,
    [OrderAmount] decimal(18,4) NULL,
    [OrderInvoice] decimal(18,4) NULL,
    [EnteroPerator] nvarchar(200) NULL,
    [AuditStatus] decimal(18,4) NULL,
    [WmsOutBsNo] nvarchar(200) NULL,
    [LineNum] decimal(18,4) NULL,
    [SALESNO] nvarchar(200) NULL,
    [F_NO] nvarchar(200) NULL,
    [JKGID] varchar(36) NULL,
    [BXGID] varchar(36) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [REASON] nvarchar(max) NULL,
    [SORT] decimal(18,4) NULL,
    [TAX] decimal(18,4) NULL,
    [ORDERSETTLEMENT] decimal(18,4) NULL,
    [ORDERINVSETTLEMENT] decimal(18,4) NULL,
    [ACCDATE] datetime NULL,
    [AUDITDATE] datetime NULL,
    [AUDITOPERATOR] nvarchar(200) NULL,
    [BILLNO] nvarchar(200) NULL,
    [BILLTYPE] nvarchar(200) NULL,
    [CHEQUENUM] decimal(18,4) NULL,
    [CH_ID] varchar(36) NULL,
    [CUSTOMERTYPE] nvarchar(200) NULL,
    [Data] nvarchar(200) NULL,
    [DEBITNO] nvarchar(200) NULL,
    [DUINO] nvarchar(200) NULL,
    [ENTERDATE] datetime NULL,
    [FEEDESCRIPTION] nvarchar(max) NULL,
    [FEEFRT] nvarchar(200) NULL,
    [feeid] nvarchar(200) NULL,
    [FeeStatus_Ref] nvarchar(200) NULL,
    [InvoiceNum] decimal(18,4) NULL,
    [ISADVANCEDPAY] bit NULL DEFAULT (0),
    [IsAudit] bit NULL DEFAULT (0),
    [ISCRMORDERFEE] bit NULL DEFAULT (0),
    [ISDEBIT] bit NULL DEFAULT (0),
    [ISINVOICE] bit NULL DEFAULT (0),
    [ISOPEN] bit NULL DEFAULT (0),
    [ISVOU] bit NULL DEFAULT (0),
    [No] nvarchar(200) NULL,
    [OpName] nvarchar(200) NULL,
    [PARAMNAME] nvarchar(200) NULL,
    [PID] nvarchar(200) NULL,
    [SHORTNAME] nvarchar(200) NULL,
    [SUBMITDATE] datetime NULL,
    [TEU] int NULL,
    [TVW] nvarchar(200) NULL,
    [USERID] varchar(36) NULL,
    [VOUALLNO] nvarchar(200) NULL,
    [VOUCHERNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_do] (
    [Gid] varchar(36) NOT NULL PRIMARY KEY,
    [bsno] nvarchar(200) NULL,
    [customername] nvarchar(200) NULL,
    [feeid] nvarchar(200) NULL,
    [feename] nvarchar(200) NULL,
    [Doamount] nvarchar(200) NULL,
    [feetype] nvarchar(200) NULL,
    [createtime] datetime NULL DEFAULT (getdate()),
    [BILLNO] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [HBLNO] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [BILLSTATUS] int NULL,
    [BSTYPE] int NULL,
    [CURRENCY] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [CATEGORY] int NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [ORIGCURRENCY] nvarchar(200) NULL,
    [ORIGAMOUNT] decimal(18,4) NULL,
    [INVOICESETTLENO] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [FEETYPEREF] nvarchar(200) NULL,
    [GOODCODE] nvarchar(200) NULL,
    [ISDELETED] bit NULL DEFAULT (0),
    [ORIGSTLAMOUNT] decimal(18,4) NULL,
    [PID] nvarchar(200) NULL,
    [version] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_do_service] (
    [BSNO] nvarchar(200) NULL,
    [ENTEROPERATOR] nvarchar(200) NULL,
    [FEEID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISOPEN] bit NULL DEFAULT (0),
    [OPField] nvarchar(200) NULL,
    [TEMPLATEFEEID] nvarchar(200) NULL,
    [TEMPLATEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_invoicehexiao] (
    [BILLNO] nvarchar(200) NOT NULL PRIMARY KEY,
    [BILLSTATUS] nvarchar(200) NULL,
    [CURR] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [INVOICECUSTNAME] nvarchar(200) NULL,
    [INVNO] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [INVAMOUNT] decimal(18,4) NULL,
    [TAXRATE] decimal(18,4) NULL,
    [TAX] decimal(18,4) NULL,
    [INVDATE] datetime NULL,
    [TAXCODE] nvarchar(200) NULL,
    [ADDRTEL] nvarchar(max) NULL,
    [BANK] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [OP] nvarchar(200) NULL,
    [OPDATE] datetime NULL,
    [BALBILLNO] nvarchar(200) NULL,
    [ISAPP] bit NULL DEFAULT (0),
    [TVW] nvarchar(200) NULL,
    [VOUNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_order] (
    [ACCTAXRATE] decimal(18,4) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [BSNO] nvarchar(200) NULL,
    [COMMISSIONRATE] decimal(18,4) NULL,
    [CRTTL] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CUSTOMERTYPE] nvarchar(200) NULL,
    [DRTTL] decimal(18,4) NULL,
    [ENTERDATE] datetime NULL,
    [EnteroPerator] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [FEEDESCRIPTION] nvarchar(max) NULL,
    [FEEFRT] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [FeeStatus] bit NULL DEFAULT (0),
    [FeeType] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISADVANCEDPAY] bit NULL DEFAULT (0),
    [ISOPEN] bit NULL DEFAULT (0),
    [LINENUM] int NULL,
    [NOTAXAMOUNT] decimal(18,4) NULL,
    [NOTAXOTCR] nvarchar(200) NULL,
    [NOTAXOTDR] nvarchar(200) NULL,
    [NOTAXRMBCR] nvarchar(200) NULL,
    [NOTAXRMBDR] nvarchar(200) NULL,
    [NOTAXUSDCR] nvarchar(200) NULL,
    [NOTAXUSDDR] nvarchar(200) NULL,
    [ORDNO] nvarchar(200) NULL,
    [OTCR] decimal(18,4) NULL,
    [OTDR] decimal(18,4) NULL,
    [QUANTITY] decimal(18,4) NULL,
    [REASON] nvarchar(max) NULL,
    [REMARK] nvarchar(max) NULL,
    [RMBCR] decimal(18,4) NULL,
    [RMBDR] decimal(18,4) NULL,
    [SORT] int NULL,
    [TAXRATE] decimal(18,4) NULL,
    [TAXUNITPRICE] decimal(18,4) NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL,
    [USDCR] decimal(18,4) NULL,
    [USDDR] decimal(18,4) NULL,
    [WMSOUTBSNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_Settlement] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BILLNO] nvarchar(200) NULL,
    [BILLDATE] datetime NULL,
    [SETTLEMODE] int NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [SETTLETYPE] int NULL,
    [CURR] nvarchar(200) NULL,
    [ACCOUNTRMB] nvarchar(200) NULL,
    [RATE] decimal(18,4) NULL,
    [ACCOUNTUSD] nvarchar(200) NULL,
    [BILLTYPE] int NULL,
    [VOUCHERNO] nvarchar(200) NULL,
    [SETTLEUSER] nvarchar(200) NULL,
    [SETTLETIME] datetime NULL,
    [BILLSTATUS] int NULL,
    [FINANCIALVOUCHER] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [COMPANYID] varchar(36) NULL,
    [CUSTBANK] nvarchar(200) NULL,
    [CUSTACCOUNT] nvarchar(200) NULL,
    [ACCOUNTS_CURRENCY] nvarchar(200) NULL,
    [ACCOUNTS_RATE] decimal(18,4) NULL,
    [ACCOUNTS_MONEY] decimal(18,4) NULL,
    [PREPAY_CURRENCY] nvarchar(200) NULL,
    [PREPAY_RATE] decimal(18,4) NULL,
    [PREPAY_MONEY] decimal(18,4) NULL,
    [AHSR_CURRENCY] nvarchar(200) NULL,
    [AHSR_RATE] decimal(18,4) NULL,
    [AHSR_MONEY] decimal(18,4) NULL,
    [FINANCIAL_CURRENCY] nvarchar(200) NULL,
    [FINANCIAL_RATE] decimal(18,4) NULL,
    [FINANCIAL_MONEY] decimal(18,4) NULL,
    [ADVANCE_CURRENCY] nvarchar(200) NULL,
    [ADVANCE_RATE] decimal(18,4) NULL,
    [ADVANCE_MONEY] decimal(18,4) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [AMOUNTRMB] decimal(18,4) NULL,
    [AMOUNTUSD] decimal(18,4) NULL,
    [AUDITTIME] datetime NULL,
    [AUDITUSER] nvarchar(200) NULL,
    [BS_CUSTOMERNAME] nvarchar(200) NULL,
    [CODENAME] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DEPTNAME] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISEXPORT] bit NULL DEFAULT (0),
    [ORDNO] nvarchar(200) NULL,
    [SHOWNAME] nvarchar(200) NULL,
    [USERID] varchar(36) NULL,
    [VOUNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_air_port] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PORTID] nvarchar(200) NULL,
    [PORTENAME] nvarchar(200) NULL,
    [PORTCNAME] nvarchar(200) NULL,
    [COUNTRY] nvarchar(200) NULL,
    [CITY] nvarchar(200) NULL,
    [CODEANDCNAME] nvarchar(200) NULL,
    [CODEANDNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_country] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [COUNTRYID] nvarchar(200) NULL,
    [COUNTRY] nvarchar(200) NULL,
    [COUNTRYENAME] nvarchar(200) NULL,
    [CHAU] nvarchar(200) NULL,
    [EXPLAIN] nvarchar(max) NULL,
    [COUNTRYID_3] nvarchar(200) NULL,
    [CAPITAL] nvarchar(200) NULL,
    [tariff] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_ctn_edi] (
    [CTN] nvarchar(200) NULL,
    [EDICODE] nvarchar(200) NULL,
    [EDINAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[code_cust_edi] (
    [CUST] nvarchar(200) NULL,
    [EDICODE] nvarchar(200) NULL,
    [EDINAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[code_disport] (
    [PORTID] nvarchar(200) NULL,
    [CNAME] nvarchar(200) NULL,
    [CHAU] nvarchar(200) NULL,
    [COUNTRY] nvarchar(200) NULL,
    [COUNTRYID] nvarchar(200) NULL,
    [EDICODE] nvarchar(200) NULL,
    [EXPLAIN] nvarchar(max) NULL,
    [LANEGID] varchar(36) NULL,
    [PORT] nvarchar(200) NULL,
    [PORTTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_disport_edi] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [EDICODE] nvarchar(200) NULL,
    [EDINAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PORTID] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[code_dui_format] (
    [DM_ID] varchar(36) NOT NULL PRIMARY KEY,
    [RPTNAME] nvarchar(200) NULL,
    [RPTTYPE] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTDATE] datetime NULL,
    [REMARKS] nvarchar(max) NULL,
    [NAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_dui_format_fee] (
    [DM_ID] varchar(36) NOT NULL PRIMARY KEY,
    [FeeType] decimal(18,4) NULL,
    [FeeName] nvarchar(200) NULL,
    [FeeCode] nvarchar(200) NULL,
    [Currency] nvarchar(200) NULL,
    [DisplayName] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_dui_format_sort] (
    [DM_ID] varchar(36) NOT NULL PRIMARY KEY,
    [SortType] decimal(18,4) NULL,
    [SortNum] decimal(18,4) NULL,
    [FieldName] nvarchar(200) NULL,
    [SORTTYPEref] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_edicode] (
    [ADDR1] nvarchar(max) NULL,
    [ADDR2] nvarchar(max) NULL,
    [ADDR3] nvarchar(max) NULL,
    [ATTN] nvarchar(200) NULL,
    [CITY] nvarchar(200) NULL,
    [COUNTRY] nvarchar(200) NULL,
    [CUSTNAME] nvarchar(200) NULL,
    [NAME] nvarchar(200) NULL,
    [POSTCODE] nvarchar(200) NULL,
    [PROVINCE] nvarchar(200) NULL,
    [TEL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_fee_template] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [OPTYPE] int NULL,
    [FEETYPE] int NULL,
    [NAME] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CORPID] nvarchar(200) NULL,
    [ISPUBLIC] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [REMARK] nvarchar(max) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[code_fee_templatedetail] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [TEMPLATEID] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [SORT] int NULL,
    [CLIENT] int NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [REMARK] nvarchar(max) NULL,
    [ISCTN] bit NULL DEFAULT (0),
    [ISINVOICE] bit NULL DEFAULT (0),
    [ISADVANCEDPAY] bit NULL DEFAULT (0),
    [FEECODE] nvarchar(200) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[code_feegroup_format] (
    [DM_ID] varchar(36) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTDATE] datetime NULL,
    [REMARKS] nvarchar(max) NULL,
    [RPTNAME] nvarchar(200) NULL,
    [RPTTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_feegroup_format_total] (
    [CURRENCY] nvarchar(200) NULL,
    [DM_ID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[code_FtpSet] (
    [CARRIERID] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [EDINAME] nvarchar(200) NULL,
    [FOLDERNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [PASSWORD] nvarchar(200) NULL,
    [RECEIVECODE] nvarchar(200) NULL,
    [RECEIVEDEPT] nvarchar(200) NULL,
    [RECEIVEEMAIL] nvarchar(200) NULL,
    [RECEIVEOP] nvarchar(200) NULL,
    [RECEIVESALE] nvarchar(200) NULL,
    [RECEIVESIEMAIL] nvarchar(200) NULL,
    [SENDATTN] nvarchar(200) NULL,
    [SENDCODE] nvarchar(200) NULL,
    [SENDCOMPANYCODE] nvarchar(200) NULL,
    [SENDEMAIL] nvarchar(200) NULL,
    [SENDNAME] nvarchar(200) NULL,
    [SENDSUBCOMPANYCODE] nvarchar(200) NULL,
    [SENDTEL] nvarchar(200) NULL,
    [SERVERIP] nvarchar(200) NULL,
    [USERNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_goods_inv] (
    [DEFREMARK] nvarchar(max) NULL,
    [DESCRIP] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [GOODCODE] nvarchar(200) NULL,
    [GOODNAME] nvarchar(200) NULL,
    [GoodsTypeGID] varchar(36) NULL,
    [ISDEF] bit NULL DEFAULT (0),
    [ISSTOP] bit NULL DEFAULT (0),
    [ISTAXPRICE] bit NULL DEFAULT (0),
    [ISUSEPREF] bit NULL DEFAULT (0),
    [SPEC] nvarchar(200) NULL,
    [TAXCLASS] nvarchar(200) NULL,
    [TAXCLASSNAME] nvarchar(200) NULL,
    [TAXNO] nvarchar(200) NULL,
    [TAXRATE] decimal(18,4) NULL,
    [UNIT] nvarchar(200) NULL,
    [ZTAXTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_issutype] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BLTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_op_service] (
    [OS_ID] varchar(36) NOT NULL PRIMARY KEY,
    [OPField] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [SERVICENAME] nvarchar(200) NULL,
    [OPTYPE] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SORT] int NULL
)
GO

CREATE TABLE [dbo].[code_op_service_detail] (
    [DUINO] nvarchar(200) NULL,
    [NAME] nvarchar(200) NULL,
    [OS_ID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [SerialNo] decimal(18,4) NULL,
    [WORKLOAD] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[code_op_service_work] (
    [DUINO] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [NAME] nvarchar(200) NULL,
    [OS_ID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [SerialNo] decimal(18,4) NULL,
    [WORKLOAD] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[code_op_status] (
    [OPTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_op_status_detail] (
    [CORPID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [OPSTATUS] nvarchar(200) NULL,
    [OPTYPE] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [SerialNo] decimal(18,4) NULL,
    [STTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[CODE_OPDEF] (
    [BSTYPE] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [DEFVALUE] nvarchar(200) NULL,
    [FIELDNAME] nvarchar(200) NULL,
    [FIELDTYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [REMARKS] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[CODE_OPMUSTFIELD] (
    [BSTYPE] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [FIELDNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISCOLOR] bit NULL DEFAULT (0),
    [ISMUST] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[code_pkgs_edi] (
    [EDICODE] nvarchar(200) NULL,
    [EDINAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [PKGS] int NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[code_railway_frport] (
    [ADDR] nvarchar(max) NULL,
    [BORDERPORTID] nvarchar(200) NULL,
    [CITYCNAME] nvarchar(200) NULL,
    [CITYENAME] nvarchar(200) NULL,
    [COUNTRY] nvarchar(200) NULL,
    [COUNTRYCODE] nvarchar(200) NULL,
    [COUNTRYECODE] nvarchar(200) NULL,
    [COUNTRYENAME] nvarchar(200) NULL,
    [COUNTRYRCODE] nvarchar(200) NULL,
    [COUNTRYRNAME] nvarchar(200) NULL,
    [DTALSHANKOU] decimal(18,4) NULL,
    [DTDANDONG] decimal(18,4) NULL,
    [DTERLIAN] decimal(18,4) NULL,
    [DTHORGOS] decimal(18,4) NULL,
    [DTMANZHOULI] decimal(18,4) NULL,
    [DTPINGXIANG] decimal(18,4) NULL,
    [DTSUIFENHE] decimal(18,4) NULL,
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [IS20] bit NULL DEFAULT (0),
    [IS40] bit NULL DEFAULT (0),
    [IS48] bit NULL DEFAULT (0),
    [IS50] bit NULL DEFAULT (0),
    [ISBORDERPORT] bit NULL DEFAULT (0),
    [ISBULK] bit NULL DEFAULT (0),
    [ISCN] bit NULL DEFAULT (0),
    [ISDSCAR] bit NULL DEFAULT (0),
    [ISFLAT] bit NULL DEFAULT (0),
    [ISOFTEN] bit NULL DEFAULT (0),
    [ISTANK] bit NULL DEFAULT (0),
    [PORTCNAME] nvarchar(200) NULL,
    [PORTDETAIL] nvarchar(max) NULL,
    [PORTENAME] nvarchar(200) NULL,
    [PORTID] nvarchar(200) NULL,
    [PORTRNAME] nvarchar(200) NULL,
    [PORTTYPE] nvarchar(200) NULL,
    [RAILBUREAU] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [WORKPOWER] nvarchar(200) NULL,
    [Code] nvarchar(200) NULL,
    [CODEANDNAME] nvarchar(200) NULL,
    [PORTTYPEREF] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_railwayport] (
    [BORDERPORTID] nvarchar(200) NULL,
    [CITYCNAME] nvarchar(200) NULL,
    [CITYENAME] nvarchar(200) NULL,
    [CODEANDNAME] nvarchar(200) NULL,
    [DTALSHANKOU] decimal(18,4) NULL,
    [DTDANDONG] decimal(18,4) NULL,
    [DTERLIAN] decimal(18,4) NULL,
    [DTHORGOS] decimal(18,4) NULL,
    [DTMANZHOULI] decimal(18,4) NULL,
    [DTPINGXIANG] decimal(18,4) NULL,
    [DTSUIFENHE] decimal(18,4) NULL,
    [GID] varchar(36) NULL,
    [IS20] bit NULL DEFAULT (0),
    [IS40] bit NULL DEFAULT (0),
    [IS48] bit NULL DEFAULT (0),
    [IS50] bit NULL DEFAULT (0),
    [ISBORDERPORT] bit NULL DEFAULT (0),
    [ISBULK] bit NULL DEFAULT (0),
    [ISCN] bit NULL DEFAULT (0),
    [ISDSCAR] bit NULL DEFAULT (0),
    [ISFLAT] bit NULL DEFAULT (0),
    [ISOFTEN] bit NULL DEFAULT (0),
    [ISTANK] bit NULL DEFAULT (0),
    [PORTCNAME] nvarchar(200) NULL,
    [PORTDETAIL] nvarchar(max) NULL,
    [PORTENAME] nvarchar(200) NULL,
    [PORTID] nvarchar(200) NULL,
    [PORTTYPE] nvarchar(200) NULL,
    [PORTTYPEREF] nvarchar(200) NULL,
    [PROVINCE] nvarchar(200) NULL,
    [RAILBUREAU] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [WORKPOWER] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_railwaytracking] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [TRACKINGCODE] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[code_rpt_feegroup_format] (
    [DM_ID] varchar(36) NULL,
    [RPTNAME] nvarchar(200) NULL,
    [RPTTYPE] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTDATE] datetime NULL,
    [REMARKS] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[code_servcie_fee_template] (
    [OpType] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_service_edi] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [EDICODE] nvarchar(200) NULL,
    [EDINAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [SERVICE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_service_fee_templatedetail] (
    [CREATEUSER] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CustomerType] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [FEENAME] nvarchar(200) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [OPField] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SORT] int NULL,
    [TAXRATE] decimal(18,4) NULL,
    [TEMPLATEID] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[code_vessel_edi] (
    [EDICODE] nvarchar(200) NULL,
    [EDINAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [VESSEL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_yarddata_set] (
    [COMPANYID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [LOGINNAME] nvarchar(200) NULL,
    [PASSWORD] nvarchar(200) NULL,
    [YARD] nvarchar(200) NULL,
    [YARDCODE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[company_orderfee] (
    [GID] varchar(36) NOT NULL,
    [COMPANYID] varchar(36) NOT NULL,
    [FEENAME] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [SORT] int NULL,
    [AGENTFEE] int NULL,
    PRIMARY KEY ([GID], [COMPANYID])
)
GO

CREATE TABLE [dbo].[crm_key_code] (
    [ID] nvarchar(200) NOT NULL PRIMARY KEY,
    [KEYTYPE] nvarchar(200) NULL,
    [KEYVALUE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[CRM_QUOTATION_CARRIER] (
    [CARRIER] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [COMPANYNAME] nvarchar(200) NULL,
    [FREEDAYS] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LINKGID] varchar(36) NULL,
    [LINKGID2] nvarchar(200) NULL,
    [OPLBNAME] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SHOWNAME] nvarchar(200) NULL,
    [VALIDDATE] datetime NULL,
    [VALIDDATE_END] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[CRM_QUOTATION_LINK] (
    [CARRIERCQGID] varchar(36) NULL,
    [CUSTCQGID] varchar(36) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[crm_seaeorderctn] (
    [CTN_ID] varchar(36) NOT NULL,
    [ORDNO] nvarchar(200) NOT NULL,
    [CTNNUM] int NULL,
    [CTNALL] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [PKGS] int NULL,
    PRIMARY KEY ([CTN_ID], [ORDNO])
)
GO

CREATE TABLE [dbo].[ct_bank_checking] (
    [CORPID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LINKGID] varchar(36) NULL,
    [LINKTYPE] nvarchar(200) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [STARTGID] varchar(36) NULL,
    [VOUDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[ct_bank_deploy] (
    [ACCGID] varchar(36) NULL,
    [Data] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[ct_bank_journal] (
    [ACCDATE] datetime NULL,
    [ACCGID] varchar(36) NULL,
    [AMTCR] decimal(18,4) NULL,
    [AMTDR] decimal(18,4) NULL,
    [AMTLASTBLC] decimal(18,4) NULL,
    [BILLNO] nvarchar(200) NULL,
    [BLC] decimal(18,4) NULL,
    [CHECKINGGID] varchar(36) NULL,
    [CODENAME] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CORPID] nvarchar(200) NULL,
    [CR] decimal(18,4) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [DC] nvarchar(200) NULL,
    [DEPTNAME] nvarchar(200) NULL,
    [DR] decimal(18,4) NULL,
    [ENTERED] nvarchar(200) NULL,
    [EXPLAN] nvarchar(200) NULL,
    [FCYEXRATE] decimal(18,4) NULL,
    [FCYLASTBLC] decimal(18,4) NULL,
    [FCYNO] nvarchar(200) NULL,
    [FENTRYID] int NULL,
    [FSETTLCODE] nvarchar(200) NULL,
    [FSETTLENO] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISINITIAL] bit NULL DEFAULT (0),
    [ITEMNO] int NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [PREPARED] nvarchar(200) NULL,
    [QTYCR] decimal(18,4) NULL,
    [QTYDR] decimal(18,4) NULL,
    [QTYLASTBLC] decimal(18,4) NULL,
    [SETTLETYPE] int NULL,
    [SHOWNAME] nvarchar(200) NULL,
    [STARTGID] varchar(36) NULL,
    [sVOUDATE] datetime NULL,
    [USERID] varchar(36) NULL,
    [VGID] varchar(36) NULL,
    [VKNO] nvarchar(200) NULL,
    [VOUDATE] datetime NULL,
    [VOUNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ct_bank_reconciliation] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [ITEM1] nvarchar(200) NULL,
    [AMOUNT1] decimal(18,4) NULL,
    [LINENUM1] int NULL,
    [ROWNUM1] int NULL,
    [ITEM2] nvarchar(200) NULL,
    [AMOUNT2] decimal(18,4) NULL,
    [LINENUM2] int NULL,
    [ROWNUM2] int NULL,
    [STARTGID] varchar(36) NULL,
    [CORPID] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[ct_bank_statement] (
    [ACCGID] varchar(36) NULL,
    [BILLNO] nvarchar(200) NULL,
    [BLC] decimal(18,4) NULL,
    [CHECKINGGID] varchar(36) NULL,
    [CODENAME] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CORPID] nvarchar(200) NULL,
    [CR] decimal(18,4) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DC] nvarchar(200) NULL,
    [DEPTNAME] nvarchar(200) NULL,
    [DR] decimal(18,4) NULL,
    [ENTERED] nvarchar(200) NULL,
    [EXPLAN] nvarchar(200) NULL,
    [FCYEXRATE] decimal(18,4) NULL,
    [FCYNO] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISIMPORT] bit NULL DEFAULT (0),
    [ISINITIAL] bit NULL DEFAULT (0),
    [ITEMNO] int NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [SETTLETYPE] int NULL,
    [SHOWNAME] nvarchar(200) NULL,
    [STARTGID] varchar(36) NULL,
    [USERID] varchar(36) NULL,
    [VOUDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[ct_carry_over] (
    [ACCDATE] datetime NULL,
    [ACCDAY] datetime NULL,
    [CORPID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISCARRY] bit NULL DEFAULT (0),
    [ISRETURN] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [STARTGID] varchar(36) NULL,
    [VOUDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[ct_design_startusing] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [STARTMONTH] nvarchar(200) NULL,
    [STARTGID] varchar(36) NULL,
    [ISENABLE] bit NULL DEFAULT (0),
    [CORPID] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[ct_explan] (
    [GID] varchar(36) NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[ct_explan_detail] (
    [LINKGID] varchar(36) NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[ct_genleg_accitems] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [YEAR] nvarchar(200) NULL,
    [MONTH] nvarchar(200) NULL,
    [DAY] nvarchar(200) NULL,
    [LINKGID] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [AMTYEARDR] decimal(18,4) NULL,
    [AMTYEARCR] decimal(18,4) NULL,
    [AMTYEARBLC] decimal(18,4) NULL,
    [AMTDR] decimal(18,4) NULL,
    [AMTCR] decimal(18,4) NULL,
    [AMTBLC] decimal(18,4) NULL,
    [AMTLASTDR] decimal(18,4) NULL,
    [AMTLASTCR] decimal(18,4) NULL,
    [AMTLASTBLC] decimal(18,4) NULL,
    [FCYYEARDR] decimal(18,4) NULL,
    [FCYYEARCR] decimal(18,4) NULL,
    [FCYYEARBLC] decimal(18,4) NULL,
    [FCYDR] decimal(18,4) NULL,
    [FCYCR] decimal(18,4) NULL,
    [FCYBLC] decimal(18,4) NULL,
    [FCYLASTDR] decimal(18,4) NULL,
    [FCYLASTCR] decimal(18,4) NULL,
    [FCYLASTBLC] decimal(18,4) NULL,
    [QTYYEARDR] decimal(18,4) NULL,
    [QTYYEARCR] decimal(18,4) NULL,
    [QTYYEARBLC] decimal(18,4) NULL,
    [QTYDR] decimal(18,4) NULL,
    [QTYCR] decimal(18,4) NULL,
    [QTYBLC] decimal(18,4) NULL,
    [QTYLASTDR] decimal(18,4) NULL,
    [QTYLASTCR] decimal(18,4) NULL,
    [QTYLASTBLC] decimal(18,4) NULL,
    [IsInitialEntry] bit NULL DEFAULT (0),
    [CORPID] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [ACCDATE] datetime NULL,
    [STARTGID] varchar(36) NULL,
    [ACCGID] varchar(36) NULL,
    [FCYNO] nvarchar(200) NULL,
    [linenum] int NULL,
    [VOUDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[ct_initial_balance] (
    [ACCGID] varchar(36) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [QTYYEARBLC_B] decimal(18,4) NULL,
    [QTYYEARBLC_BH] decimal(18,4) NULL,
    [QTYYEARBLC_D] decimal(18,4) NULL,
    [QTYYEARBLC_DH] decimal(18,4) NULL,
    [QTYYEARCR_B] decimal(18,4) NULL,
    [QTYYEARCR_D] decimal(18,4) NULL,
    [QTYYEARDR_B] decimal(18,4) NULL,
    [QTYYEARDR_D] decimal(18,4) NULL,
    [STARTGID] varchar(36) NULL,
    [VOUDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[currency_exchange_inv] (
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CURRENCYID] nvarchar(200) NULL,
    [ENDTIME] datetime NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [STARTTIME] datetime NULL,
    [TYPE] int NULL
)
GO

CREATE TABLE [dbo].[cw_accitems_currency] (
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LINKGID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[cw_accitems_gl] (
    [GID] varchar(36) NOT NULL,
    [ACCID] nvarchar(200) NULL,
    [ACCNAME] nvarchar(200) NULL,
    [DETAILED] bit NOT NULL DEFAULT (0),
    [DC] nvarchar(200) NULL,
    [ISFCY] bit NULL DEFAULT (0),
    [ISDEPTACC] bit NULL DEFAULT (0),
    [ISEMPLACC] bit NULL DEFAULT (0),
    [ISCORPACC] bit NULL DEFAULT (0),
    [ISITEMACC] bit NULL DEFAULT (0),
    [REMARKS] nvarchar(max) NULL,
    [YEAR] nvarchar(200) NOT NULL,
    [MONTH] nvarchar(200) NOT NULL,
    [PACCGID] varchar(36) NULL,
    [ACCATTRIBUTE] nvarchar(200) NULL,
    [ISENABLE] bit NOT NULL DEFAULT (0),
    [ACCTYPE] nvarchar(200) NULL,
    [ACCDATE] datetime NULL,
    [AP] nvarchar(200) NULL,
    [APFC] nvarchar(200) NULL,
    [APMBSPENDING] nvarchar(200) NULL,
    [AR] nvarchar(200) NULL,
    [ARFC] nvarchar(200) NULL,
    [ARMBSPENDING] nvarchar(200) NULL,
    [ARTMSFC] nvarchar(200) NULL,
    [BILLNO] nvarchar(200) NULL,
    [BLC] decimal(18,4) NULL,
    [BSSOURCE] nvarchar(200) NULL,
    [CR] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CustNAME] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DC2] nvarchar(200) NULL,
    [DEPTGID] varchar(36) NULL,
    [DeptName] nvarchar(200) NULL,
    [DR] decimal(18,4) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [EXPLAN] nvarchar(200) NULL,
    [FCYCR] decimal(18,4) NULL,
    [FCYDR] decimal(18,4) NULL,
    [FCYLASTBLC] decimal(18,4) NULL,
    [FCYNO] nvarchar(200) NULL,
    [FCYYEARBLC] decimal(18,4) NULL,
    [iCR] nvarchar(200) NULL,
    [iDR] nvarchar(200) NULL,
    [INVOICENO] nvarchar(200) NULL,
    [ISARMBSPENDING] bit NULL DEFAULT (0),
    [ISCLIENTNAME] bit NULL DEFAULT (0),
    [ISCTGCIC] bit NULL DEFAULT (0),
    [ISCUSTNO] bit NULL DEFAULT (0),
    [ISDELETE] bit NULL DEFAULT (0),
    [ISMBINCOME] bit NULL DEFAULT (0),
    [ISMBLNO] bit NULL DEFAULT (0),
    [ISRPBILLNO] bit NULL DEFAULT (0),
    [ISRPBILLNO_ACAD] bit NULL DEFAULT (0),
    [ISRPBSSOURCE] bit NULL DEFAULT (0),
    [ISRPCLIENTNAME] bit NULL DEFAULT (0),
    [ISRPCUSTNO] bit NULL DEFAULT (0),
    [ISRPMBLNO] bit NULL DEFAULT (0),
    [ISRPVESSEL] bit NULL DEFAULT (0),
    [ISRPVOYNO] bit NULL DEFAULT (0),
    [ITEMNAME] nvarchar(200) NULL,
    [LINKCODE] nvarchar(200) NULL,
    [LINKNAME] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [NAME] nvarchar(200) NULL,
    [OPLBNAME] nvarchar(200) NULL,
    [PACCID] nvarchar(200) NULL,
    [PACCNAME] nvarchar(200) NULL,
    [QTYCR] decimal(18,4) NULL,
    [QTYDR] decimal(18,4) NULL,
    [QTYLASTBLC] decimal(18,4) NULL,
    [QTYYEARBLC] decimal(18,4) NULL,
    [SALE] nvarchar(200) NULL,
    [SETTLETYPE] int NULL,
    [STARTGID] varchar(36) NULL,
    [TVW] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOUDATE] datetime NULL,
    [VOUTIME] datetime NULL,
    [VOYNO] nvarchar(200) NULL,
    PRIMARY KEY ([GID], [DETAILED], [YEAR], [MONTH], [ISENABLE])
)
GO

CREATE TABLE [dbo].[cw_carry_accitems] (
    [GID] varchar(36) NULL,
    [ExchangeGains] nvarchar(200) NULL,
    [ExchangeLoss] nvarchar(200) NULL,
    [CurrentYearProfits] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [UndistributedProfit] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[cw_carry_over] (
    [ACCDATE] datetime NULL,
    [CORPID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[cw_cfs_model] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [MODELNAME] nvarchar(200) NULL,
    [ISDEFAULT] bit NULL DEFAULT (0),
    [STARTGID] varchar(36) NULL,
    [CORPID] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [ACCDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[cw_cfs_model_item] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [MODELGID] varchar(36) NULL,
    [ITEMNAME] nvarchar(200) NULL,
    [LINENUM] int NULL,
    [DETAILED] bit NULL DEFAULT (0),
    [ISALTER] bit NULL DEFAULT (0),
    [PACCGID] varchar(36) NULL,
    [ITEMTYPE] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[cw_cfs_template] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [MODELGID] varchar(36) NULL,
    [ITEMGID] varchar(36) NULL,
    [ACCDATE] datetime NULL,
    [QTYLASTBLC] decimal(18,4) NULL,
    [QTYBLC] decimal(18,4) NULL,
    [QTYLASTBLC_S] decimal(18,4) NULL,
    [QTYBLC_S] decimal(18,4) NULL,
    [QTYLASTBLC_H] decimal(18,4) NULL,
    [QTYBLC_H] decimal(18,4) NULL,
    [STARTGID] varchar(36) NULL,
    [CORPID] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[cw_cfs_template_detail] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKGID] varchar(36) NULL,
    [ACCGID] varchar(36) NULL,
    [OPERATORS] nvarchar(200) NULL,
    [ACCESS] nvarchar(200) NULL,
    [QTYLASTBLC] decimal(18,4) NULL,
    [QTYBLC] decimal(18,4) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[cw_currency_rate] (
    [ACCDATE] datetime NULL,
    [BEGRATE] decimal(18,4) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [DEFAULTRATE] decimal(18,4) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DeptName] nvarchar(200) NULL,
    [ENDRATE] decimal(18,4) NULL,
    [FCYEXRATE] decimal(18,4) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [LINKGID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[cw_design] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [FSOFTCODE] int NULL,
    [TVW] nvarchar(200) NULL,
    [CPVW] nvarchar(200) NULL,
    [CRTW] nvarchar(200) NULL,
    [BPVW] nvarchar(200) NULL,
    [BRTW] nvarchar(200) NULL,
    [ISTCOIIED] bit NULL DEFAULT (0),
    [ISUAPGE] bit NULL DEFAULT (0),
    [AMCODE] int NULL,
    [CANAME] nvarchar(200) NULL,
    [SANAME] nvarchar(200) NULL,
    [DANAME] nvarchar(200) NULL,
    [PANAEM] nvarchar(200) NULL,
    [AFFIXNO] int NULL,
    [ISATTNOTCVVGV] bit NULL DEFAULT (0),
    [ISATBGV] bit NULL DEFAULT (0),
    [ISMGSC] bit NULL DEFAULT (0),
    [ISVBM] bit NULL DEFAULT (0),
    [ISCLIENTNAME] bit NULL DEFAULT (0),
    [ISCOTCODE] bit NULL DEFAULT (0),
    [ISCUSTNO] bit NULL DEFAULT (0),
    [ISMBLNO] bit NULL DEFAULT (0),
    [ISVESSEL] bit NULL DEFAULT (0),
    [ISVOYNO] bit NULL DEFAULT (0),
    [ISETD] bit NULL DEFAULT (0),
    [ISRPCLIENTNAME] bit NULL DEFAULT (0),
    [ISRPCOTCODE] bit NULL DEFAULT (0),
    [ISRPMBLNO] bit NULL DEFAULT (0),
    [ISRPCUSTNO] bit NULL DEFAULT (0),
    [ISRPVESSEL] bit NULL DEFAULT (0),
    [ISRPVOYNO] bit NULL DEFAULT (0),
    [ISRPETD] bit NULL DEFAULT (0),
    [AR] nvarchar(200) NULL,
    [ARFC] nvarchar(200) NULL,
    [AP] nvarchar(200) NULL,
    [APFC] nvarchar(200) NULL,
    [MBINCOME] nvarchar(200) NULL,
    [MBSPENDING] nvarchar(200) NULL,
    [TMFCI] nvarchar(200) NULL,
    [TMSFC] nvarchar(200) NULL,
    [AABWI] nvarchar(200) NULL,
    [AMBS] nvarchar(200) NULL,
    [AMFCI] nvarchar(200) NULL,
    [AMSFC] nvarchar(200) NULL,
    [OTHERR] nvarchar(200) NULL,
    [OTHERP] nvarchar(200) NULL,
    [EGOL] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [APMBSPENDING] nvarchar(200) NULL,
    [ISAPMBSPENDING] bit NULL DEFAULT (0),
    [APTMSFC] nvarchar(200) NULL,
    [ISAPTMSFC] bit NULL DEFAULT (0),
    [ISSETTLEMENTS] bit NULL DEFAULT (0),
    [DR] nvarchar(200) NULL,
    [DRFC] nvarchar(200) NULL,
    [CR] nvarchar(200) NULL,
    [CRFC] nvarchar(200) NULL,
    [ISBILLNO] bit NULL DEFAULT (0),
    [ISRPBILLNO] bit NULL DEFAULT (0),
    [ISFILLSERIALNO] bit NULL DEFAULT (0),
    [ISSETTLEMENTSOPEN] bit NULL DEFAULT (0),
    [ISCUSTOMERNAME] bit NULL DEFAULT (0),
    [ISRPCUSTOMERNAME] bit NULL DEFAULT (0),
    [ISEXPLANMODEL] bit NULL DEFAULT (0),
    [ISRPEXPLANMODEL] bit NULL DEFAULT (0),
    [EXPLANAR] nvarchar(200) NULL,
    [EXPLANAP] nvarchar(200) NULL,
    [EXPLANMBINCOME] nvarchar(200) NULL,
    [EXPLANMBSPENDING] nvarchar(200) NULL,
    [RPEXPLANAR] nvarchar(200) NULL,
    [RPEXPLANAP] nvarchar(200) NULL,
    [AMAR] nvarchar(200) NULL,
    [AMARFC] nvarchar(200) NULL,
    [AMAP] nvarchar(200) NULL,
    [AMAPFC] nvarchar(200) NULL,
    [accdate] datetime NULL,
    [BILLNO] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [BXGID] varchar(36) NULL,
    [Feeid] nvarchar(200) NULL,
    [feestatus] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[cw_design_gl] (
    [AP] nvarchar(200) NULL,
    [APFC] nvarchar(200) NULL,
    [APMBSPENDING] nvarchar(200) NULL,
    [APTMSFC] nvarchar(200) NULL,
    [AR] nvarchar(200) NULL,
    [ARFC] nvarchar(200) NULL,
    [ARMBSPENDING] nvarchar(200) NULL,
    [ARTMSFC] nvarchar(200) NULL,
    [CASH] nvarchar(200) NULL,
    [EGOL] nvarchar(200) NULL,
    [INPUTTAX] nvarchar(200) NULL,
    [MBINCOME] nvarchar(200) NULL,
    [MBSPENDING] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [OUTPUTTAX] nvarchar(200) NULL,
    [TMFCI] nvarchar(200) NULL,
    [TMSFC] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[cw_design_gl_item] (
    [ITEMGID] varchar(36) NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[cw_design_startusing] (
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISENABLE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [STARTMONTH] nvarchar(200) NULL,
    [STARTNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[cw_genleg_accitems] (
    [ACCDATE] datetime NULL,
    [ACCNAME] nvarchar(200) NULL,
    [AMTBLC] decimal(18,4) NULL,
    [AMTCR] decimal(18,4) NULL,
    [AMTDR] decimal(18,4) NULL,
    [AMTLASTBLC] decimal(18,4) NULL,
    [AMTLASTCR] decimal(18,4) NULL,
    [AMTLASTDR] decimal(18,4) NULL,
    [AMTYEARBLC] decimal(18,4) NULL,
    [AMTYEARCR] decimal(18,4) NULL,
    [AMTYEARDR] decimal(18,4) NULL,
    [BLC] decimal(18,4) NULL,
    [CODENAME] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CORPACC] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CR] decimal(18,4) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [DC] nvarchar(200) NULL,
    [DEFAULTRATE] decimal(18,4) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DEPTACC] nvarchar(200) NULL,
    [DEPTNAME] nvarchar(200) NULL,
    [DR] decimal(18,4) NULL,
    [EMPLACC] nvarchar(200) NULL,
    [FCYBLC] decimal(18,4) NULL,
    [FCYCR] decimal(18,4) NULL,
    [FCYDR] decimal(18,4) NULL,
    [FCYLASTBLC] decimal(18,4) NULL,
    [FCYLASTCR] decimal(18,4) NULL,
    [FCYLASTDR] decimal(18,4) NULL,
    [FCYYEARBLC] decimal(18,4) NULL,
    [FCYYEARCR] decimal(18,4) NULL,
    [FCYYEARDR] decimal(18,4) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISENABLE] bit NULL DEFAULT (0),
    [IsInitialEntry] bit NULL DEFAULT (0),
    [ITEMACC] nvarchar(200) NULL,
    [LINKCODE] nvarchar(200) NULL,
    [LINKGID] varchar(36) NULL,
    [LINKNAME] nvarchar(200) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [PACCGID] varchar(36) NULL,
    [PFACR] decimal(18,4) NULL,
    [PFADR] decimal(18,4) NULL,
    [QTYBLC] decimal(18,4) NULL,
    [QTYCR] decimal(18,4) NULL,
    [QTYDR] decimal(18,4) NULL,
    [QTYLASTBLC] decimal(18,4) NULL,
    [QTYLASTCR] decimal(18,4) NULL,
    [QTYLASTDR] decimal(18,4) NULL,
    [QTYYEARBLC] decimal(18,4) NULL,
    [QTYYEARCR] decimal(18,4) NULL,
    [QTYYEARDR] decimal(18,4) NULL,
    [SHOWNAME] nvarchar(200) NULL,
    [STARTGID] varchar(36) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[cw_glDetail_rpt_temp] (
    [BLC] decimal(18,4) NULL,
    [CORPID] nvarchar(200) NULL,
    [CR] decimal(18,4) NULL,
    [CREATEUSER] varchar(36) NULL,
    [DC] nvarchar(200) NULL,
    [DR] decimal(18,4) NULL,
    [EXPLAN] nvarchar(200) NULL,
    [EXPLAN2] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ITEMNO] int NULL,
    [ORDNO] nvarchar(200) NULL,
    [VKNO] nvarchar(200) NULL,
    [VOUDATE] datetime NULL,
    [VOUNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[cw_item] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [ITEMCODE] nvarchar(200) NULL,
    [ITEMNAME] nvarchar(200) NULL,
    [FINANCESOFTCODE] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ORDNO] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[cw_pl_template] (
    [ACCDATE] datetime NULL,
    [ACCTYPE] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LINENUM] int NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [QTYBLC] decimal(18,4) NULL,
    [QTYLASTBLC] decimal(18,4) NULL,
    [STARTGID] varchar(36) NULL,
    [TEMPLATE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[cw_pl_template_detail] (
    [ACCGID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [LINKGID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [OPERATORS] nvarchar(200) NULL,
    [QTYBLC] decimal(18,4) NULL,
    [QTYLASTBLC] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[cw_sofp_template] (
    [GID] varchar(36) NULL,
    [TEMPLATE] nvarchar(200) NULL,
    [ACCDATE] datetime NULL,
    [LINENUM] int NULL,
    [LINENUM1] nvarchar(200) NULL,
    [ACCTYPE] nvarchar(200) NULL,
    [QTYLASTBLC] nvarchar(200) NULL,
    [QTYYEARBLC] nvarchar(200) NULL,
    [LINENUM2] nvarchar(200) NULL,
    [ACCTYPE2] nvarchar(200) NULL,
    [QTYLASTBLC2] nvarchar(200) NULL,
    [QTYYEARBLC2] nvarchar(200) NULL,
    [STARTGID] varchar(36) NULL,
    [CORPID] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[cw_sofp_template_detail] (
    [GID] varchar(36) NULL,
    [LINKGID] varchar(36) NULL,
    [LINKNUM] nvarchar(200) NULL,
    [ACCGID] varchar(36) NULL,
    [OPERATORS] nvarchar(200) NULL,
    [ACCESS] nvarchar(200) NULL,
    [QTYLASTBLC] decimal(18,4) NULL,
    [QTYYEARBLC] decimal(18,4) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[cw_vouchers_gl] (
    [ORDNO] nvarchar(200) NOT NULL PRIMARY KEY,
    [VOUNO] nvarchar(200) NULL,
    [VKNO] nvarchar(200) NULL,
    [VOUDATE] datetime NULL,
    [ACCYEAR] nvarchar(200) NULL,
    [ACCMONTH] nvarchar(200) NULL,
    [ATTACHS] int NULL,
    [AMTDR] decimal(18,4) NULL,
    [AMTCR] decimal(18,4) NULL,
    [FCY] nvarchar(200) NULL,
    [QTY] nvarchar(200) NULL,
    [VOUPROP] nvarchar(200) NULL,
    [PREPARED] nvarchar(200) NULL,
    [CHECKED] nvarchar(200) NULL,
    [ENTERED] nvarchar(200) NULL,
    [ERRMSG] nvarchar(max) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [DELETEUSER] varchar(36) NULL,
    [VOUALLNO] nvarchar(200) NULL,
    [ACCDATE] datetime NULL,
    [CarryOverType] nvarchar(200) NULL,
    [CHECKEDTIME] datetime NULL,
    [GID] varchar(36) NULL,
    [ISCHECKED] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[cw_vouitems_gl] (
    [GID] varchar(36) NULL,
    [FCYNO] nvarchar(200) NULL,
    [FCYNAME] nvarchar(200) NULL,
    [FCYEXRATE] decimal(18,4) NULL,
    [FCYEXRATE2] decimal(18,4) NULL,
    [ACCALL] nvarchar(200) NULL,
    [ACCID] nvarchar(200) NULL,
    [ACCNAME] nvarchar(200) NULL,
    [AMTCR] decimal(18,4) NULL,
    [AMTDR] decimal(18,4) NULL,
    [BLNO] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DC] nvarchar(200) NULL,
    [DEPTGID] varchar(36) NULL,
    [DEPTID] nvarchar(200) NULL,
    [EMPLID] nvarchar(200) NULL,
    [EXPLAN] nvarchar(200) NULL,
    [FCYAMT] decimal(18,4) NULL,
    [FCYCR] decimal(18,4) NULL,
    [FCYDR] decimal(18,4) NULL,
    [FIELD1] nvarchar(200) NULL,
    [FIELD10] nvarchar(200) NULL,
    [FIELD2] nvarchar(200) NULL,
    [FIELD3] nvarchar(200) NULL,
    [FIELD4] nvarchar(200) NULL,
    [FIELD5] nvarchar(200) NULL,
    [FIELD6] nvarchar(200) NULL,
    [FIELD7] nvarchar(200) NULL,
    [FIELD8] nvarchar(200) NULL,
    [FIELD9] nvarchar(200) NULL,
    [FSETTLCODE] nvarchar(200) NULL,
    [FSETTLENO] nvarchar(200) NULL,
    [GRADE] int NULL,
    [ISCORPACC] bit NULL DEFAULT (0),
    [ISDEPTACC] bit NULL DEFAULT (0),
    [ISEMPLACC] bit NULL DEFAULT (0),
    [ISFCY] bit NULL DEFAULT (0),
    [ISITEMACC] bit NULL DEFAULT (0),
    [ISSYS] bit NULL DEFAULT (0),
    [ITEMGID] varchar(36) NULL,
    [ITEMID] nvarchar(200) NULL,
    [ITEMNO] int NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [ORDNO] nvarchar(200) NULL,
    [PACCID] nvarchar(200) NULL,
    [PITEMID] int NULL,
    [PROPERTY] int NULL,
    [QTYCR] decimal(18,4) NULL,
    [QTYDR] decimal(18,4) NULL,
    [QTYUNIT] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[cw_vouitems_gl_rpt_temp] (
    [ACCGID] varchar(36) NULL,
    [ACCID] nvarchar(200) NULL,
    [ACCNAME] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CR] decimal(18,4) NULL,
    [CREATEUSER] varchar(36) NULL,
    [DR] decimal(18,4) NULL,
    [GID] varchar(36) NULL,
    [PACCGID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[info_client] (
    [GId] varchar(36) NULL,
    [CustCode] nvarchar(200) NOT NULL PRIMARY KEY,
    [CustName] nvarchar(200) NULL,
    [REGISTRATIONNO] nvarchar(200) NULL,
    [ADDR] nvarchar(max) NULL,
    [ADDR1] nvarchar(max) NULL,
    [ADDR2] nvarchar(max) NULL,
    [ADDR3] nvarchar(max) NULL,
    [ATTN] nvarchar(200) NULL,
    [Balance_1] nvarchar(200) NULL,
    [Balance_2] nvarchar(200) NULL,
    [Balance_3] nvarchar(200) NULL,
    [Balance_4] nvarchar(200) NULL,
    [Balance_5] nvarchar(200) NULL,
    [BillRises1] nvarchar(200) NULL,
    [BillRises2] nvarchar(200) NULL,
    [BLCONTENT] nvarchar(max) NULL,
    [CHIEF] nvarchar(200) NULL,
    [CITY] nvarchar(200) NULL,
    [CodeAndName] nvarchar(200) NULL,
    [CODENAME] nvarchar(200) NULL,
    [CompanyID] varchar(36) NULL,
    [CompanyName] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [COUNTRY] nvarchar(200) NULL,
    [CustomAttributes1] nvarchar(200) NULL,
    [CustomAttributes2] nvarchar(200) NULL,
    [CustomerGID] varchar(36) NULL,
    [CustomerName] nvarchar(200) NULL,
    [DeptGID] varchar(36) NULL,
    [DeptName] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [DOC] nvarchar(200) NULL,
    [EDICODE] nvarchar(200) NULL,
    [EDICODE2] nvarchar(200) NULL,
    [EDICODE3] nvarchar(200) NULL,
    [EMAIL] nvarchar(200) NULL,
    [EnFullName] nvarchar(200) NULL,
    [FAPCODE] nvarchar(200) NULL,
    [FARCODE] nvarchar(200) NULL,
    [FAX] nvarchar(200) NULL,
    [FieldName] nvarchar(200) NULL,
    [InspectionNo] nvarchar(200) NULL,
    [ISAGENT] bit NULL DEFAULT (0),
    [ISAGENTCN] bit NULL DEFAULT (0),
    [ISAIRLINES] bit NULL DEFAULT (0),
    [ISBOOKING] bit NULL DEFAULT (0),
    [ISCARRIER] bit NULL DEFAULT (0),
    [ISCONSIGNEE] bit NULL DEFAULT (0),
    [ISCONTROLLER] bit NULL DEFAULT (0),
    [ISCUSTOM] bit NULL DEFAULT (0),
    [ISENTERP] bit NULL DEFAULT (0),
    [ISEXPRESS] bit NULL DEFAULT (0),
    [ISINSURE] bit NULL DEFAULT (0),
    [ISLEASING] bit NULL DEFAULT (0),
    [ISNOTIFYPARTY] bit NULL DEFAULT (0),
    [ISOTHER] bit NULL DEFAULT (0),
    [ISSHIPAGENCY] bit NULL DEFAULT (0),
    [ISSHIPPER] bit NULL DEFAULT (0),
    [ISSHIPPINGAGENT] bit NULL DEFAULT (0),
    [ISSTOP] bit NULL DEFAULT (0),
    [ISTRADINGAGENCY] bit NULL DEFAULT (0),
    [ISTRUCK] bit NULL DEFAULT (0),
    [ISWAREHOUSE] bit NULL DEFAULT (0),
    [ISWHARF] bit NULL DEFAULT (0),
    [ISYARD] bit NULL DEFAULT (0),
    [LEVEL] nvarchar(200) NULL,
    [LOGINNAME] nvarchar(200) NULL,
    [LOGINPASSWORD] nvarchar(200) NULL,
    [MaxAmountCredit] decimal(18,4) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MSN] nvarchar(200) NULL,
    [NAME] nvarchar(200) NULL,
    [NumValue] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [OPNAME] nvarchar(200) NULL,
    [OPTIME] datetime NULL,
    [ORDERNO] nvarchar(200) NULL,
    [ORGANIZATIONCODE] nvarchar(200) NULL,
    [OTHERS] nvarchar(200) NULL,
    [PCORPNAME] nvarchar(200) NULL,
    [POSTCODE] nvarchar(200) NULL,
    [PROVINCE] nvarchar(200) NULL,
    [RegAndDesc] nvarchar(200) NULL,
    [RelationShipName] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [RMBAccount] nvarchar(200) NULL,
    [RMBBank] nvarchar(200) NULL,
    [RMBBillRises] nvarchar(200) NULL,
    [RMBMaxAmountCredit] decimal(18,4) NULL,
    [RMBOnlineNO] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [SALEID] nvarchar(200) NULL,
    [SHORTNAME] nvarchar(200) NULL,
    [StartTime] datetime NULL,
    [STATUS] nvarchar(200) NULL,
    [STLDATE] datetime NULL,
    [STLDATEPJ] nvarchar(200) NULL,
    [STLFIRSTHALFDATE] datetime NULL,
    [STLMIDDLEDATE] datetime NULL,
    [STLNAME] nvarchar(200) NULL,
    [TAXNO] nvarchar(200) NULL,
    [TEL] nvarchar(200) NULL,
    [tt] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL,
    [USDAccount] nvarchar(200) NULL,
    [USDBank] nvarchar(200) NULL,
    [USDBillRises] nvarchar(200) NULL,
    [USDExchangeRate] decimal(18,4) NULL,
    [USDMaxAmountCredit] decimal(18,4) NULL,
    [USDOnlineNO] nvarchar(200) NULL,
    [Value1] nvarchar(200) NULL,
    [Value2] nvarchar(200) NULL,
    [WEB] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[info_client_bank] (
    [ACCOUNT] nvarchar(200) NULL,
    [ACCOUNTNAME] nvarchar(200) NULL,
    [BANKNAME] nvarchar(200) NULL,
    [CODENAME] nvarchar(200) NULL,
    [countryid] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [FINANCESOFTCODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LINKID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[info_client_contract] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [LINKID] varchar(36) NULL,
    [CONTRACTNO] nvarchar(200) NULL,
    [SIGNINGDATE] datetime NULL,
    [STARTDATE] datetime NULL,
    [CANCELDATE] datetime NULL,
    [CHIEF] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DEPTGID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[info_client_dept] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DEPTNAME] nvarchar(200) NULL,
    [DEPTNO] nvarchar(200) NULL,
    [FINANCESOFTCODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LINKID] varchar(36) NULL,
    [MANAGE1] nvarchar(200) NULL,
    [MANAGE2] nvarchar(200) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[info_sale_profitShare] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PLANNAME] nvarchar(200) NULL,
    [ISSTOPMONTH] int NULL,
    [POORDAY] int NULL,
    [REMARKS] nvarchar(max) NULL,
    [COMPANYID] varchar(36) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate())
)
GO

CREATE TABLE [dbo].[info_sale_profitShareDetail] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PLANID] nvarchar(200) NULL,
    [MONTHNUM] int NULL,
    [PROFITDOWN] decimal(18,4) NULL,
    [PROFITUP] decimal(18,4) NULL,
    [SHAREPR] decimal(18,4) NULL,
    [BEFORESHAREPR] decimal(18,4) NULL,
    [REMARKS] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[info_sale_profitShareLx] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PLANID] nvarchar(200) NULL,
    [BDAY] int NULL,
    [EDAY] int NULL,
    [DEDUCTIN] decimal(18,4) NULL,
    [REMARKS] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[info_sale_profitShareSet] (
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [PLANID] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [SALE] nvarchar(200) NULL,
    [SALEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[InfoClass] (
    [parentID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[main_module] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [GID] varchar(36) NULL,
    [ISSYS] bit NULL DEFAULT (0),
    [ISUSE] bit NULL DEFAULT (0),
    [MODULENAME] nvarchar(200) NULL,
    [MODULETITLE] nvarchar(200) NULL,
    [MODULEURL] nvarchar(max) NULL,
    [MODULEWIDTH] int NULL
)
GO

CREATE TABLE [dbo].[op_aire] (
    [BSNO] nvarchar(200) NOT NULL PRIMARY KEY,
    [ORDERTYPE] nvarchar(200) NULL,
    [MASTERNO] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [HBLNO] nvarchar(200) NULL,
    [BSSTATUS] bit NULL DEFAULT (0),
    [FEESTATUS] bit NULL DEFAULT (0),
    [BSDATE] datetime NULL,
    [ACCDATE] datetime NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [BSSOURCE] nvarchar(200) NULL,
    [BSSOURCEDETAIL] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [CUSTSERVICE] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [SALEDEPT] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [TRANSNO] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [ETA] datetime NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTDISCHARGEID] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [BLTYPE] nvarchar(200) NULL,
    [SHIPPERID] nvarchar(max) NULL,
    [CONSIGNEEID] nvarchar(max) NULL,
    [NOTIFYPARTYID] nvarchar(max) NULL,
    [SHIPPER] nvarchar(max) NULL,
    [CONSIGNEE] nvarchar(max) NULL,
    [NOTIFYPARTY] nvarchar(max) NULL,
    [AGENTID] nvarchar(200) NULL,
    [AGENT] nvarchar(200) NULL,
    [BLFRT] nvarchar(200) NULL,
    [OTFRT] nvarchar(200) NULL,
    [HBLBLFRT] nvarchar(200) NULL,
    [HBLOTFRT] nvarchar(200) NULL,
    [MARKS] nvarchar(max) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [PKGS] nvarchar(200) NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [CBM] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [KGS] nvarchar(200) NULL,
    [CUSTOMSER] nvarchar(200) NULL,
    [AIRLINES] nvarchar(200) NULL,
    [FORWARDER] nvarchar(200) NULL,
    [TRUCKER] nvarchar(200) NULL,
    [INVNO] nvarchar(200) NULL,
    [CARGOID] nvarchar(200) NULL,
    [CLASS] nvarchar(200) NULL,
    [CURR] nvarchar(200) NULL,
    [CUSTVALUE] nvarchar(200) NULL,
    [CUSTOMVALUE] nvarchar(200) NULL,
    [FEEKGS] nvarchar(200) NULL,
    [PRICE] nvarchar(200) NULL,
    [TTLFREIGHT] nvarchar(200) NULL,
    [OTFEE] nvarchar(200) NULL,
    [HANDINGINFO] nvarchar(max) NULL,
    [ACCOUNTINFO] nvarchar(max) NULL,
    [ORDTYPE] nvarchar(200) NULL,
    [ORDERNO] nvarchar(200) NULL,
    [INSURANCEER] nvarchar(200) NULL,
    [INSURANCENO] nvarchar(200) NULL,
    [INAMOUT] nvarchar(200) NULL,
    [ISVOU] bit NULL DEFAULT (0),
    [VOUNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [STLNAME] nvarchar(200) NULL,
    [STLDATE] datetime NULL,
    [OPERATORCODE] nvarchar(200) NULL,
    [OPERATOR] nvarchar(200) NULL,
    [OPERATOREMAIL] nvarchar(200) NULL,
    [OPERATORTEL] nvarchar(200) NULL,
    [OPERATORFAX] nvarchar(200) NULL,
    [FINANCIALSTAFFCODE] nvarchar(200) NULL,
    [FINANCIALSTAFF] nvarchar(200) NULL,
    [FINANCIALSTAFFEMAIL] nvarchar(200) NULL,
    [FINANCIALSTAFFTEL] nvarchar(200) NULL,
    [FINANCIALSTAFFFAX] nvarchar(200) NULL,
    [PFREIGHT] nvarchar(200) NULL,
    [CFREIGHT] nvarchar(200) NULL,
    [PSTATEMENT] nvarchar(200) NULL,
    [CSTATEMENT] nvarchar(200) NULL,
    [PTAX] nvarchar(200) NULL,
    [CTAX] nvarchar(200) NULL,
    [POTFREIGHT] nvarchar(200) NULL,
    [COTFREIGHT] nvarchar(200) NULL,
    [PCARRIEROT] nvarchar(200) NULL,
    [CCARRIEROT] nvarchar(200) NULL,
    [PTOTAL] nvarchar(200) NULL,
    [CTOTAL] nvarchar(200) NULL,
    [OTFEE1] nvarchar(200) NULL,
    [OTFEE1AMOUNT] nvarchar(200) NULL,
    [OTFEE2] nvarchar(200) NULL,
    [OTFEE2AMOUNT] nvarchar(200) NULL,
    [OTFEE3] nvarchar(200) NULL,
    [OTFEE3AMOUNT] nvarchar(200) NULL,
    [OTFEE4] nvarchar(200) NULL,
    [OTFEE4AMOUNT] nvarchar(200) NULL,
    [OTFEE5] nvarchar(200) NULL,
    [OTFEE5AMOUNT] nvarchar(200) NULL,
    [OTFEE6] nvarchar(200) NULL,
    [OTFEE6AMOUNT] nvarchar(200) NULL,
    [OTFEE7] nvarchar(200) NULL,
    [OTFEE7AMOUNT] nvarchar(200) NULL,
    [OTFEE8] nvarchar(200) NULL,
    [OTFEE8AMOUNT] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [CUSTOMDATE] datetime NULL,
    [INSPECTIONNO] nvarchar(200) NULL,
    [INSPECTIONDATE] datetime NULL,
    [ENTERP] nvarchar(200) NULL,
    [ENTERPID] nvarchar(200) NULL,
    [IsSERVICE1] nvarchar(200) NULL,
    [IsSERVICE2] nvarchar(200) NULL,
    [IsSERVICE3] nvarchar(200) NULL,
    [IsSERVICE4] nvarchar(200) NULL,
    [IsSERVICE5] nvarchar(200) NULL,
    [IsSERVICE6] nvarchar(200) NULL,
    [IsSERVICE7] nvarchar(200) NULL,
    [IsSERVICE8] nvarchar(200) NULL,
    [IsSERVICE9] nvarchar(200) NULL,
    [IsSERVICE10] nvarchar(200) NULL,
    [TRADETYPE] nvarchar(200) NULL,
    [TRADETERM] nvarchar(200) NULL,
    [ISSUEBY] nvarchar(200) NULL,
    [ISSUEDATE] nvarchar(200) NULL,
    [ISSUEPLACE] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_aire_bill] (
    [ACCOUNTCODE] nvarchar(200) NULL,
    [ACCOUNTINFO] nvarchar(max) NULL,
    [AGENT] nvarchar(200) NULL,
    [AGENTID] nvarchar(200) NULL,
    [AIRLINES] nvarchar(200) NULL,
    [AS_ID] varchar(36) NULL,
    [BILLTYPE] nvarchar(200) NULL,
    [BLFRT] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CCARRIEROT] nvarchar(200) NULL,
    [CFREIGHT] nvarchar(200) NULL,
    [CLASS] nvarchar(200) NULL,
    [CONSIGNEE] nvarchar(max) NULL,
    [CONSIGNEEID] nvarchar(max) NULL,
    [COTFREIGHT] nvarchar(200) NULL,
    [CSTATEMENT] nvarchar(200) NULL,
    [CTAX] nvarchar(200) NULL,
    [CTOTAL] decimal(18,4) NULL,
    [CURR] nvarchar(200) NULL,
    [CUSTOMSTATEMENT] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [ETA] datetime NULL,
    [ETD] datetime NULL,
    [FEEKGS] decimal(18,4) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [HANDINGINFO] nvarchar(max) NULL,
    [HBLNO] nvarchar(200) NULL,
    [IATANO] nvarchar(200) NULL,
    [INAMOUNT] decimal(18,4) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [ISSUEBY] nvarchar(200) NULL,
    [ISSUEDATE] nvarchar(200) NULL,
    [ISSUEPLACE] bit NULL DEFAULT (0),
    [KGS] decimal(18,4) NULL,
    [KINDPKGS] decimal(18,4) NULL,
    [MARKS] nvarchar(max) NULL,
    [MBLNO] nvarchar(200) NULL,
    [NOTIFYPARTY] nvarchar(max) NULL,
    [NOTIFYPARTYID] nvarchar(max) NULL,
    [OTFEE] decimal(18,4) NULL,
    [OTFEE1] nvarchar(200) NULL,
    [OTFEE1AMOUNT] decimal(18,4) NULL,
    [OTFEE2] nvarchar(200) NULL,
    [OTFEE2AMOUNT] decimal(18,4) NULL,
    [OTFEE3] nvarchar(200) NULL,
    [OTFEE3AMOUNT] decimal(18,4) NULL,
    [OTFEE4] nvarchar(200) NULL,
    [OTFEE4AMOUNT] decimal(18,4) NULL,
    [OTFEE5] nvarchar(200) NULL,
    [OTFEE5AMOUNT] decimal(18,4) NULL,
    [OTFEE6] nvarchar(200) NULL,
    [OTFEE6AMOUNT] decimal(18,4) NULL,
    [OTFEE7] nvarchar(200) NULL,
    [OTFEE7AMOUNT] decimal(18,4) NULL,
    [OTFEE8] nvarchar(200) NULL,
    [OTFEE8AMOUNT] decimal(18,4) NULL,
    [OTFRT] nvarchar(200) NULL,
    [PCARRIEROT] nvarchar(200) NULL,
    [PFREIGHT] nvarchar(200) NULL,
    [PKGS] int NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PORTDISCHARGEID] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [POTFREIGHT] nvarchar(200) NULL,
    [PRICE] decimal(18,4) NULL,
    [PSTATEMENT] nvarchar(200) NULL,
    [PTAX] nvarchar(200) NULL,
    [PTOTAL] decimal(18,4) NULL,
    [SHIPPER] nvarchar(max) NULL,
    [SHIPPERID] nvarchar(max) NULL,
    [TEMPLATE] nvarchar(200) NULL,
    [TOTALAMOUNT] decimal(18,4) NULL,
    [TRANSTATEMENT] nvarchar(200) NULL,
    [TTLFREIGHT] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_airi] (
    [BSNO] nvarchar(200) NOT NULL PRIMARY KEY,
    [ORDERTYPE] nvarchar(200) NULL,
    [MASTERNO] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [HBLNO] nvarchar(200) NULL,
    [BSSTATUS] bit NULL DEFAULT (0),
    [FEESTATUS] bit NULL DEFAULT (0),
    [BSDATE] datetime NULL,
    [ACCDATE] datetime NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [BSSOURCE] nvarchar(200) NULL,
    [BSSOURCEDETAIL] nvarchar(max) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [CUSTSERVICE] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [SALEDEPT] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [TRANSNO] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [ETA] datetime NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTDISCHARGEID] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [BLTYPE] nvarchar(200) NULL,
    [SHIPPERID] nvarchar(max) NULL,
    [CONSIGNEEID] nvarchar(max) NULL,
    [NOTIFYPARTYID] nvarchar(max) NULL,
    [SHIPPER] nvarchar(max) NULL,
    [CONSIGNEE] nvarchar(max) NULL,
    [NOTIFYPARTY] nvarchar(max) NULL,
    [AGENTID] nvarchar(200) NULL,
    [AGENT] nvarchar(200) NULL,
    [BLFRT] nvarchar(200) NULL,
    [OTFRT] nvarchar(200) NULL,
    [MARKS] nvarchar(max) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [PKGS] int NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [KGS] decimal(18,4) NULL,
    [CUSTOMSER] nvarchar(200) NULL,
    [AIRLINES] nvarchar(200) NULL,
    [FORWARDER] nvarchar(200) NULL,
    [TRUCKER] nvarchar(200) NULL,
    [INVNO] nvarchar(200) NULL,
    [CARGOID] nvarchar(200) NULL,
    [FEEKGS] decimal(18,4) NULL,
    [ORDTYPE] nvarchar(200) NULL,
    [ORDERNO] nvarchar(200) NULL,
    [ISVOU] bit NULL DEFAULT (0),
    [VOUNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [STLNAME] nvarchar(200) NULL,
    [STLDATE] datetime NULL,
    [OPERATORCODE] nvarchar(200) NULL,
    [OPERATOR] nvarchar(200) NULL,
    [OPERATOREMAIL] nvarchar(200) NULL,
    [OPERATORTEL] nvarchar(200) NULL,
    [OPERATORFAX] nvarchar(200) NULL,
    [FINANCIALSTAFFCODE] nvarchar(200) NULL,
    [FINANCIALSTAFF] nvarchar(200) NULL,
    [FINANCIALSTAFFEMAIL] nvarchar(200) NULL,
    [FINANCIALSTAFFTEL] nvarchar(200) NULL,
    [FINANCIALSTAFFFAX] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [CUSTOMDATE] datetime NULL,
    [INSPECTIONNO] nvarchar(200) NULL,
    [INSPECTIONDATE] datetime NULL,
    [ENTERP] nvarchar(200) NULL,
    [ENTERPID] nvarchar(200) NULL,
    [CHANGEDOCDATE] datetime NULL,
    [SERVICE] nvarchar(200) NULL,
    [CUSTOMVALUE] nvarchar(200) NULL,
    [CLASS] nvarchar(200) NULL,
    [IsSERVICE1] nvarchar(200) NULL,
    [IsSERVICE2] nvarchar(200) NULL,
    [IsSERVICE3] nvarchar(200) NULL,
    [IsSERVICE4] nvarchar(200) NULL,
    [IsSERVICE5] nvarchar(200) NULL,
    [IsSERVICE6] nvarchar(200) NULL,
    [IsSERVICE7] nvarchar(200) NULL,
    [IsSERVICE8] nvarchar(200) NULL,
    [IsSERVICE9] nvarchar(200) NULL,
    [IsSERVICE10] nvarchar(200) NULL,
    [TRADETYPE] nvarchar(200) NULL,
    [TRADETERM] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL,
    [NOBILL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[OP_AIRN] (
    [AS_ID] varchar(36) NULL,
    [BLTYPE] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [HBLNO] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [SHOWNAME] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[op_airn_RECEIPT] (
    [BSNO] nvarchar(200) NULL,
    [firstcode] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [OP] nvarchar(200) NULL,
    [OPDATE] datetime NULL,
    [RECEIPTNO] nvarchar(200) NULL,
    [RSTATUS] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_airn_RECEIPTWMS] (
    [CUSTOMERNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[op_amend] (
    [GID] varchar(36) NOT NULL,
    [BSNO] nvarchar(200) NOT NULL,
    [PARENTID] varchar(36) NOT NULL,
    [ACCDATE] datetime NULL,
    [FEESTATUS] bit NULL DEFAULT (0),
    [REASON] nvarchar(max) NULL,
    [REMARKS] nvarchar(max) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [COMPANYID] varchar(36) NULL,
    [FEESTATUSREF] nvarchar(200) NULL,
    [SHOWNAME] nvarchar(200) NULL,
    [USERID] varchar(36) NULL,
    PRIMARY KEY ([GID], [BSNO], [PARENTID])
)
GO

CREATE TABLE [dbo].[op_apply_detail] (
    [BsNo] nvarchar(200) NULL,
    [Currency] nvarchar(200) NULL,
    [GoodsCode] nvarchar(200) NULL,
    [GoodsName] nvarchar(200) NULL,
    [Pkgs] int NULL,
    [Price] decimal(18,4) NULL,
    [Remark] nvarchar(max) NULL,
    [SerialNo] decimal(18,4) NULL,
    [Total] int NULL
)
GO

CREATE TABLE [dbo].[op_apply_service] (
    [BSNO] nvarchar(200) NULL,
    [ENDDATETIME] datetime NULL,
    [ENDOP] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [OPField] nvarchar(200) NULL,
    [PLANENDTIME] datetime NULL,
    [Remark] nvarchar(max) NULL,
    [SERVICE] nvarchar(200) NULL,
    [STARTDATETIME] datetime NULL,
    [STATUS] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_apply_service_detail] (
    [BSNO] nvarchar(200) NULL,
    [ENDDATETIME] datetime NULL,
    [ENDOP] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [HELPOP] nvarchar(200) NULL,
    [NEXTPLAN] nvarchar(200) NULL,
    [NOFINISHRESON] nvarchar(200) NULL,
    [OPField] nvarchar(200) NULL,
    [OTADVICE] nvarchar(200) NULL,
    [PLANENDTIME] datetime NULL,
    [Remark] nvarchar(max) NULL,
    [SerialNo] decimal(18,4) NULL,
    [STARTDATETIME] datetime NULL,
    [STATUS] nvarchar(200) NULL,
    [WORK] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[OP_BULK] (
    [AccDate] datetime NULL,
    [BsDate] datetime NULL,
    [BsNo] nvarchar(200) NULL,
    [BSSOURCE] nvarchar(200) NULL,
    [BSSOURCEDETAIL] nvarchar(max) NULL,
    [BsStatus] bit NULL DEFAULT (0),
    [BSSTATUSREF] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CORPID] nvarchar(200) NULL,
    [CustNo] nvarchar(200) NULL,
    [CustomerName] nvarchar(200) NULL,
    [ETA] datetime NULL,
    [ETD] datetime NULL,
    [FeeStatus] bit NULL DEFAULT (0),
    [FEESTATUSREF] nvarchar(200) NULL,
    [GOODCODE] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [KGS] decimal(18,4) NULL,
    [LASTETD] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [OpDate] datetime NULL,
    [OpStatus] nvarchar(200) NULL,
    [ORDERNO] nvarchar(200) NULL,
    [OVERKGS] decimal(18,4) NULL,
    [OVERPKGS] decimal(18,4) NULL,
    [PKGS] int NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SALE] nvarchar(200) NULL,
    [SALEDEPT] nvarchar(200) NULL,
    [STLDATE] datetime NULL,
    [STLNAME] nvarchar(200) NULL,
    [TransType] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_Bulk_detail] (
    [ACCSTATUS] bit NULL DEFAULT (0),
    [BSNO] nvarchar(200) NULL,
    [DrvCust] nvarchar(200) NULL,
    [DrvName] nvarchar(200) NULL,
    [ExpDate] datetime NULL,
    [ISTRAIN] bit NULL DEFAULT (0),
    [KGS] decimal(18,4) NULL,
    [NETKGS] decimal(18,4) NULL,
    [PKGKGS] decimal(18,4) NULL,
    [PKGS] int NULL,
    [POUNDNO] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [SerialNo] decimal(18,4) NULL,
    [STATIONNO] nvarchar(200) NULL,
    [TAREKGS] decimal(18,4) NULL,
    [TRANSOT] decimal(18,4) NULL,
    [TRANSTOTAL] decimal(18,4) NULL,
    [TruckNo] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_Bulk_railway_detail] (
    [BSNO] nvarchar(200) NOT NULL,
    [SerialNo] decimal(18,4) NOT NULL,
    [ACCSTATUS] bit NULL DEFAULT (0),
    [TRAINNO] nvarchar(200) NULL,
    [TRAINTYPE] nvarchar(200) NULL,
    [TRAINCUST] nvarchar(200) NULL,
    [INVNO] nvarchar(200) NULL,
    [STATIONNO] nvarchar(200) NULL,
    [ARRIVALSTATION] nvarchar(200) NULL,
    [EXPDATE] datetime NULL,
    [PKGS] decimal(18,4) NULL,
    [KGS] decimal(18,4) NULL,
    [TRANSTOTAL] decimal(18,4) NULL,
    [TRANSOT] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    PRIMARY KEY ([BSNO], [SerialNo])
)
GO

CREATE TABLE [dbo].[op_Bulk_station_kc_modify] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CUSTNO] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [STATIONNO] nvarchar(200) NULL,
    [BSDATE] datetime NULL,
    [PKGS] decimal(18,4) NULL,
    [KGS] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[op_ctn] (
    [CTN_ID] varchar(36) NOT NULL,
    [BSNO] nvarchar(200) NOT NULL,
    [CTNCODE] nvarchar(200) NULL,
    [SIZE] nvarchar(200) NULL,
    [CTN] nvarchar(200) NULL,
    [CTNNUM] int NULL,
    [TEU] int NULL,
    [CTNALL] nvarchar(200) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [SEALNO] nvarchar(200) NULL,
    [PKGS] int NULL,
    [KGS] decimal(18,4) NULL,
    [CBM] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [TAREWEIGHT] decimal(18,4) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [WEIGHTYPE] nvarchar(200) NULL,
    [WEIGHKGS] decimal(18,4) NULL,
    [WEIGHATTN] nvarchar(200) NULL,
    [WEIGHTEL] nvarchar(200) NULL,
    [WEIGHSIGN] nvarchar(200) NULL,
    [WEIGHDATE] datetime NULL,
    [Commodity] nvarchar(200) NULL,
    [CTNSTATUS] nvarchar(200) NULL,
    [ID] nvarchar(200) NULL,
    [MASTERNO] nvarchar(200) NULL,
    PRIMARY KEY ([CTN_ID], [BSNO])
)
GO

CREATE TABLE [dbo].[op_ctn_detail] (
    [CTN_ID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[op_ctn_fen] (
    [BSNO] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CTN_ID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [KGS] decimal(18,4) NULL,
    [KINDPKGS] decimal(18,4) NULL,
    [MASTERNO] nvarchar(200) NULL,
    [PKGS] int NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[op_edi_log] (
    [EDITYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_express] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [EXNO] nvarchar(200) NULL,
    [BILLDATE] datetime NULL,
    [BILLSTATUS] nvarchar(200) NULL,
    [BILLTYPE] nvarchar(200) NULL,
    [EXPRESSCORP] nvarchar(200) NULL,
    [SENDERCUST] nvarchar(200) NULL,
    [SENDERATTN] nvarchar(200) NULL,
    [SENDERCITY] nvarchar(200) NULL,
    [SENDER] nvarchar(200) NULL,
    [SENDERADDR] nvarchar(max) NULL,
    [SENDERPOST] nvarchar(200) NULL,
    [SENDERTEL] nvarchar(200) NULL,
    [RECEIVECUST] nvarchar(200) NULL,
    [RECEIVEATTN] nvarchar(200) NULL,
    [RECEIVECITY] nvarchar(200) NULL,
    [RECEIVE] nvarchar(200) NULL,
    [RECEIVEADDR] nvarchar(max) NULL,
    [RECEIVEPOST] nvarchar(200) NULL,
    [RECEIVETEL] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [id] nvarchar(200) NULL,
    [type] int NULL
)
GO

CREATE TABLE [dbo].[op_express_doc] (
    [DOCID] nvarchar(200) NULL,
    [DOCTYPE] nvarchar(200) NULL,
    [EXPID] nvarchar(200) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[op_letter] (
    [LE_ID] varchar(36) NOT NULL PRIMARY KEY,
    [BSNO] nvarchar(200) NULL,
    [HEAD_TO] nvarchar(200) NULL,
    [HEAD_ATTN] nvarchar(200) NULL,
    [HEAD_ATTNTEL] nvarchar(200) NULL,
    [HEAD_ATTNFAX] nvarchar(200) NULL,
    [HEAD_FMTEL] nvarchar(200) NULL,
    [HEAD_FMFAX] nvarchar(200) NULL,
    [HEAD_FMEMAIL] nvarchar(200) NULL,
    [LETTERNAME] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [UpdateTime] datetime NULL
)
GO

CREATE TABLE [dbo].[op_manifest] (
    [BSNO] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [KGS] decimal(18,4) NULL,
    [KINDPKGS] decimal(18,4) NULL,
    [MBLNO] nvarchar(200) NULL,
    [PKGS] int NULL,
    [REMARK] nvarchar(max) NULL,
    [SEALNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_other] (
    [BSNO] nvarchar(200) NOT NULL PRIMARY KEY,
    [OPLB] nvarchar(200) NULL,
    [OPLBNAME] nvarchar(200) NULL,
    [BSSTATUS] bit NULL DEFAULT (0),
    [FEESTATUS] bit NULL DEFAULT (0),
    [CUSTNO] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [HBLNO] nvarchar(200) NULL,
    [CONTRACTNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [BSDATE] datetime NULL,
    [ACCDATE] datetime NULL,
    [BSSOURCE] nvarchar(200) NULL,
    [BSSOURCEDETAIL] nvarchar(max) NULL,
    [OP] nvarchar(200) NULL,
    [CUSTSERVICE] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [TRANSTYPE] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [TRADETYPE] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [KGS] decimal(18,4) NULL,
    [NETWEIGHT] decimal(18,4) NULL,
    [PKGS] int NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CTNALL] nvarchar(200) NULL,
    [CTNNUM] int NULL,
    [ENTERP] nvarchar(200) NULL,
    [ISVOU] bit NULL DEFAULT (0),
    [VOUNO] nvarchar(200) NULL,
    [STLNAME] nvarchar(200) NULL,
    [STLDATE] datetime NULL,
    [REMARK] nvarchar(max) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [BOOKNO] nvarchar(200) NULL,
    [ORDERNO] nvarchar(200) NULL,
    [IsSERVICE1] nvarchar(200) NULL,
    [IsSERVICE2] nvarchar(200) NULL,
    [IsSERVICE3] nvarchar(200) NULL,
    [IsSERVICE4] nvarchar(200) NULL,
    [IsSERVICE5] nvarchar(200) NULL,
    [IsSERVICE6] nvarchar(200) NULL,
    [IsSERVICE7] nvarchar(200) NULL,
    [IsSERVICE8] nvarchar(200) NULL,
    [IsSERVICE9] nvarchar(200) NULL,
    [IsSERVICE10] nvarchar(200) NULL,
    [IsSERVICE11] nvarchar(200) NULL,
    [IsSERVICE12] nvarchar(200) NULL,
    [IsSERVICE13] nvarchar(200) NULL,
    [IsSERVICE14] nvarchar(200) NULL,
    [IsSERVICE15] nvarchar(200) NULL,
    [IsSERVICE16] nvarchar(200) NULL,
    [ENTERPID] nvarchar(200) NULL,
    [IsServiceFee1] bit NULL DEFAULT (0),
    [IsServiceFee10] bit NULL DEFAULT (0),
    [IsServiceFee11] bit NULL DEFAULT (0),
    [IsServiceFee12] bit NULL DEFAULT (0),
    [IsServiceFee13] bit NULL DEFAULT (0),
    [IsServiceFee14] bit NULL DEFAULT (0),
    [IsServiceFee15] bit NULL DEFAULT (0),
    [IsServiceFee16] bit NULL DEFAULT (0),
    [IsServiceFee2] bit NULL DEFAULT (0),
    [IsServiceFee3] bit NULL DEFAULT (0),
    [IsServiceFee4] bit NULL DEFAULT (0),
    [IsServiceFee5] bit NULL DEFAULT (0),
    [IsServiceFee6] bit NULL DEFAULT (0),
    [IsServiceFee7] bit NULL DEFAULT (0),
    [IsServiceFee8] bit NULL DEFAULT (0),
    [IsServiceFee9] bit NULL DEFAULT (0),
    [NOBILL] nvarchar(200) NULL,
    [SERVICE1] nvarchar(200) NULL,
    [SERVICE10] bit NULL DEFAULT (0),
    [SERVICE11] nvarchar(200) NULL,
    [SERVICE12] nvarchar(200) NULL,
    [SERVICE13] nvarchar(200) NULL,
    [SERVICE14] nvarchar(200) NULL,
    [SERVICE15] nvarchar(200) NULL,
    [SERVICE16] nvarchar(200) NULL,
    [SERVICE2] nvarchar(200) NULL,
    [SERVICE3] nvarchar(200) NULL,
    [SERVICE4] nvarchar(200) NULL,
    [SERVICE5] nvarchar(200) NULL,
    [SERVICE6] nvarchar(200) NULL,
    [SERVICE7] nvarchar(200) NULL,
    [SERVICE8] nvarchar(200) NULL,
    [SERVICE9] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[op_other_detail] (
    [BSNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_other_service] (
    [BSNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_other_service_detail] (
    [BSNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_railway] (
    [bsno] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CTNALL] nvarchar(200) NULL,
    [CTNNUM] int NULL,
    [FEESTATUS] bit NULL DEFAULT (0),
    [KGS] decimal(18,4) NULL,
    [PKGS] int NULL
)
GO

CREATE TABLE [dbo].[op_railway_bill] (
    [AS_ID] varchar(36) NOT NULL PRIMARY KEY,
    [BSNO] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [SHIPPERID] nvarchar(max) NULL,
    [CONSIGNEEID] nvarchar(max) NULL,
    [SHIPPER] nvarchar(max) NULL,
    [CONSIGNEE] nvarchar(max) NULL,
    [PLACELOADENAME] nvarchar(200) NULL,
    [DESTINATIONENAME] nvarchar(200) NULL,
    [SHENCODE] nvarchar(200) NULL,
    [SHIPPERSTATEMENT] nvarchar(max) NULL,
    [NOBINDINGRECORD] nvarchar(200) NULL,
    [CUSTOMERRECORD] nvarchar(200) NULL,
    [SHIPPERFILES] nvarchar(max) NULL,
    [OTHERFIELD1] nvarchar(200) NULL,
    [PLACETRANSITENAME] nvarchar(200) NULL,
    [NOPKGS] nvarchar(200) NULL,
    [PKGS] nvarchar(200) NULL,
    [KGS] nvarchar(200) NULL,
    [SEALNO] nvarchar(200) NULL,
    [LOADER] nvarchar(200) NULL,
    [WEIGHTMETHODS] nvarchar(200) NULL,
    [CUSTCONTRACTNODATE] datetime NULL,
    [CUSTCONTRACTNO] nvarchar(200) NULL,
    [ARRIVALDATE] datetime NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GROSSWEIGHT] nvarchar(200) NULL,
    [TOTALNO] nvarchar(200) NULL,
    [CNTRTOTAL] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_railway_bill_road] (
    [GID] varchar(36) NOT NULL,
    [BSNO] nvarchar(200) NOT NULL,
    [SORTNO] nvarchar(200) NULL,
    [CARRIER] nvarchar(200) NULL,
    [FRSTATION] nvarchar(200) NULL,
    [FRSTATIONID] nvarchar(200) NULL,
    [TOSTATION] nvarchar(200) NULL,
    [TOSTATIONID] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    PRIMARY KEY ([GID], [BSNO])
)
GO

CREATE TABLE [dbo].[op_railway_bill_train] (
    [GID] varchar(36) NOT NULL,
    [BSNO] nvarchar(200) NOT NULL,
    [SORTNO] nvarchar(200) NULL,
    [TRAINNO] nvarchar(200) NULL,
    [CARRIER] nvarchar(200) NULL,
    [KGS] decimal(18,4) NULL,
    [SHAFTNUM] int NULL,
    [TRAINKGS] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [AFTERPKGS] int NULL,
    [AFTERKGS] decimal(18,4) NULL,
    [TANKTYPE] nvarchar(200) NULL,
    PRIMARY KEY ([GID], [BSNO])
)
GO

CREATE TABLE [dbo].[op_railway_tracking] (
    [TK_ID] varchar(36) NOT NULL,
    [BSNO] nvarchar(200) NOT NULL,
    [SORTNO] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTDATE] datetime NULL,
    [TRACKDATE] datetime NULL,
    [CNTRNO] nvarchar(200) NULL,
    [SEALNO] nvarchar(200) NULL,
    [EFCNTR] nvarchar(200) NULL,
    [TRAINNO] nvarchar(200) NULL,
    [FRTRAINNO] nvarchar(200) NULL,
    [ACTIVITY] nvarchar(200) NULL,
    [LOCATION] nvarchar(200) NULL,
    [LOCATIONID] nvarchar(200) NULL,
    [DISTANCE] decimal(18,4) NULL,
    [DISTANCEDEST] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    PRIMARY KEY ([TK_ID], [BSNO])
)
GO

CREATE TABLE [dbo].[op_receipt] (
    [REPEAT_TRANCNO] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISRECEIVE] bit NULL DEFAULT (0),
    [ISREPEAT] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [RECEIPTNO] nvarchar(200) NULL,
    [RECEIPTTYPE] nvarchar(200) NULL,
    [RECEIVE] nvarchar(200) NULL,
    [RECEIVE_DATE] datetime NULL,
    [RECEIVE_MAN] nvarchar(200) NULL,
    [RECEIVE_TRANCNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [REPEAT_DATE] datetime NULL,
    [REPEAT_MAN] nvarchar(200) NULL,
    [RETURN_DATE] datetime NULL,
    [RETURN_MAN] nvarchar(200) NULL,
    [RETURN_TRANCER] nvarchar(200) NULL,
    [RETURN_TRANCNO] nvarchar(200) NULL,
    [SEND_DATE] datetime NULL,
    [SEND_MAN] nvarchar(200) NULL,
    [TRANCER] nvarchar(200) NULL,
    [TRANCNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_sale_proftfee] (
    [BSNO] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTDATE] datetime NULL,
    [ISFEE] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[op_seae_ams] (
    [AMSNO] nvarchar(200) NOT NULL PRIMARY KEY,
    [BSNO] nvarchar(200) NULL,
    [AMSSHIPPER] nvarchar(max) NULL,
    [AMSCONSIGNEE] nvarchar(max) NULL,
    [AMSNOTIFYPARTY] nvarchar(max) NULL,
    [DOORADDR] nvarchar(max) NULL,
    [BSNOLIST] nvarchar(200) NULL,
    [AMSCODE] nvarchar(200) NULL,
    [ORDERREMARK] nvarchar(max) NULL,
    [SIREMARK] nvarchar(max) NULL,
    [USAAMS] nvarchar(200) NULL,
    [CANADAAMS] nvarchar(200) NULL,
    [CONTRACTORCODE] nvarchar(200) NULL,
    [ORDERNO] nvarchar(200) NULL,
    [BYCOUNTRY] nvarchar(200) NULL,
    [DECLARER] nvarchar(200) NULL,
    [SCACCODE] nvarchar(200) NULL,
    [GOODSNCM] nvarchar(200) NULL,
    [ITNCODE] nvarchar(200) NULL,
    [CONSIGNEEPOSTCODE] nvarchar(max) NULL,
    [NOTIFYPARTYPOSTCODE] nvarchar(max) NULL,
    [CONSIGNEETAXNO] nvarchar(max) NULL,
    [NOTIFYPARTYTAXNO] nvarchar(max) NULL,
    [CONSIGNEECOUNTRY] nvarchar(max) NULL,
    [NOTIFYPARTYCOUNTRY] nvarchar(max) NULL,
    [ATTN] nvarchar(200) NULL,
    [ATTNTEL] nvarchar(200) NULL,
    [ATTNEMAIL] nvarchar(200) NULL,
    [ATTNADDR] nvarchar(max) NULL,
    [KINGTAREWEIGHT] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[op_seae_edi] (
    [MFNO] nvarchar(200) NOT NULL PRIMARY KEY,
    [CORPID] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [MASTERNO] nvarchar(200) NULL,
    [EDITYPE] nvarchar(200) NULL,
    [EDISTATUS] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTDATE] datetime NULL,
    [CUSTNO] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [HBLNO] nvarchar(200) NULL,
    [SHIPPERNAME] nvarchar(max) NULL,
    [SHIPPERADDR1] nvarchar(max) NULL,
    [SHIPPERADDR2] nvarchar(max) NULL,
    [SHIPPERADDR3] nvarchar(max) NULL,
    [SHIPPERCITY] nvarchar(max) NULL,
    [SHIPPERPROVINCE] nvarchar(max) NULL,
    [SHIPPERPOSTCODE] nvarchar(max) NULL,
    [SHIPPERCOUNTRY] nvarchar(max) NULL,
    [SHIPPERATTN] nvarchar(max) NULL,
    [SHIPPERTEL] nvarchar(max) NULL,
    [CONSIGNEENAME] nvarchar(max) NULL,
    [CONSIGNEEADDR1] nvarchar(max) NULL,
    [CONSIGNEEADDR2] nvarchar(max) NULL,
    [CONSIGNEEADDR3] nvarchar(max) NULL,
    [CONSIGNEECITY] nvarchar(max) NULL,
    [CONSIGNEEPROVINCE] nvarchar(max) NULL,
    [CONSIGNEEPOSTCODE] nvarchar(max) NULL,
    [CONSIGNEECOUNTRY] nvarchar(max) NULL,
    [CONSIGNEEATTN] nvarchar(max) NULL,
    [CONSIGNEETEL] nvarchar(max) NULL,
    [ISSAMECONSIGNEE] bit NULL DEFAULT (0),
    [NOTIFYPARTYNAME] nvarchar(max) NULL,
    [NOTIFYPARTYADDR1] nvarchar(max) NULL,
    [NOTIFYPARTYADDR2] nvarchar(max) NULL,
    [NOTIFYPARTYADDR3] nvarchar(max) NULL,
    [NOTIFYPARTYCITY] nvarchar(max) NULL,
    [NOTIFYPARTYPROVINCE] nvarchar(max) NULL,
    [NOTIFYPARTYPOSTCODE] nvarchar(max) NULL,
    [NOTIFYPARTYCOUNTRY] nvarchar(max) NULL,
    [NOTIFYPARTYATTN] nvarchar(max) NULL,
    [NOTIFYPARTYTEL] nvarchar(max) NULL,
    [NOTIFYPARTY2NAME] nvarchar(max) NULL,
    [NOTIFYPARTY2ADDR1] nvarchar(max) NULL,
    [NOTIFYPARTY2ADDR2] nvarchar(max) NULL,
    [NOTIFYPARTY2ADDR3] nvarchar(max) NULL,
    [NOTIFYPARTY2CITY] nvarchar(max) NULL,
    [NOTIFYPARTY2PROVINCE] nvarchar(max) NULL,
    [NOTIFYPARTY2POSTCODE] nvarchar(max) NULL,
    [NOTIFYPARTY2COUNTRY] nvarchar(max) NULL,
    [NOTIFYPARTY2ATTN] nvarchar(max) NULL,
    [NOTIFYPARTY2TEL] nvarchar(max) NULL,
    [SHIPPER] nvarchar(max) NULL,
    [CONSIGNEE] nvarchar(max) NULL,
    [NOTIFYPARTY] nvarchar(max) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [ETA] datetime NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTDISCHARGEID] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PLACEDELIVERYID] nvarchar(200) NULL,
    [PLACEDELIVERY] nvarchar(200) NULL,
    [DESTINATIONID] nvarchar(200) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [SERVICE] nvarchar(200) NULL,
    [MARKS] nvarchar(max) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [PKGS] int NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [KGS] decimal(18,4) NULL,
    [CBM] decimal(18,4) NULL,
    [CARGOID] nvarchar(200) NULL,
    [DCLASS] nvarchar(200) NULL,
    [DUNNO] nvarchar(200) NULL,
    [DPAGE] nvarchar(200) NULL,
    [DLABEL] nvarchar(200) NULL,
    [LINKMAN] nvarchar(200) NULL,
    [REEFERF] nvarchar(200) NULL,
    [TEMPID] nvarchar(200) NULL,
    [TEMPSET] nvarchar(200) NULL,
    [TEMPMAX] nvarchar(200) NULL,
    [TEMPMIN] nvarchar(200) NULL,
    [HUMIDITY] nvarchar(200) NULL,
    [FREIGHTAGMNO] nvarchar(200) NULL,
    [SHIPIMO] nvarchar(200) NULL,
    [CARRIERID] nvarchar(200) NULL,
    [ORDERNO] nvarchar(200) NULL,
    [FILEROLE] nvarchar(200) NULL,
    [PACKINGTYPE] nvarchar(200) NULL,
    [SHIPSERVICENO] nvarchar(200) NULL,
    [TRANSTYPE] nvarchar(200) NULL,
    [FILETYPE] nvarchar(200) NULL,
    [ISLASTHBL] bit NULL DEFAULT (0),
    [BLFRT] nvarchar(200) NULL,
    [ISSUEPLACE] nvarchar(200) NULL,
    [ETDTIME] datetime NULL,
    [AGENTID] nvarchar(200) NULL,
    [CNTRSEALNO] nvarchar(200) NULL,
    [STATUS] nvarchar(200) NULL,
    [YARD] nvarchar(200) NULL,
    [CHANGERESON] nvarchar(200) NULL,
    [CARRIER] nvarchar(200) NULL,
    [DCARRIER] nvarchar(200) NULL,
    [FORWARDER] nvarchar(200) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [CTNNUM] int NULL,
    [REMARKS] nvarchar(max) NULL,
    [ARVESSEL] nvarchar(200) NULL,
    [ARVOYNO] nvarchar(200) NULL,
    [ARSHIPSERVICENO] nvarchar(200) NULL,
    [ARSHIPIMO] nvarchar(200) NULL,
    [CNTRTOTAL] decimal(18,4) NULL,
    [SENDTIME] datetime NULL,
    [TEL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_seae_edi_ctn] (
    [Carrier] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [CTN] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL,
    [CTNCODE] nvarchar(200) NULL,
    [CTNNUM] int NULL,
    [CTNOWNER] nvarchar(200) NULL,
    [CTN_ID] varchar(36) NULL,
    [CTOFORIGIN] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [DUNNO] nvarchar(200) NULL,
    [GOODVALUE] decimal(18,4) NULL,
    [HTS] nvarchar(200) NULL,
    [KGS] decimal(18,4) NULL,
    [KINDPKGS] decimal(18,4) NULL,
    [MARKS] nvarchar(max) NULL,
    [MFNO] nvarchar(200) NULL,
    [PKGS] int NULL,
    [PO] nvarchar(200) NULL,
    [SEALNO] nvarchar(200) NULL,
    [SIZE] nvarchar(200) NULL,
    [SKU] nvarchar(200) NULL,
    [SKUDESCRIP] nvarchar(max) NULL,
    [TEU] int NULL
)
GO

CREATE TABLE [dbo].[op_seae_edi_ctndetail] (
    [BSNO] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CTN_ID] varchar(36) NULL,
    [DUNNO] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GOODVALUE] decimal(18,4) NULL,
    [HTS] nvarchar(200) NULL,
    [KGS] decimal(18,4) NULL,
    [KINDPKGS] decimal(18,4) NULL,
    [LINE] nvarchar(200) NULL,
    [MASTERNO] nvarchar(200) NULL,
    [MFNO] nvarchar(200) NULL,
    [PKGS] int NULL,
    [TRANSPORT] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_seaorder_ctn] (
    [CTN_ID] varchar(36) NOT NULL,
    [BSNO] nvarchar(200) NOT NULL,
    [CTNCODE] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL,
    [STATUS] nvarchar(200) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [SEALNO] nvarchar(200) NULL,
    [PKGS] int NULL,
    [KGS] decimal(18,4) NULL,
    [CBM] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [CTNSOURCE] nvarchar(200) NULL,
    [CTNSTATUS] nvarchar(200) NULL,
    [CTNSTATUSDATE] datetime NULL,
    [DR] decimal(18,4) NULL,
    PRIMARY KEY ([CTN_ID], [BSNO])
)
GO

CREATE TABLE [dbo].[OP_STATUS] (
    [BSNO] nvarchar(200) NULL,
    [COMPTIME] datetime NULL,
    [INPUTTIME] datetime NULL,
    [ISCOMP] bit NULL DEFAULT (0),
    [PARAMNAME] nvarchar(200) NULL,
    [STATUS] nvarchar(200) NULL,
    [STTYPE] nvarchar(200) NULL,
    [ST_ID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[op_sub_seaorder] (
    [AGENTID] nvarchar(200) NULL,
    [BSDATE] datetime NULL,
    [BSNO] nvarchar(200) NULL,
    [CARGOID] nvarchar(200) NULL,
    [CNTRTOTAL] decimal(18,4) NULL,
    [COMPANYID] varchar(36) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [DESTINATIONID] nvarchar(200) NULL,
    [ETA] datetime NULL,
    [ETD] datetime NULL,
    [MBLNO] nvarchar(200) NULL,
    [ORSTATUS] nvarchar(200) NULL,
    [PLACEDELIVERY] nvarchar(200) NULL,
    [PLACEDELIVERYID] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PORTDISCHARGEID] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [SERVICE] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_sub_seaorder_arrival] (
    [AMOUNTJPY] decimal(18,4) NULL,
    [AMOUNTUSD] decimal(18,4) NULL,
    [BLFRT] nvarchar(200) NULL,
    [BSDATE] datetime NULL,
    [BSNO] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CNTRTOTAL] decimal(18,4) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [DOADDR] nvarchar(max) NULL,
    [DR] decimal(18,4) NULL,
    [ETA] datetime NULL,
    [ETD] datetime NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [FREETIME] datetime NULL,
    [GID] varchar(36) NULL,
    [GROSSWEIGHT] decimal(18,4) NULL,
    [HBLNO] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [ISSUETYPE] bit NULL DEFAULT (0),
    [KGS] decimal(18,4) NULL,
    [KINDPKGS] decimal(18,4) NULL,
    [MARKCOUNT] int NULL,
    [MARKS] nvarchar(max) NULL,
    [MBLNO] nvarchar(200) NULL,
    [MEASUREMENT] nvarchar(200) NULL,
    [MESSRS] nvarchar(200) NULL,
    [NO] nvarchar(200) NULL,
    [NOPKGS] decimal(18,4) NULL,
    [OFFICEADDR] nvarchar(max) NULL,
    [ORDNO] nvarchar(200) NULL,
    [PKGS] int NULL,
    [PLACEDELIVERY] nvarchar(200) NULL,
    [PLACEDELIVERYID] nvarchar(200) NULL,
    [PlACERECEIPT] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PORTDISCHARGEID] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [REFNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SERVICE] nvarchar(200) NULL,
    [SIZE] nvarchar(200) NULL,
    [TOTALNO] nvarchar(200) NULL,
    [TYPE] int NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_sub_seaorder_arrival_yard] (
    [DESCRIP] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [YARDCODE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_sub_seaorder_arrivalfee] (
    [Agentid] nvarchar(200) NULL,
    [AMOUNTJPY] decimal(18,4) NULL,
    [AMOUNTUSD] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [FEENAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ORDNO] nvarchar(200) NULL,
    [QUANTITY] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [SORT] int NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[op_sub_seaorder_fee] (
    [AGENTFEE] int NULL,
    [Agentid] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [BILLTYPE] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [Companyid] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [FEEFRT] nvarchar(200) NULL,
    [FEEID] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [QUANTITY] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [SORT] int NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[OpAirn_Freight_Detail] (
    [CARGOGID] varchar(36) NULL,
    [gid] varchar(36) NULL,
    [MINFEE] decimal(18,4) NULL,
    [MINWEIGHT] decimal(18,4) NULL,
    [plan_gid] varchar(36) NULL,
    [PORTDISCHARGEID] nvarchar(200) NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [REMARK_2] nvarchar(max) NULL,
    [REMARK_3] nvarchar(max) NULL,
    [VESSEL] nvarchar(200) NULL,
    [W_10] nvarchar(200) NULL,
    [W_100] nvarchar(200) NULL,
    [W_1000] nvarchar(200) NULL,
    [W_300] nvarchar(200) NULL,
    [W_45] nvarchar(200) NULL,
    [W_5] nvarchar(200) NULL,
    [W_500] nvarchar(200) NULL,
    [W_N] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[OpAirn_FreightPLAN] (
    [AREA] nvarchar(200) NULL,
    [BLTYPE] nvarchar(200) NULL,
    [CUSTCODE] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [ENDDATE] datetime NULL,
    [ENTERDATE] datetime NULL,
    [ENTEROPERATOR] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [INUSE] nvarchar(200) NULL,
    [STARTDATE] datetime NULL,
    [TimeMark] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[Receipt_Doc] (
    [BSNO] nvarchar(200) NULL,
    [Driect_URL] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [URL] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[sys_announce] (
    [CREATEUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[sys_billno_set] (
    [BILLTYPE] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISEDIT] bit NULL DEFAULT (0),
    [OPLBNAME] nvarchar(200) NULL,
    [RULEBLNO] nvarchar(200) NULL,
    [RULEDATETYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[sys_no] (
    [BSNO] nvarchar(200) NULL,
    [ISUSE] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[sys_param_set] (
    [PARAMNAME] nvarchar(200) NULL,
    [PARAMVALUE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[sys_parameter_value] (
    [DISPVALUE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [PARAMDESCRIPTION] nvarchar(max) NULL,
    [PARAMNAME] nvarchar(200) NULL,
    [PARAMTYPE] nvarchar(200) NULL,
    [PARAMVALUE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[sys_profitfieldset] (
    [COMPANYID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [OTCR] decimal(18,4) NULL,
    [OTDR] decimal(18,4) NULL,
    [OTPROFIT] nvarchar(200) NULL,
    [RMBCR] decimal(18,4) NULL,
    [RMBDR] decimal(18,4) NULL,
    [RMBPROFIT] decimal(18,4) NULL,
    [TEU] int NULL,
    [TTLCR] decimal(18,4) NULL,
    [TTLDR] decimal(18,4) NULL,
    [TTLPROFIT] decimal(18,4) NULL,
    [USDCR] decimal(18,4) NULL,
    [USDDR] decimal(18,4) NULL,
    [USDPROFIT] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[sys_queryfield_setting] (
    [FIELDCNAME] nvarchar(200) NULL,
    [FIELDNAME] nvarchar(200) NULL,
    [FIELDTYPE] nvarchar(200) NULL,
    [FORMNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [NESTEDSQL] nvarchar(max) NULL,
    [SORT] int NULL
)
GO

CREATE TABLE [dbo].[sys_report] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [RPTNAME] nvarchar(200) NULL,
    [RPTPROP] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[sys_report_userrange] (
    [COMPANYID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISDEFAULT] bit NULL DEFAULT (0),
    [ISUSE] bit NULL DEFAULT (0),
    [RPTGID] varchar(36) NULL,
    [RPTNAME] nvarchar(200) NULL,
    [RPTPROP] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[sys_update_sql] (
    [GID] varchar(36) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTBYREF] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [REMARKS] nvarchar(max) NULL,
    [SORT] int NULL,
    [SQLTEXT] nvarchar(max) NULL,
    [SQLVER] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[sys_zlset] (
    [COMPANYID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ZL1DAY] int NULL,
    [ZL1NAME] nvarchar(200) NULL,
    [ZL2DAY] int NULL,
    [ZL2NAME] nvarchar(200) NULL,
    [ZL3DAY] int NULL,
    [ZL3NAME] nvarchar(200) NULL,
    [ZL4DAY] int NULL,
    [ZL4NAME] nvarchar(200) NULL,
    [ZL5DAY] int NULL,
    [ZL5NAME] nvarchar(200) NULL,
    [ZL6DAY] int NULL,
    [ZL6NAME] nvarchar(200) NULL,
    [ZL7DAY] int NULL,
    [ZL7NAME] nvarchar(200) NULL,
    [ZL8DAY] int NULL,
    [ZL8NAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tSysBillType] (
    [BillCode] nvarchar(200) NULL,
    [BillGrp] nvarchar(200) NULL,
    [BillHeadTbl] nvarchar(200) NULL,
    [BillName] nvarchar(200) NULL,
    [DateFmt] nvarchar(200) NULL,
    [DayNo] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [IsEmpPrefix] bit NULL DEFAULT (0),
    [IsOrgPrefix] bit NULL DEFAULT (0),
    [IsPrefix] bit NULL DEFAULT (0),
    [IsRule] bit NULL DEFAULT (0),
    [MaxSerial] int NULL,
    [MonthNo] int NULL,
    [NoLength] int NULL,
    [PrefixLen] int NULL,
    [PrefixNo] nvarchar(200) NULL,
    [SerialLen] int NULL,
    [YearNo] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[tSysEnumValue] (
    [Amount_1] nvarchar(200) NULL,
    [Amount_2] nvarchar(200) NULL,
    [CargoQty] decimal(18,4) NULL,
    [ContractNo] nvarchar(200) NULL,
    [Destination] nvarchar(200) NULL,
    [DispIndex] decimal(18,4) NULL,
    [Distance] nvarchar(200) NULL,
    [EnumTypeID] decimal(18,4) NULL,
    [EnumValueID] nvarchar(200) NULL,
    [EnumValueName] nvarchar(200) NULL,
    [EnumValueName_2] nvarchar(200) NULL,
    [ExpDate] datetime NULL,
    [GID] varchar(36) NULL,
    [HZSTATUS] nvarchar(200) NULL,
    [In_Province] nvarchar(200) NULL,
    [IsDefault] bit NULL DEFAULT (0),
    [LangId] decimal(18,4) NULL,
    [MBLNO] nvarchar(200) NULL,
    [OrgCode] nvarchar(200) NULL,
    [Paid_Amount_1] nvarchar(200) NULL,
    [Paid_Amount_2] nvarchar(200) NULL,
    [Pay_Distance] nvarchar(200) NULL,
    [Price_1] nvarchar(200) NULL,
    [Price_2] nvarchar(200) NULL,
    [Remark] nvarchar(max) NULL,
    [Tons] nvarchar(200) NULL,
    [TruckNo] nvarchar(200) NULL,
    [VerNo] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[user_mainmd_set] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [MODULEID] nvarchar(200) NULL,
    [MODULEWIDTH] int NULL,
    [SORT] int NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[user_query_setting] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [FIELDVALUES] nvarchar(200) NULL,
    [FORMNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISSAVEVALUE] bit NULL DEFAULT (0),
    [ISVISIBLE] bit NULL DEFAULT (0),
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[VW_CwCfsTemplate_ModelItem] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [MODELGID] varchar(36) NULL,
    [ITEMGID] varchar(36) NULL,
    [ACCDATE] datetime NULL,
    [QTYLASTBLC] decimal(18,4) NULL,
    [QTYBLC] decimal(18,4) NULL,
    [QTYLASTBLC_S] decimal(18,4) NULL,
    [QTYBLC_S] decimal(18,4) NULL,
    [QTYLASTBLC_H] decimal(18,4) NULL,
    [QTYBLC_H] decimal(18,4) NULL,
    [STARTGID] varchar(36) NULL,
    [CORPID] nvarchar(200) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODELNAME] nvarchar(200) NULL,
    [ISDEFAULT] bit NULL DEFAULT (0),
    [ITEMNAME] nvarchar(200) NULL,
    [LINENUM] int NULL,
    [DETAILED] bit NULL DEFAULT (0),
    [ISALTER] bit NULL DEFAULT (0),
    [PACCGID] varchar(36) NULL,
    [ITEMTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[VW_FEE] (
    [BSNO] nvarchar(200) NULL,
    [OPLB] nvarchar(200) NULL,
    [OPLBNAME] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [CONTRACTNO] nvarchar(200) NULL,
    [ACCDATE] datetime NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [FEETYPE] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [SETTLEMENTNAME] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] nvarchar(200) NULL,
    [QUANTITY] nvarchar(200) NULL,
    [AMOUNTRMB] nvarchar(200) NULL,
    [AMOUNTUSD] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [EXCHANGERATE] nvarchar(200) NULL,
    [TOTALRMB] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SETTLEMENT] nvarchar(200) NULL,
    [INVOICE] nvarchar(200) NULL,
    [INVOICENUM] nvarchar(200) NULL,
    [CHEQUENUM] nvarchar(200) NULL,
    [LINENUM] nvarchar(200) NULL,
    [ENTEROPERATOR] nvarchar(200) NULL,
    [ENTERDATE] datetime NULL,
    [FEESTATUS] nvarchar(200) NULL,
    [VOUALLNO] nvarchar(200) NULL,
    [TAXRATE] nvarchar(200) NULL,
    [TAXUNITPRICE] nvarchar(200) NULL,
    [NOTAXAMOUNT] nvarchar(200) NULL,
    [ACCTAXRATE] nvarchar(200) NULL,
    [AMOUNT] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [HBLNO] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [BSSTATUS] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [DOC] nvarchar(200) NULL,
    [CUSTSERVICE] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [CUSTOMNO2] nvarchar(200) NULL,
    [BSSOURCE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[WMS] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [WMSNO] nvarchar(200) NULL,
    [WMSDATE] datetime NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [WMSOP] nvarchar(200) NULL,
    [STOREMAN] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [ISDELETE] nvarchar(200) NULL,
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [ARCLIENT] nvarchar(200) NULL,
    [TRUCKNAME] nvarchar(200) NULL,
    [LOCKTIME] datetime NULL,
    [LOCKUSER] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GOODSMODEL] nvarchar(200) NULL,
    [CHARGEUNIT] nvarchar(200) NULL,
    [GOODSPACK] nvarchar(200) NULL,
    [GOODSPACKSTOCK] nvarchar(200) NULL,
    [GOODSRKSL] nvarchar(200) NULL,
    [GOODSSTOCK] nvarchar(200) NULL,
    [ARFEE] nvarchar(200) NULL,
    [APFEE] nvarchar(200) NULL,
    [FREESTORAGEPERIOD] nvarchar(200) NULL,
    [ASSOCIATEDNO] nvarchar(200) NULL,
    [BLNO] nvarchar(200) NULL,
    [CONTRACTNO] nvarchar(200) NULL,
    [CLIENTCODEOLD] nvarchar(200) NULL,
    [CLIENTNAMEOLD] nvarchar(200) NULL,
    [STORAGENAME] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [STARTBILLINGDATE] datetime NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [GOODSSTANDARD] nvarchar(200) NULL,
    [GOODSPACKACTUAL] nvarchar(200) NULL,
    [GOODSRKSLACTUAL] nvarchar(200) NULL,
    [FREESTORAGEPERIODAP] nvarchar(200) NULL,
    [STARTBILLINGDATEAP] nvarchar(200) NULL,
    [ISCHANGE] nvarchar(200) NULL,
    [AREANAME] nvarchar(200) NULL,
    [MARKETVALUE] nvarchar(200) NULL,
    [BANKVALUE] nvarchar(200) NULL,
    [BZTCHNO] nvarchar(200) NULL,
    [CLIENTBSNO] nvarchar(200) NULL,
    [CARGO_GID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [AREACODE] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [CLIENTCODE] nvarchar(200) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL,
    [GOODSCODE] nvarchar(200) NULL,
    [GOODSGRADE] nvarchar(200) NULL,
    [GOODSTYPE] nvarchar(200) NULL,
    [ISLOCK] bit NULL DEFAULT (0),
    [KINDPKGS] decimal(18,4) NULL,
    [SEALNO] nvarchar(200) NULL,
    [STACKLOCATION] nvarchar(200) NULL,
    [STORAGECODE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[WMS_IN] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [ASSOCIATEDNO] nvarchar(200) NULL,
    [BLNO] nvarchar(200) NULL,
    [CONTRACTNO] nvarchar(200) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [SEALNO] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [CLIENTCODE] nvarchar(200) NULL,
    [CLIENTNAME] nvarchar(200) NULL,
    [DODATE] datetime NULL,
    [STORAGECODE] nvarchar(200) NULL,
    [STORAGENAME] nvarchar(200) NULL,
    [AREACODE] nvarchar(200) NULL,
    [AREANAME] nvarchar(200) NULL,
    [GOODSCODE] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GOODSTYPE] nvarchar(200) NULL,
    [GOODSMODEL] nvarchar(200) NULL,
    [GOODSSTANDARD] nvarchar(200) NULL,
    [GOODSPACK] nvarchar(200) NULL,
    [CHARGEUNIT] nvarchar(200) NULL,
    [GOODSRKSL] nvarchar(200) NULL,
    [GOODSSTOCK] nvarchar(200) NULL,
    [FREESTORAGEPERIOD] nvarchar(200) NULL,
    [ISLOCK] nvarchar(200) NULL,
    [LOCKTIME] datetime NULL,
    [LOCKUSER] nvarchar(200) NULL,
    [ISDELETE] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [REMARK] nvarchar(max) NULL,
    [GOODSPACKSTOCK] nvarchar(200) NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [GOODSKGS] nvarchar(200) NULL,
    [CLIENTCODEOLD] nvarchar(200) NULL,
    [CLIENTNAMEOLD] nvarchar(200) NULL,
    [ARFEE] nvarchar(200) NULL,
    [APFEE] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL,
    [GOODSTHICKNESS] nvarchar(200) NULL,
    [GOODSWIDTH] nvarchar(200) NULL,
    [GOODSLENGTH] nvarchar(200) NULL,
    [GOODSSLICE] nvarchar(200) NULL,
    [GOODSGRADE] nvarchar(200) NULL,
    [STACKLOCATION] nvarchar(200) NULL,
    [GOODSPACKACTUAL] nvarchar(200) NULL,
    [GOODSRKSLACTUAL] nvarchar(200) NULL,
    [ISCHANGE] nvarchar(200) NULL,
    [MARKETVALUE] nvarchar(200) NULL,
    [BANKVALUE] nvarchar(200) NULL,
    [LINENUM] nvarchar(200) NULL,
    [TRUCKNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[WMS_OUT] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [ASSOCIATEDNO] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [CLIENTGID] varchar(36) NULL,
    [CLIENTCODE] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DODATE] datetime NULL,
    [STORAGECODE] nvarchar(200) NULL,
    [STORAGENAME] nvarchar(200) NULL,
    [AREACODE] nvarchar(200) NULL,
    [AREANAME] nvarchar(200) NULL,
    [GOODSCODE] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GOODSTYPE] nvarchar(200) NULL,
    [GOODSMODEL] nvarchar(200) NULL,
    [GOODSSTANDARD] nvarchar(200) NULL,
    [GOODSPACK] nvarchar(200) NULL,
    [CHARGEUNIT] nvarchar(200) NULL,
    [GOODSPFSL] nvarchar(200) NULL,
    [GOODSOUTFEE] nvarchar(200) NULL,
    [GOODSOUTFEEAP] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [ISDELETE] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [GOODSPACKPFSL] nvarchar(200) NULL,
    [TRUCKNAME] nvarchar(200) NULL,
    [WMSOP] nvarchar(200) NULL,
    [STOREMAN] nvarchar(200) NULL,
    [ISLOCK] nvarchar(200) NULL,
    [LOCKTIME] datetime NULL,
    [LOCKUSER] nvarchar(200) NULL,
    [ARFEE] nvarchar(200) NULL,
    [APFEE] nvarchar(200) NULL,
    [INSPECTIONNO] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CLIENTNAMEOLD] nvarchar(200) NULL,
    [OLDCUSTFEEDATE] datetime NULL,
    [CLIENTBSNO] nvarchar(200) NULL,
    [ARCLIENT] nvarchar(200) NULL,
    [INGIDNEW] nvarchar(200) NULL,
    [VALIDDATE] datetime NULL,
    [TOTALNO] nvarchar(200) NULL,
    [REMARK2] nvarchar(max) NULL,
    [MBLNONEW] nvarchar(200) NULL,
    [ISCHANGE] nvarchar(200) NULL,
    [ARCLIENTWMSOUT] nvarchar(200) NULL,
    [BZTCHNO] nvarchar(200) NULL,
    [ISCOLLECTING] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[wms_out_detail] (
    [APFEE] decimal(18,4) NULL,
    [AREACODE] nvarchar(200) NULL,
    [AREANAME] nvarchar(200) NULL,
    [ARFEE] decimal(18,4) NULL,
    [ASSOCIATEDNO] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [BZTCHNO] nvarchar(200) NULL,
    [CHARGEUNIT] nvarchar(200) NULL,
    [CLIENTCODE] nvarchar(200) NULL,
    [CLIENTGID] varchar(36) NULL,
    [CLIENTNAMEOLD] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DODATE] datetime NULL,
    [ENDBILLINGDATE] datetime NULL,
    [ENDBILLINGDATEAP] datetime NULL,
    [FEEDAYS] int NULL,
    [FEEDAYSAP] int NULL,
    [GID] varchar(36) NULL,
    [GOODSCODE] nvarchar(200) NULL,
    [GOODSGRADE] nvarchar(200) NULL,
    [GOODSMODEL] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GOODSOUTFEE] decimal(18,4) NULL,
    [GOODSOUTFEEAP] decimal(18,4) NULL,
    [GOODSPACK] nvarchar(200) NULL,
    [GOODSPACKPFSL] decimal(18,4) NULL,
    [GOODSPFSL] decimal(18,4) NULL,
    [GOODSSLICE] nvarchar(200) NULL,
    [GOODSSTANDARD] nvarchar(200) NULL,
    [GOODSTYPE] nvarchar(200) NULL,
    [inbsno] nvarchar(200) NULL,
    [ISCHANGE] bit NULL DEFAULT (0),
    [ISLOCK] bit NULL DEFAULT (0),
    [i_BANKVALUE] nvarchar(200) NULL,
    [i_BLNO] nvarchar(200) NULL,
    [i_CUSTOMERNAME] nvarchar(200) NULL,
    [i_GOODSMODEL] nvarchar(200) NULL,
    [i_GOODSNAME] nvarchar(200) NULL,
    [i_GOODSPACKSTOCK] nvarchar(200) NULL,
    [i_GOODSSTOCK] nvarchar(200) NULL,
    [i_ISDELETE] nvarchar(200) NULL,
    [i_MARKETVALUE] nvarchar(200) NULL,
    [i_STARTBILLINGDATE] datetime NULL,
    [i_STARTBILLINGDATEAP] nvarchar(200) NULL,
    [i_WMSDATE] datetime NULL,
    [LOCKTIME] datetime NULL,
    [LOCKUSER] nvarchar(200) NULL,
    [MARKETVALUE] nvarchar(200) NULL,
    [OLDCUSTFEEDATE] datetime NULL,
    [OUTBSNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [STARTBILLINGDATE] datetime NULL,
    [STARTBILLINGDATEAP] datetime NULL,
    [STORAGECODE] nvarchar(200) NULL,
    [STORAGENAME] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[WMS_RATE] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [FEEGRADE] nvarchar(200) NULL,
    [FEESCALE] nvarchar(200) NULL,
    [FEEPRICE] nvarchar(200) NULL,
    [FEEUNIT] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [REMARK] nvarchar(max) NULL,
    [BSNO] nvarchar(200) NULL,
    [ADDPRICE] nvarchar(200) NULL,
    [ENDBILLINGDATE] datetime NULL,
    [RATETYPE] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [ISCHANGE] nvarchar(200) NULL,
    [CAPPRICE] nvarchar(200) NULL,
    [ENDTIME] datetime NULL,
    [FEETYPEREF] nvarchar(200) NULL,
    [STARTTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[wms_settlement_date] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DUIGID] varchar(36) NULL,
    [DUINO] nvarchar(200) NULL,
    [ENDBILLINGDATE] datetime NULL,
    [GID] varchar(36) NULL,
    [GOODSPFSL_OUT] nvarchar(200) NULL,
    [hj_GOODSSTOCK] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [LINKGID] varchar(36) NULL,
    [STARTBILLINGDATE] datetime NULL,
    [TABLENAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[wms_settlement_detail] (
    [ARFEE] decimal(18,4) NULL,
    [BLNO] nvarchar(200) NULL,
    [CHARGEUNIT] nvarchar(200) NULL,
    [CONTRACTNO] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DODATE] datetime NULL,
    [DUIGID] varchar(36) NULL,
    [DUINO] nvarchar(200) NULL,
    [ENDBILLINGDATE] datetime NULL,
    [ENDBILLINGDATE_OUT] nvarchar(200) NULL,
    [FEEDAYS] int NULL,
    [FEEGRADE] int NULL,
    [FEEPRICE] decimal(18,4) NULL,
    [FEESCALE] int NULL,
    [FEETYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GID_LINK] nvarchar(200) NULL,
    [GOODSGRADE] nvarchar(200) NULL,
    [GOODSMODEL] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GOODSOUTFEE] decimal(18,4) NULL,
    [GOODSPACK] nvarchar(200) NULL,
    [GOODSPACKACTUAL] decimal(18,4) NULL,
    [GOODSPACKPFSL] decimal(18,4) NULL,
    [GOODSPACKSTOCK] decimal(18,4) NULL,
    [GOODSPFSL] decimal(18,4) NULL,
    [GOODSRKSL] nvarchar(200) NULL,
    [GOODSRKSLACTUAL] nvarchar(200) NULL,
    [GOODSSTANDARD] nvarchar(200) NULL,
    [GOODSSTOCK] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISLOCK] bit NULL DEFAULT (0),
    [ISMAKEOUT] bit NULL DEFAULT (0),
    [LINENUM] int NULL,
    [LOCKTIME] datetime NULL,
    [LOCKUSER] nvarchar(200) NULL,
    [MAKEOUTTIME] datetime NULL,
    [MAKEOUTUSER] nvarchar(200) NULL,
    [OUTBSNO] nvarchar(200) NULL,
    [OUTFEE] decimal(18,4) NULL,
    [REMARK_OUT] nvarchar(max) NULL,
    [STARTBILLINGDATE] datetime NULL,
    [STARTBILLINGDATE_OUT] nvarchar(200) NULL,
    [STORAGENAME] nvarchar(200) NULL,
    [WMSDATE] datetime NULL,
    [WMSDAYS] int NULL,
    [WMSNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[wms_settlement_detail_rate_detail_temp] (
    [ASSOCIATEDNO] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [ENDBILLINGDATE] datetime NULL,
    [FEEGRADE] int NULL,
    [FEEPRICE] decimal(18,4) NULL,
    [FEESCALE] int NULL,
    [FEETYPE] nvarchar(200) NULL,
    [FEEUNIT] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GOODSPFSL] decimal(18,4) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [OUTFEE] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [STARTBILLINGDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[wms_settlement_detail_temp] (
    [ARFEE] decimal(18,4) NULL,
    [BLNO] nvarchar(200) NULL,
    [CHARGEUNIT] nvarchar(200) NULL,
    [CONTRACTNO] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [DODATE] datetime NULL,
    [DUIGID] varchar(36) NULL,
    [DUINO] nvarchar(200) NULL,
    [ENDBILLINGDATE] datetime NULL,
    [ENDBILLINGDATE_OUT] nvarchar(200) NULL,
    [FEEDAYS] int NULL,
    [FEEGRADE] int NULL,
    [FEEPRICE] decimal(18,4) NULL,
    [FEESCALE] int NULL,
    [FEETYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GID_LINK] nvarchar(200) NULL,
    [GOODSGRADE] nvarchar(200) NULL,
    [GOODSMODEL] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GOODSOUTFEE] decimal(18,4) NULL,
    [GOODSPACK] nvarchar(200) NULL,
    [GOODSPACKACTUAL] decimal(18,4) NULL,
    [GOODSPACKPFSL] decimal(18,4) NULL,
    [GOODSPACKSTOCK] decimal(18,4) NULL,
    [GOODSPFSL] decimal(18,4) NULL,
    [GOODSRKSL] nvarchar(200) NULL,
    [GOODSRKSLACTUAL] nvarchar(200) NULL,
    [GOODSSTANDARD] nvarchar(200) NULL,
    [GOODSSTOCK] nvarchar(200) NULL,
    [ISMAKEOUT] bit NULL DEFAULT (0),
    [LINENUM] int NULL,
    [MAKEOUTTIME] datetime NULL,
    [MAKEOUTUSER] nvarchar(200) NULL,
    [OUTBSNO] nvarchar(200) NULL,
    [OUTFEE] decimal(18,4) NULL,
    [REMARK_OUT] nvarchar(max) NULL,
    [STARTBILLINGDATE] datetime NULL,
    [STARTBILLINGDATE_OUT] nvarchar(200) NULL,
    [STORAGENAME] nvarchar(200) NULL,
    [WMSDATE] datetime NULL,
    [WMSDAYS] int NULL,
    [WMSNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[wms_settlement_list] (
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DUINO] nvarchar(200) NULL,
    [ENDBILLINGDATE] datetime NULL,
    [gid] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISLOCK] bit NULL DEFAULT (0),
    [ISMAKEOUT] bit NULL DEFAULT (0),
    [LOCKTIME] datetime NULL,
    [LOCKUSER] nvarchar(200) NULL,
    [MAKEOUTTIME] datetime NULL,
    [MAKEOUTUSER] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [STARTBILLINGDATE] datetime NULL
)
GO

CREATE TABLE [dbo].[wmsPrice] (
    [CUSTOMERNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [PRICEDATE] datetime NULL,
    [PRICE_PAY] nvarchar(200) NULL,
    [PRICE_RECV] nvarchar(200) NULL,
    [remark] nvarchar(max) NULL
)
GO
