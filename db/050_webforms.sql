-- The WebForms pages' data layer (EntityDA): the tables its SQL reads and writes.

CREATE TABLE [dbo].[action_role] (
    [ACTIONID] nvarchar(200) NULL,
    [ROLEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[attribute] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DEFAULTVALUE] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [SORT] int NULL,
    [STATE] int NULL,
    [TYPEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[attribute_type] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [SORT] int NULL
)
GO

CREATE TABLE [dbo].[ch_fee_advance_payment_detail] (
    [BILLNO] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DOAMOUNT] decimal(18,4) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISFINISH] bit NULL DEFAULT (0),
    [LINKGID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [SETTLEBILLNO] nvarchar(200) NULL,
    [SETTLELINKGID] varchar(36) NULL,
    [SETTLETIME] datetime NULL,
    [SETTLEUSER] nvarchar(200) NULL,
    [VOUCHERNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_invoicebooks] (
    [APPLYTIME] datetime NULL,
    [BILLNO] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [INVOICECODE] nvarchar(200) NULL,
    [INVOICENUMEND] nvarchar(200) NULL,
    [INVOICENUMSTART] nvarchar(200) NULL,
    [INVOICETOTAL] int NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISLOCK] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [TYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_invoiceitems] (
    [APPLYTIME] datetime NULL,
    [BILLNO] nvarchar(200) NULL,
    [BOOKID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [INVOICENUM] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISLOCK] bit NULL DEFAULT (0),
    [ISMAKEOUT] bit NULL DEFAULT (0),
    [MAKEOUTTIME] datetime NULL,
    [MAKEOUTUSER] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_invoiceverification] (
    [AMOUNT] decimal(18,4) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DOAMOUNT] decimal(18,4) NULL,
    [GID] varchar(36) NULL,
    [INVOICEID] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [SETTLEMENTID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_modify] (
    [AccTaxRate] decimal(18,4) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [APPLYSTATUS] int NULL,
    [APPLYTIME] datetime NULL,
    [APPLYTYPE] int NULL,
    [APPLYUSER] nvarchar(200) NULL,
    [Auditoperator] nvarchar(200) NULL,
    [Auditoperatorref] nvarchar(200) NULL,
    [AUDITTIME] datetime NULL,
    [AUDITUSER] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [ChequeNum] decimal(18,4) NULL,
    [COMMISSIONRATE] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DebitNo] nvarchar(200) NULL,
    [EnteroPerator] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [FEEID] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [FRT] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GROUPID] int NULL,
    [INPUTMODE] nvarchar(200) NULL,
    [InvoiceNum] decimal(18,4) NULL,
    [ISADVANCEDPAY] bit NULL DEFAULT (0),
    [IsCrmOrderFee] bit NULL DEFAULT (0),
    [IsDebit] bit NULL DEFAULT (0),
    [IsInvoice] bit NULL DEFAULT (0),
    [IsOpen] bit NULL DEFAULT (0),
    [MODIFIEDUSER] varchar(36) NULL,
    [NoTaxAmount] decimal(18,4) NULL,
    [QUANTITY] decimal(18,4) NULL,
    [REASON] nvarchar(max) NULL,
    [REMARK] nvarchar(max) NULL,
    [TaxRate] decimal(18,4) NULL,
    [TaxUnitPrice] decimal(18,4) NULL,
    [TYPE] int NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL,
    [WmsOutBsNo] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_recvamount] (
    [ACCOUNT] nvarchar(200) NULL,
    [BANK] nvarchar(200) NULL,
    [BILLNO] nvarchar(200) NULL,
    [CLIENTID] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [DOAMOUNT] decimal(18,4) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISFINISH] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NO] nvarchar(200) NULL,
    [RECVAMOUNT] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [SETTLETIME] datetime NULL,
    [SETTLETYPE] int NULL,
    [SETTLEUSER] nvarchar(200) NULL,
    [VOUCHERNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_settle_link] (
    [RELATIONSUBID] nvarchar(200) NULL,
    [RMB] nvarchar(200) NULL,
    [SETTLEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_verification] (
    [BILLNO] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [RECVAMOUNTID] nvarchar(200) NULL,
    [SETTLETIME] datetime NULL,
    [SETTLEUSER] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_bsstatus] (
    [BSSTATUS] nvarchar(200) NULL,
    [BSTYPE] int NULL,
    [COLOR] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_ctn] (
    [AFRCODE] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [CEXPLAIN] nvarchar(max) NULL,
    [CTN] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL,
    [CTNID] nvarchar(200) NULL,
    [CTNNUM] decimal(18,4) NULL,
    [CTNSIZE] nvarchar(200) NULL,
    [CTNTYPE] nvarchar(200) NULL,
    [CTNWEIGHT] decimal(18,4) NULL,
    [EDICODE] nvarchar(200) NULL,
    [EEXPLAIN] nvarchar(max) NULL,
    [KGS] decimal(18,4) NULL,
    [NETWEIGHT] decimal(18,4) NULL,
    [PKGS] decimal(18,4) NULL,
    [STATUS] nvarchar(200) NULL,
    [TEU] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[code_ctn_disp] (
    [CNT1] nvarchar(200) NULL,
    [CNT10] nvarchar(200) NULL,
    [CNT2] nvarchar(200) NULL,
    [CNT3] nvarchar(200) NULL,
    [CNT4] nvarchar(200) NULL,
    [CNT5] nvarchar(200) NULL,
    [CNT6] nvarchar(200) NULL,
    [CNT7] nvarchar(200) NULL,
    [CNT8] nvarchar(200) NULL,
    [CNT9] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [ID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_ctn_kind] (
    [CTNKINDCODE] nvarchar(200) NULL,
    [CTNKINDNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_currency] (
    [CODENAME] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [currid] nvarchar(200) NULL,
    [DEFAULTRATE] decimal(18,4) NULL,
    [DEPTNAME] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [FINANCESOFTCODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [VOUNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_fee] (
    [bsno] nvarchar(200) NULL,
    [CODE] nvarchar(200) NULL,
    [CODEANDNAME] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DEFAULTCREDIT] int NULL,
    [DEFAULTCURR] nvarchar(200) NULL,
    [DEFAULTDEBIT] int NULL,
    [DEFAULTUNIT] int NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [FEECODE] nvarchar(200) NULL,
    [FEEGROUP] nvarchar(200) NULL,
    [feestatus] int NULL,
    [FEETYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISAIR] bit NULL DEFAULT (0),
    [ISSEA] bit NULL DEFAULT (0),
    [ISTRUCKING] bit NULL DEFAULT (0),
    [ISTRUCKINGFIXED] bit NULL DEFAULT (0),
    [ISWMS] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [RMB] nvarchar(200) NULL,
    [YF] decimal(18,4) NULL,
    [ys] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[code_fee_color] (
    [COLOR] nvarchar(200) NULL,
    [FEESTATU] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_fee_group] (
    [FEEGROUPCODE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_fill_serialno] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [SERIALNO] nvarchar(200) NULL,
    [TABLENAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_frt] (
    [EDICODE] nvarchar(200) NULL,
    [FEID] nvarchar(200) NULL,
    [FRT] nvarchar(200) NULL,
    [FRTCNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_goods] (
    [APOUTRATE] decimal(18,4) NULL,
    [APRATE] decimal(18,4) NULL,
    [AROUTRATE] decimal(18,4) NULL,
    [ARRATE] decimal(18,4) NULL,
    [DESCRIP] nvarchar(max) NULL,
    [EDICODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GOODCODE] nvarchar(200) NULL,
    [GOODNAME] nvarchar(200) NULL,
    [GoodsTypeGID] varchar(36) NULL,
    [ISSTOP] bit NULL DEFAULT (0),
    [STORAGENAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_goods_detail] (
    [GID] varchar(36) NULL,
    [GOODCODE] nvarchar(200) NULL,
    [GOODNAME] nvarchar(200) NULL,
    [GOODSDETAILNAME] nvarchar(max) NULL,
    [LINKGID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[Code_GoodsType] (
    [Description] nvarchar(max) NULL,
    [gid] varchar(36) NULL,
    [GoodsTypeCode] nvarchar(200) NULL,
    [GoodsTypeName] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_lanes] (
    [BSNO] nvarchar(200) NULL,
    [CLASS] nvarchar(200) NULL,
    [CODE] nvarchar(200) NULL,
    [CTN] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [EDICODE] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [FREIGHT] decimal(18,4) NULL,
    [gid] varchar(36) NULL,
    [LANE] nvarchar(200) NULL,
    [LANEEN] nvarchar(200) NULL,
    [LANEID] nvarchar(200) NULL,
    [MARKS] nvarchar(max) NULL,
    [MBLNO] nvarchar(200) NULL,
    [NOTIFYPARTY] nvarchar(max) NULL,
    [PO] nvarchar(200) NULL,
    [PORT] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [SHIPPER] nvarchar(max) NULL,
    [VESSEL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_loadport] (
    [CNAME] nvarchar(200) NULL,
    [EDICODE] nvarchar(200) NULL,
    [PORT] nvarchar(200) NULL,
    [PORTID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_owefee_module] (
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [MODULENAME] nvarchar(200) NULL,
    [TABLENAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_owefee_module_detail] (
    [FIELDNAME] nvarchar(200) NULL,
    [FIELDS] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISFEEFIELD] bit NULL DEFAULT (0),
    [LINKGID] varchar(36) NULL,
    [SORT] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_owefee_module_detail_fee] (
    [FIELDNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LINKGID] varchar(36) NULL,
    [SORT] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_package] (
    [AFRCODE] nvarchar(200) NULL,
    [CEXPLAIN] nvarchar(max) NULL,
    [EDICODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [PKGS] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[code_rule] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISALLOWEDITS] bit NULL DEFAULT (0),
    [ISCLEAREDINEARLY] bit NULL DEFAULT (0),
    [ISCOMPANY] bit NULL DEFAULT (0),
    [ISDEPT] bit NULL DEFAULT (0),
    [ISFILLSERIALNO] bit NULL DEFAULT (0),
    [ISSTARTUSING] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [RULECONTENT] nvarchar(max) NULL,
    [RULEDATE] datetime NULL,
    [RULENAME] nvarchar(200) NULL,
    [RULENOLENGTH] nvarchar(200) NULL,
    [RULENOSTART] nvarchar(200) NULL,
    [RULETYPE] int NULL,
    [RULEYEAR] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_rule_no] (
    [RULEBLNO] nvarchar(200) NULL,
    [RULECODE] nvarchar(200) NULL,
    [RULEDATETYPE] nvarchar(200) NULL,
    [RULENAME] nvarchar(200) NULL,
    [RULETYPE] int NULL
)
GO

CREATE TABLE [dbo].[code_service] (
    [GID] varchar(36) NULL,
    [SERVICE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_source] (
    [CORPID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [SOURCEID] nvarchar(200) NULL,
    [SOURCENAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_source_detail] (
    [GID] varchar(36) NULL,
    [SOURCEDETAIL] nvarchar(max) NULL,
    [SOURCEDETAILID] nvarchar(max) NULL,
    [SOURCEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_stlmode] (
    [FINANCESOFTCODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [STLCODE] nvarchar(200) NULL,
    [STLNAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_Template] (
    [TEMPLATE] nvarchar(200) NULL,
    [TEMPLATEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_vessel] (
    [CARRIER] nvarchar(200) NULL,
    [CNAME] nvarchar(200) NULL,
    [EDICODE] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VSID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_voyno] (
    [BLORDERNO] nvarchar(200) NULL,
    [CLOSINGDATE] datetime NULL,
    [CORPID] nvarchar(200) NULL,
    [ENTREPORT] nvarchar(200) NULL,
    [ETA] datetime NULL,
    [ETD] datetime NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VESSELID] nvarchar(200) NULL,
    [VOID] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL,
    [VSID] nvarchar(200) NULL,
    [YARDID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[company_attribute] (
    [ATTRIBUTEID] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [VALUE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[crm_info_client] (
    [NAME] nvarchar(200) NULL,
    [STATUS] int NULL,
    [ISOFFICIAL] bit NULL DEFAULT (0),
    [BLCONTENT] nvarchar(max) NULL,
    [BillRises1] nvarchar(200) NULL,
    [BillRises2] nvarchar(200) NULL,
    [RMBBillRises] nvarchar(200) NULL,
    [RMBBank] nvarchar(200) NULL,
    [RMBAccount] nvarchar(200) NULL,
    [RMBOnlineNO] nvarchar(200) NULL,
    [USDBillRises] nvarchar(200) NULL,
    [USDBank] nvarchar(200) NULL,
    [USDAccount] nvarchar(200) NULL,
    [USDOnlineNO] nvarchar(200) NULL,
    [CustomAttributes1] nvarchar(200) NULL,
    [CustomAttributes2] nvarchar(200) NULL,
    [USDExchangeRate] decimal(18,4) NULL,
    [ADDR] nvarchar(max) NULL,
    [AREA] nvarchar(200) NULL,
    [CHIEF] nvarchar(200) NULL,
    [clientid] nvarchar(200) NULL,
    [CODENAME] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CTNNUM] decimal(18,4) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [EMAIL] nvarchar(200) NULL,
    [EnFullName] nvarchar(200) NULL,
    [ENFULLNAME2] nvarchar(200) NULL,
    [ENFULLNAME3] nvarchar(200) NULL,
    [FAX] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [IMAGEURL] nvarchar(max) NULL,
    [IMAGEURL2] nvarchar(max) NULL,
    [ISJHCU] int NULL,
    [ISLANE1] bit NULL DEFAULT (0),
    [ISLANE10] bit NULL DEFAULT (0),
    [ISLANE11] bit NULL DEFAULT (0),
    [ISLANE12] bit NULL DEFAULT (0),
    [ISLANE13] bit NULL DEFAULT (0),
    [ISLANE2] bit NULL DEFAULT (0),
    [ISLANE3] bit NULL DEFAULT (0),
    [ISLANE4] bit NULL DEFAULT (0),
    [ISLANE5] bit NULL DEFAULT (0),
    [ISLANE6] bit NULL DEFAULT (0),
    [ISLANE7] bit NULL DEFAULT (0),
    [ISLANE8] bit NULL DEFAULT (0),
    [ISLANE9] bit NULL DEFAULT (0),
    [issaleman] bit NULL DEFAULT (0),
    [ISSHARE] bit NULL DEFAULT (0),
    [LANE] nvarchar(200) NULL,
    [LINKID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [OPNAME] nvarchar(200) NULL,
    [OPTIME] datetime NULL,
    [PRODUCT] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [SALE] nvarchar(200) NULL,
    [script] int NULL,
    [SHORTNAME] nvarchar(200) NULL,
    [STLNAME] nvarchar(200) NULL,
    [TEL] nvarchar(200) NULL,
    [WEB] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[crm_info_client_visit] (
    [DESCRIPTION] nvarchar(200) NULL,
    [CLIENTGID] varchar(36) NULL,
    [CONTACTNAME] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [INBSNO] nvarchar(200) NULL,
    [ISLOCK] bit NULL DEFAULT (0),
    [LOCKTIME] datetime NULL,
    [LOCKUSER] nvarchar(200) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NEXTACTION] nvarchar(200) NULL,
    [NEXTCONTENT] nvarchar(max) NULL,
    [NEXTDATE] datetime NULL,
    [SALE] nvarchar(200) NULL,
    [SHORTNAME] nvarchar(200) NULL,
    [VISITCONTENT] nvarchar(max) NULL,
    [VISITDATE] datetime NULL,
    [VISITWAY] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[crm_info_client_visit_in] (
    [gid] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[crm_info_faq] (
    [CLIENTGID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [FAQREPLYMAN] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISPROBLEM] bit NULL DEFAULT (0),
    [ISTYPE] bit NULL DEFAULT (0),
    [PROBLEMCONTENT] nvarchar(max) NULL,
    [PROBLEMGID] varchar(36) NULL,
    [PROBLEMTITLE] nvarchar(200) NULL,
    [PROBLEMTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[crm_orderfee] (
    [AMOUNT] decimal(18,4) NULL,
    [AUDITDATE] datetime NULL,
    [AUDITOPERATOR] nvarchar(200) NULL,
    [AUDITSTATUS] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [COMMISSIONRATE] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CUSTOMERTYPE] nvarchar(200) NULL,
    [DEBITNO] nvarchar(200) NULL,
    [ENTERDATE] datetime NULL,
    [ENTEROPERATOR] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [FEEDESCRIPTION] nvarchar(max) NULL,
    [FEEFRT] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [FEESTATUS] int NULL,
    [FEETYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [INVOICE] decimal(18,4) NULL,
    [ISADVANCEDPAY] bit NULL DEFAULT (0),
    [ISDEBIT] bit NULL DEFAULT (0),
    [ISINVOICE] bit NULL DEFAULT (0),
    [ISOPEN] bit NULL DEFAULT (0),
    [ISSUBMIT2FEE] decimal(18,4) NULL,
    [ORDERAMOUNT] decimal(18,4) NULL,
    [ORDERINVOICE] decimal(18,4) NULL,
    [QUANTITY] decimal(18,4) NULL,
    [REASON] nvarchar(max) NULL,
    [REMARK] nvarchar(max) NULL,
    [SETTLEMENT] decimal(18,4) NULL,
    [SORT] nvarchar(200) NULL,
    [SUBMITDATE] datetime NULL,
    [UNIT] decimal(18,4) NULL,
    [UNITPRICE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[crm_price_carrier] (
    [20GP0] decimal(18,4) NULL,
    [20GP1] decimal(18,4) NULL,
    [20GP2] decimal(18,4) NULL,
    [20GP3] decimal(18,4) NULL,
    [20RS0] decimal(18,4) NULL,
    [20RS1] decimal(18,4) NULL,
    [20RS2] decimal(18,4) NULL,
    [20RS3] decimal(18,4) NULL,
    [40GP0] decimal(18,4) NULL,
    [40GP1] decimal(18,4) NULL,
    [40GP2] decimal(18,4) NULL,
    [40GP3] decimal(18,4) NULL,
    [40HQ0] decimal(18,4) NULL,
    [40HQ1] decimal(18,4) NULL,
    [40HQ2] decimal(18,4) NULL,
    [40HQ3] decimal(18,4) NULL,
    [40NOR0] decimal(18,4) NULL,
    [40NOR1] decimal(18,4) NULL,
    [40NOR2] decimal(18,4) NULL,
    [40NOR3] decimal(18,4) NULL,
    [40RH0] decimal(18,4) NULL,
    [40RH1] decimal(18,4) NULL,
    [40RH2] decimal(18,4) NULL,
    [40RH3] decimal(18,4) NULL,
    [45HQ0] decimal(18,4) NULL,
    [45HQ1] decimal(18,4) NULL,
    [45HQ2] decimal(18,4) NULL,
    [45HQ3] decimal(18,4) NULL,
    [AG20GP] decimal(18,4) NULL,
    [AG20RS] decimal(18,4) NULL,
    [AG40GP] decimal(18,4) NULL,
    [AG40HQ] decimal(18,4) NULL,
    [AG40NOR] decimal(18,4) NULL,
    [AG40RH] decimal(18,4) NULL,
    [AG45HQ] decimal(18,4) NULL,
    [BAF20GP] decimal(18,4) NULL,
    [BAF20RS] decimal(18,4) NULL,
    [BAF40GP] decimal(18,4) NULL,
    [BAF40HQ] decimal(18,4) NULL,
    [BAF40NOR] decimal(18,4) NULL,
    [BAF40RH] decimal(18,4) NULL,
    [BAF45HQ] decimal(18,4) NULL,
    [BOOKINGFEE] nvarchar(200) NULL,
    [CAF20GP] decimal(18,4) NULL,
    [CAF20RS] decimal(18,4) NULL,
    [CAF40GP] decimal(18,4) NULL,
    [CAF40HQ] decimal(18,4) NULL,
    [CAF40NOR] decimal(18,4) NULL,
    [CAF40RH] decimal(18,4) NULL,
    [CAF45HQ] decimal(18,4) NULL,
    [CARRIER] nvarchar(200) NULL,
    [CARRIERCN] nvarchar(200) NULL,
    [CARRIERLANE] nvarchar(200) NULL,
    [CHINA] nvarchar(200) NULL,
    [CISF] nvarchar(200) NULL,
    [COMMODITY] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CTNFEE] nvarchar(200) NULL,
    [CUSCLSG] nvarchar(200) NULL,
    [CYCLSG] nvarchar(200) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [EFFECTIVEDATE] datetime NULL,
    [ETD] nvarchar(200) NULL,
    [FCL] nvarchar(200) NULL,
    [FILEFEE] nvarchar(200) NULL,
    [FORWARDER] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GRI20GP] decimal(18,4) NULL,
    [GRI20RS] decimal(18,4) NULL,
    [GRI40GP] decimal(18,4) NULL,
    [GRI40HQ] decimal(18,4) NULL,
    [GRI40NOR] decimal(18,4) NULL,
    [GRI40RH] decimal(18,4) NULL,
    [GRI45HQ] decimal(18,4) NULL,
    [INLAND20GP] decimal(18,4) NULL,
    [INLAND20RS] decimal(18,4) NULL,
    [INLAND40GP] decimal(18,4) NULL,
    [INLAND40HQ] decimal(18,4) NULL,
    [INLAND40NOR] decimal(18,4) NULL,
    [INLAND40RH] decimal(18,4) NULL,
    [INLAND45HQ] decimal(18,4) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [ISISSUE] bit NULL DEFAULT (0),
    [ISPS20GP] decimal(18,4) NULL,
    [ISPS20RS] decimal(18,4) NULL,
    [ISPS40GP] decimal(18,4) NULL,
    [ISPS40HQ] decimal(18,4) NULL,
    [ISPS40NOR] decimal(18,4) NULL,
    [ISPS40RH] decimal(18,4) NULL,
    [ISPS45HQ] decimal(18,4) NULL,
    [LANE] nvarchar(200) NULL,
    [LCLCOST] nvarchar(200) NULL,
    [LCLPRICE] nvarchar(200) NULL,
    [LINKGID] varchar(36) NULL,
    [LOCKFLAG] bit NULL DEFAULT (0),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFYTIME] datetime NULL,
    [NAMEAC] nvarchar(200) NULL,
    [OF20GP] decimal(18,4) NULL,
    [OF20RS] decimal(18,4) NULL,
    [OF40GP] decimal(18,4) NULL,
    [OF40HQ] decimal(18,4) NULL,
    [OF40NOR] decimal(18,4) NULL,
    [OF40RH] decimal(18,4) NULL,
    [OF45HQ] decimal(18,4) NULL,
    [OWS] nvarchar(200) NULL,
    [PIRICEVIAPORT] nvarchar(200) NULL,
    [POC] nvarchar(200) NULL,
    [PODLOAD] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PROFIT20GP1] decimal(18,4) NULL,
    [PROFIT20GP2] nvarchar(200) NULL,
    [PROFIT20GP3] nvarchar(200) NULL,
    [PROFIT20RS1] decimal(18,4) NULL,
    [PROFIT20RS2] decimal(18,4) NULL,
    [PROFIT20RS3] decimal(18,4) NULL,
    [PROFIT40GP1] decimal(18,4) NULL,
    [PROFIT40GP2] nvarchar(200) NULL,
    [PROFIT40GP3] nvarchar(200) NULL,
    [PROFIT40HQ1] decimal(18,4) NULL,
    [PROFIT40HQ2] nvarchar(200) NULL,
    [PROFIT40HQ3] nvarchar(200) NULL,
    [PROFIT40NOR1] decimal(18,4) NULL,
    [PROFIT40NOR2] decimal(18,4) NULL,
    [PROFIT40NOR3] decimal(18,4) NULL,
    [PROFIT40RH1] decimal(18,4) NULL,
    [PROFIT40RH2] decimal(18,4) NULL,
    [PROFIT40RH3] decimal(18,4) NULL,
    [PROFIT45HQ1] decimal(18,4) NULL,
    [PROFIT45HQ2] nvarchar(200) NULL,
    [PROFIT45HQ3] nvarchar(200) NULL,
    [PSS20GP] decimal(18,4) NULL,
    [PSS20RS] decimal(18,4) NULL,
    [PSS40GP] decimal(18,4) NULL,
    [PSS40HQ] decimal(18,4) NULL,
    [PSS40NOR] decimal(18,4) NULL,
    [PSS40RH] decimal(18,4) NULL,
    [PSS45HQ] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [REMARK2] nvarchar(max) NULL,
    [SC] nvarchar(200) NULL,
    [SHANGHAI] nvarchar(200) NULL,
    [SICUT] nvarchar(200) NULL,
    [SVC] nvarchar(200) NULL,
    [SZ20GP] decimal(18,4) NULL,
    [SZ20RS] decimal(18,4) NULL,
    [SZ40GP] decimal(18,4) NULL,
    [SZ40HQ] decimal(18,4) NULL,
    [SZ40NOR] decimal(18,4) NULL,
    [SZ40RH] decimal(18,4) NULL,
    [SZ45HQ] decimal(18,4) NULL,
    [THCFEE] nvarchar(200) NULL,
    [TT] nvarchar(200) NULL,
    [TYPE] nvarchar(200) NULL,
    [VALIDDATE] datetime NULL,
    [VIA] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[crm_price_carrier_log] (
    [CARRIER] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LANE] nvarchar(200) NULL,
    [LOGTIME] datetime NULL,
    [PODLOAD] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [TYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[crm_proxy_mail] (
    [BEGINTIME] datetime NULL,
    [CONTENTS] nvarchar(max) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [ENDTIME] datetime NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISISSUE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [TITLE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[cw_accitems] (
    [ACCID] nvarchar(200) NULL,
    [ACCNAME] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [DC] nvarchar(200) NULL,
    [DETAILED] int NULL,
    [GID] varchar(36) NULL,
    [INVOICENO] nvarchar(200) NULL,
    [ISCORPACC] bit NULL DEFAULT (0),
    [ISDEPTACC] bit NULL DEFAULT (0),
    [ISEMPLACC] bit NULL DEFAULT (0),
    [ISFCY] bit NULL DEFAULT (0),
    [ISITEMACC] bit NULL DEFAULT (0),
    [MBLNO] nvarchar(200) NULL,
    [OPLBNAME_HD] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[cw_vouitems_gl_rpt_temp] (
    [ACCGID] varchar(36) NULL,
    [ACCID] nvarchar(200) NULL,
    [ACCNAME] nvarchar(200) NULL,
    [BLC] decimal(18,4) NULL,
    [CB] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CR] decimal(18,4) NULL,
    [CREATEUSER] varchar(36) NULL,
    [DC] nvarchar(200) NULL,
    [DR] decimal(18,4) NULL,
    [EXPLAN] nvarchar(200) NULL,
    [FZ] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GT] nvarchar(200) NULL,
    [PACCGID] varchar(36) NULL,
    [QY] nvarchar(200) NULL,
    [SY] nvarchar(200) NULL,
    [VKNO] nvarchar(200) NULL,
    [VOUDATE] datetime NULL,
    [VOUNO] nvarchar(200) NULL,
    [ZC] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[eb_custreg] (
    [ADDR] nvarchar(max) NULL,
    [AUDITDATE] datetime NULL,
    [AUDITOPERATOR] nvarchar(200) NULL,
    [CLIENTGID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [EMAIL] nvarchar(200) NULL,
    [Gid] varchar(36) NULL DEFAULT (newid()),
    [ISAUDIT] bit NULL DEFAULT (0),
    [loginname] nvarchar(200) NULL,
    [LOGINPASSWORD] nvarchar(200) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MSN] nvarchar(200) NULL,
    [QQ] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [TEL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[eb_pricequery] (
    [20GP] nvarchar(200) NULL,
    [20RS] nvarchar(200) NULL,
    [40GP] nvarchar(200) NULL,
    [40HQ] nvarchar(200) NULL,
    [40NOR] nvarchar(200) NULL,
    [40RH] nvarchar(200) NULL,
    [45HQ] nvarchar(200) NULL,
    [BOOKINGFEE] decimal(18,4) NULL,
    [CARRIER] nvarchar(200) NULL,
    [CARRIERCN] nvarchar(200) NULL,
    [CARRIERLANE] nvarchar(200) NULL,
    [CISF] nvarchar(200) NULL,
    [COMMODITY] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CTNFEE] decimal(18,4) NULL,
    [CUSCLSG] nvarchar(200) NULL,
    [CYCLSG] nvarchar(200) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [D_20GP] decimal(18,4) NULL,
    [D_20RS] decimal(18,4) NULL,
    [D_40GP] decimal(18,4) NULL,
    [D_40HQ] decimal(18,4) NULL,
    [D_40NOR] decimal(18,4) NULL,
    [D_40RH] decimal(18,4) NULL,
    [D_45HQ] decimal(18,4) NULL,
    [EFFECTIVEDATE] datetime NULL,
    [ETD] datetime NULL,
    [FCL] nvarchar(200) NULL,
    [FILEFEE] decimal(18,4) NULL,
    [FORWARDER] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [LANE] nvarchar(200) NULL,
    [LCLPRICE] decimal(18,4) NULL,
    [LEVEL] nvarchar(200) NULL,
    [LINKGID] varchar(36) NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFYTIME] datetime NULL,
    [NAMEAC] nvarchar(200) NULL,
    [OWS] nvarchar(200) NULL,
    [PIRICEVIAPORT] nvarchar(200) NULL,
    [POC] nvarchar(200) NULL,
    [PODLOAD] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [REMARK2] nvarchar(max) NULL,
    [SC] nvarchar(200) NULL,
    [SICUT] nvarchar(200) NULL,
    [SVC] nvarchar(200) NULL,
    [THCFEE] decimal(18,4) NULL,
    [TT] nvarchar(200) NULL,
    [TYPE] nvarchar(200) NULL,
    [VALIDDATE] datetime NULL,
    [VIA] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[info_client_share] (
    [clientid] nvarchar(200) NULL,
    [companyid] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISMASTER] bit NULL DEFAULT (0),
    [ISSHARE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[op_blissue] (
    [BLNAME] nvarchar(200) NULL,
    [BLNO] nvarchar(200) NULL,
    [BLORDERNO] nvarchar(200) NULL,
    [BLSTATUS] nvarchar(200) NULL,
    [BSINKNO] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [DElFLAG] bit NULL DEFAULT (0),
    [EXPRESSCORP] nvarchar(200) NULL,
    [EXPRESSNO] nvarchar(200) NULL,
    [ID] nvarchar(200) NULL,
    [ISADD] bit NULL DEFAULT (0),
    [ISSUETYPE] nvarchar(200) NULL,
    [OPNAME] nvarchar(200) NULL,
    [OPTIME] datetime NULL,
    [PAYRMB] decimal(18,4) NULL,
    [PAYTIME] datetime NULL,
    [PAYUSD] decimal(18,4) NULL,
    [PUTSINGLE] nvarchar(200) NULL,
    [PUTSINGLETIME] datetime NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[op_blissuelist] (
    [BSNO] nvarchar(200) NULL,
    [DElFLAG] bit NULL DEFAULT (0),
    [OPNAME] nvarchar(200) NULL,
    [OPTIME] datetime NULL,
    [VESSEL] nvarchar(200) NULL,
    [VESSEL_VOYNO] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_brinolor] (
    [ACCDATE] varchar(20) NULL,
    [BSNO] nvarchar(200) NULL,
    [bsstatus] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [FEESTATUS] int NULL,
    [INPUTBY] nvarchar(200) NULL,
    [INPUTTIME] datetime NULL,
    [MBLNO] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_ctn_truck] (
    [CTN_ID] varchar(36) NULL,
    [gid] varchar(36) NULL,
    [ISTEAMSTATUS] bit NULL DEFAULT (0),
    [LE_ID] varchar(36) NULL,
    [TEAMTYPE] int NULL
)
GO

CREATE TABLE [dbo].[op_custom_manifest] (
    [Agent] nvarchar(200) NULL,
    [BsStatus] nvarchar(200) NULL,
    [Carrier] nvarchar(200) NULL,
    [CHANGEREASON1] nvarchar(max) NULL,
    [CHANGEREASON2] nvarchar(max) NULL,
    [CHANGEREASON3] nvarchar(max) NULL,
    [CONSIGNEE] nvarchar(max) NULL,
    [CONSIGNEEADDR] nvarchar(max) NULL,
    [CONSIGNEECITY] nvarchar(max) NULL,
    [CONSIGNEEPOST] nvarchar(max) NULL,
    [CONSIGNEEPRIVEID] nvarchar(max) NULL,
    [CONSIGNEEPRIVENAME] nvarchar(max) NULL,
    [CONSINGEECOUNTRY] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [ErrorText] nvarchar(max) NULL,
    [ETADATETIME] datetime NULL,
    [ETDDATETIME] datetime NULL,
    [FREIGHTPAYMENT] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GOODCONSIGNEPLACE] nvarchar(200) NULL,
    [GROSSWEIGHT] decimal(18,4) NULL,
    [HBLNO] nvarchar(200) NULL,
    [KGS] decimal(18,4) NULL,
    [KINDPKGS] decimal(18,4) NULL,
    [LOADPORTDATE] datetime NULL,
    [LOADPORTID] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [NOTIFYPARTY] nvarchar(max) NULL,
    [NOTIFYPARTYADDR] nvarchar(max) NULL,
    [NOTIFYPARTYCITY] nvarchar(max) NULL,
    [NOTIFYPARTYCOUNTRY] nvarchar(max) NULL,
    [NOTIFYPARTYPOST] nvarchar(max) NULL,
    [NOTIFYPARTYPRIVEID] nvarchar(max) NULL,
    [NOTIFYPARTYPRIVENAME] nvarchar(max) NULL,
    [PKGS] decimal(18,4) NULL,
    [PORTDISCHAGEID] nvarchar(200) NULL,
    [RECEIPTPLACE] nvarchar(200) NULL,
    [RECEIPTPLACEID] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [RESAVETIME] datetime NULL,
    [ROUNTCOUNTRYID] nvarchar(200) NULL,
    [SENDEREMAIL] nvarchar(200) NULL,
    [SENDERFAX] nvarchar(200) NULL,
    [SenderHANDPHONE] nvarchar(200) NULL,
    [SenderOp] nvarchar(200) NULL,
    [SHIPPER] nvarchar(max) NULL,
    [SHIPPERADDR] nvarchar(max) NULL,
    [SHIPPERCITY] nvarchar(max) NULL,
    [SHIPPERCOUNTRY] nvarchar(max) NULL,
    [SHIPPERPOST] nvarchar(max) NULL,
    [SHIPPERPRIVEID] nvarchar(max) NULL,
    [SHIPPERPRIVENAME] nvarchar(max) NULL,
    [TRANSHIPMENTID] nvarchar(200) NULL,
    [TransID] nvarchar(200) NULL,
    [TRANSITDESTINATION] nvarchar(200) NULL,
    [TRANSTERMS] nvarchar(200) NULL,
    [TransType] nvarchar(200) NULL,
    [UNDGContact] nvarchar(200) NULL,
    [UNDGContactCommType] nvarchar(200) NULL,
    [UNDGContactNum] decimal(18,4) NULL,
    [UNLOADPORTDATE] datetime NULL,
    [UNLOADPORTID] nvarchar(200) NULL,
    [Vessel] nvarchar(200) NULL,
    [Voyno] nvarchar(200) NULL,
    [XmlExitCustomsOffice] nvarchar(max) NULL,
    [XmlFunctionCode] nvarchar(max) NULL,
    [XmlMessageID] nvarchar(max) NULL,
    [XmlMessageType] nvarchar(max) NULL,
    [XmlReceiverID] nvarchar(max) NULL,
    [XmlSenderID] nvarchar(max) NULL,
    [XmlSenderName] nvarchar(max) NULL,
    [XmlSendTime] datetime NULL,
    [XmlVersion] nvarchar(max) NULL,
    [ZipFileName] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_custom_manifest_cargo] (
    [BSNO] nvarchar(200) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GROSSWEIGHT] decimal(18,4) NULL,
    [HSCODE] nvarchar(200) NULL,
    [ITEMNO] int NULL,
    [MARKS] nvarchar(max) NULL,
    [PKGS] decimal(18,4) NULL,
    [PKGSTYPE] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [UNDGCode] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_custom_manifest_ctn] (
    [BSNO] nvarchar(200) NULL,
    [CNTRCONSIGNOR] nvarchar(200) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [CNTRSIZE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISEMPTY] bit NULL DEFAULT (0),
    [SEALNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_custom_status] (
    [CH_ID] varchar(36) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [DATESTR] nvarchar(200) NULL,
    [FILENAME] nvarchar(200) NULL,
    [ISPOSTED] bit NULL DEFAULT (0),
    [MBLNO] nvarchar(200) NULL,
    [SEALNO] nvarchar(200) NULL,
    [STATUS] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_msg_bg] (
    [BSNO] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [DISPORTTYPE] nvarchar(200) NULL,
    [IMPORTTIME] datetime NULL,
    [KGS] decimal(18,4) NULL,
    [MBLNO] nvarchar(200) NULL,
    [NET] nvarchar(200) NULL,
    [RELEASEDATE] datetime NULL,
    [RELEASEPKGS] decimal(18,4) NULL,
    [SEAETYPE] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_msg_ydbg] (
    [BSNO] nvarchar(200) NULL,
    [CNTNO] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [DATEOFENTRY] nvarchar(200) NULL,
    [DISPORTTYPE] nvarchar(200) NULL,
    [HBLNO] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [RECEIPTDATE] datetime NULL,
    [RECEIPTINFO] nvarchar(max) NULL,
    [RECEIPTTYPE] nvarchar(200) NULL,
    [SENDDATE] datetime NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_sailingdate] (
    [BEGINTIME] datetime NULL,
    [CONTENTS] nvarchar(max) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [ENDTIME] datetime NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISISSUE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [PODLOAD] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [TITLE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_sailingdateurl] (
    [AFFIXNAME] nvarchar(200) NULL,
    [AFFIXSIZE] nvarchar(200) NULL,
    [AFFIXURL] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [LINKGID] varchar(36) NULL,
    [TABLENAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_seae_hs] (
    [bsno] nvarchar(200) NULL,
    [CARGOCODE] nvarchar(200) NULL,
    [CARGOGROSSWT1] decimal(18,4) NULL,
    [CARGOGROSSWT2] decimal(18,4) NULL,
    [CARGOID] nvarchar(200) NULL,
    [CARGOMEASUREMENT1] decimal(18,4) NULL,
    [CARGOMEASUREMENT2] decimal(18,4) NULL,
    [CBM] decimal(18,4) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [CONSIGNMENTNO] nvarchar(200) NULL,
    [COUNTRYCODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [KGS] decimal(18,4) NULL,
    [KINDPKGS1] nvarchar(200) NULL,
    [KINDPKGS2] nvarchar(200) NULL,
    [NOPKGS1] nvarchar(200) NULL,
    [NOPKGS2] nvarchar(200) NULL,
    [PKGS1] int NULL,
    [PKGS2] int NULL,
    [REMARK] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[op_seae_midway] (
    [BSNO] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [MID] int IDENTITY(1,1) NOT NULL,
    [MIDNUM] decimal(18,4) NULL,
    [PORTDISCHAGE] nvarchar(200) NULL,
    [TRANTYPE] nvarchar(200) NULL,
    [VESSEL_VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_zenmerio_truck] (
    [BSNO] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [TRUCKDATE] datetime NULL,
    [TRUCKER] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[role] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [SORT] nvarchar(200) NULL,
    [STATE] int NULL
)
GO

CREATE TABLE [dbo].[run_fee_do] (
    [BSNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [FEEID] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [gid] varchar(36) NULL,
    [mblno] nvarchar(200) NULL,
    [ORIGAMOUNT] decimal(18,4) NULL,
    [RUNSETTLEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[run_fee_settlement] (
    [ACCOUNTRMB] nvarchar(200) NULL,
    [ACCOUNTUSD] nvarchar(200) NULL,
    [AMOUNTRMB] decimal(18,4) NULL,
    [AMOUNTUSD] decimal(18,4) NULL,
    [BILLSTATUS] nvarchar(200) NULL,
    [BILLTYPE] nvarchar(200) NULL,
    [CHEQUENO] nvarchar(200) NULL,
    [CHEQUENOUSD] nvarchar(200) NULL,
    [CHEQUENUMREMARK] nvarchar(max) NULL,
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [FINANCIALVOUCHER] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISEXPORT] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [PAYABLETIME] datetime NULL,
    [RATE] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [SERIALNO] nvarchar(200) NULL,
    [SETTLEMODE] int NULL,
    [SETTLETYPE] int NULL,
    [TYPE] nvarchar(200) NULL,
    [VOUCHERNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[subcomp_seae_def] (
    [AFRAGENTID] nvarchar(200) NULL,
    [AFRCARRIERID] nvarchar(200) NULL,
    [AFRETDTIME] datetime NULL,
    [BLFRT] nvarchar(200) NULL,
    [CARRIER] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [FLAG] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISADVANCE] bit NULL DEFAULT (0),
    [ISCGOL] bit NULL DEFAULT (0),
    [KGS] decimal(18,4) NULL,
    [LANE] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [SERVICE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[sys_announce_set] (
    [ANNOUNCEGID] varchar(36) NULL,
    [CLIENTGID] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [InterVal] int NULL,
    [ISCLOSE] bit NULL DEFAULT (0),
    [ISDELETE] bit NULL DEFAULT (0),
    [ModifiedTime] datetime NULL
)
GO

CREATE TABLE [dbo].[sys_log] (
    [BSDATE] datetime NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMDATE] datetime NULL,
    [GID] varchar(36) NULL,
    [LOGCONTENT] nvarchar(max) NULL,
    [LOGTIME] datetime NULL DEFAULT (getdate()),
    [LOGTYPE] nvarchar(200) NULL,
    [NAME] nvarchar(200) NULL,
    [UPDATETIME] datetime NULL
)
GO

CREATE TABLE [dbo].[sys_remind] (
    [deadline1] nvarchar(200) NULL,
    [deadline2] nvarchar(200) NULL,
    [REMINDNAME] nvarchar(200) NULL,
    [REMINDSQL] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[sys_report_dbsource] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [REPORTID] nvarchar(200) NULL,
    [SQLSTRING1] nvarchar(max) NULL,
    [SQLSTRING2] nvarchar(max) NULL,
    [SQLSTRING3] nvarchar(max) NULL,
    [SQLSTRING4] nvarchar(max) NULL,
    [SQLSTRING5] nvarchar(max) NULL,
    [SQLSTRING6] nvarchar(max) NULL,
    [SQLSTRING7] nvarchar(max) NULL,
    [SQLSTRING8] nvarchar(max) NULL,
    [TYPE] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[sys_Template_set] (
    [CBM_DIGITAL] nvarchar(200) NULL,
    [DESCRIPTION_SETS] nvarchar(max) NULL,
    [KGS_DIGITAL] nvarchar(200) NULL,
    [MARKS_SET] nvarchar(max) NULL,
    [TEMPLATEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[temp_op_seae_edi] (
    [BSNO] nvarchar(200) NULL,
    [CARRIER] nvarchar(200) NULL,
    [CAUSE] nvarchar(200) NULL,
    [CBM] decimal(18,4) NULL,
    [DOCGID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISOK] bit NULL DEFAULT (0),
    [KGS] decimal(18,4) NULL,
    [MBLNO] nvarchar(200) NULL,
    [PKGS] decimal(18,4) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[user_authority_info] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [ISALL] bit NULL DEFAULT (0),
    [ISCOMPANY] bit NULL DEFAULT (0),
    [ISDELETE] bit NULL DEFAULT (0),
    [ISDEPT] bit NULL DEFAULT (0),
    [ISPERSON] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MODULEURL] nvarchar(max) NULL,
    [NAME] nvarchar(200) NULL,
    [OPERATERANGE] decimal(18,4) NULL,
    [VISIBLERANGE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[user_authority_range] (
    [AUTHORITYID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [OPERATERANGE] int NULL,
    [USERID] varchar(36) NULL,
    [VISIBLERANGE] int NULL
)
GO

CREATE TABLE [dbo].[user_message_setting] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [GID] varchar(36) NULL,
    [ISREADAPPLY] bit NULL DEFAULT (0),
    [ISREADAUDIT] bit NULL DEFAULT (0),
    [ISREADSYS] bit NULL DEFAULT (0),
    [MESSAGEINTERVAL] int NULL,
    [MODIFIEDTIME] datetime NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[user_role] (
    [ROLEID] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[user_session] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [EXPIRESMINS] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [SESSIONID] nvarchar(200) NULL,
    [TYPE] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[user_setting] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [PAGE] nvarchar(200) NULL,
    [TYPE] nvarchar(200) NULL,
    [URL] nvarchar(max) NULL,
    [USERID] varchar(36) NULL,
    [XML] nvarchar(max) NULL
)
GO

CREATE TABLE [dbo].[user_setting_gridsort] (
    [CONTENT] nvarchar(max) NULL,
    [CORPID] nvarchar(200) NULL,
    [TABLENAME] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[wms_fee] (
    [ACREAGE] decimal(18,4) NULL,
    [APFEE] decimal(18,4) NULL,
    [AREANAME] nvarchar(200) NULL,
    [ARFEE] decimal(18,4) NULL,
    [CLIENTNAME] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [FEEMONTH] int NULL,
    [FEEYEAR] int NULL,
    [GID] varchar(36) NULL,
    [ISLOCK] bit NULL DEFAULT (0),
    [LOCKTIME] datetime NULL,
    [LOCKUSER] nvarchar(200) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [STORAGENAME] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[wms_feeCode] (
    [BSNO] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [FEENAME] nvarchar(200) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [UNITPRICE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[wms_storage_area] (
    [ACREAGE] decimal(18,4) NULL,
    [AREACODE] nvarchar(200) NULL,
    [AREANAME] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISENABLE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [STORAGENAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[wms_storage_areaD] (
    [ACREAGE] decimal(18,4) NULL,
    [AREACODE] nvarchar(200) NULL,
    [AREANAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISENABLE] bit NULL DEFAULT (0),
    [STORAGENAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[wms_wmsrate_test] (
    [APFEE] decimal(18,4) NULL,
    [ARFEE] decimal(18,4) NULL,
    [ASSOCIATEDNO] nvarchar(200) NULL,
    [BLNO] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [CHARGEUNIT] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CORPID2] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [FEEDAYS] nvarchar(200) NULL,
    [FEEDAYSAP] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GOODSGRADE] nvarchar(200) NULL,
    [GOODSMODEL] nvarchar(200) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GOODSOUTFEE] decimal(18,4) NULL,
    [GOODSOUTFEEAP] decimal(18,4) NULL,
    [GOODSPACK] decimal(18,4) NULL,
    [GOODSPACKSTOCK] decimal(18,4) NULL,
    [GOODSRKSL] decimal(18,4) NULL,
    [GOODSSLICE] decimal(18,4) NULL,
    [GOODSSTANDARD] nvarchar(200) NULL,
    [GOODSSTOCK] decimal(18,4) NULL,
    [INDATE] datetime NULL,
    [ISLOCK] bit NULL DEFAULT (0),
    [ISWMSOUT] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [OUTDATE] datetime NULL,
    [STARTBILLINGDATE] datetime NULL,
    [STARTBILLINGDATEAP] nvarchar(200) NULL,
    [STORAGENAME] nvarchar(200) NULL,
    [WMSDAYS] int NULL,
    [WMSNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[workflow_condition] (
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [QUERYSQLSTR] nvarchar(max) NULL,
    [QUERYTABLE] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [STATE] int NULL
)
GO

-- A workflow's log, one row an audit step done: its 20 columns in the order that the reject's
-- permission check (WorkFlowDAL.DeleteWorkFlowDo) unions it with (the row's id first).
CREATE TABLE [dbo].[workflow_do] (
    [GID] varchar(36) NULL,
    [WORKFLOWID] nvarchar(200) NULL,
    [STEPID] nvarchar(200) NULL,
    [BILLNO] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [FEEID] nvarchar(200) NULL,
    [FEESTATUS] int NULL,
    [DOQUERYSQL] nvarchar(max) NULL,
    [AUDITOR] nvarchar(200) NULL,
    [AUDITTIME] datetime NULL,
    [STEPNO] int NULL,
    [ISFINISH] bit NULL DEFAULT (0),
    [APPLICANT] nvarchar(200) NULL,
    [ISDELETE] bit NULL,
    [DELETESTEP] nvarchar(200) NULL,
    [DELETEOPERATOR] nvarchar(200) NULL,
    [DELETESTEPNO] int NULL,
    [ISALLFINISH] bit NULL DEFAULT (0),
    [groupid] int NULL,
    [REMARK] nvarchar(max) NULL
)
GO

-- The container kinds that the container type screen offers
INSERT INTO code_ctn_kind (CTNKINDCODE, CTNKINDNAME) VALUES ('GP', N'普通箱')
INSERT INTO code_ctn_kind (CTNKINDCODE, CTNKINDNAME) VALUES ('HQ', N'高箱')
INSERT INTO code_ctn_kind (CTNKINDCODE, CTNKINDNAME) VALUES ('RF', N'冷藏箱')
GO

-- The seeded user's authority over the CRM client list and visits (VW_User_Authority: visible range 0 = all)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('K0000000-0000-0000-0000-000000000101', 'modCRMClientList', N'客户资料', '~/CRM/CRMClientList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('G0000000-0000-0000-0000-000000000101', 'U0000000-0000-0000-0000-000000000001', 'K0000000-0000-0000-0000-000000000101', '0', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('K0000000-0000-0000-0000-000000000102', 'modCRMClientVisitList', N'客户拜访', '~/CRM/CRMClientVisitList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('G0000000-0000-0000-0000-000000000102', 'U0000000-0000-0000-0000-000000000001', 'K0000000-0000-0000-0000-000000000102', 0, 0)
GO

-- An attribute type for the attribute form's type list
INSERT INTO attribute_type (GID, NAME, DESCRIPTION, SORT, ISDELETE) VALUES ('Y0000000-0000-0000-0000-000000000001', N'系统参数', N'系统参数', 1, 0)
GO
