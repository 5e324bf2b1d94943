-- The WebForms pages' data layer (EntityDA): the tables its SQL reads and writes.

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
    [companyid] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DOAMOUNT] decimal(18,4) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISFINISH] bit NULL DEFAULT (0),
    [LINKGID] varchar(36) NULL,
    [SETTLEBILLNO] nvarchar(200) NULL,
    [SETTLELINKGID] varchar(36) NULL,
    [SETTLETIME] datetime NULL,
    [SETTLEUSER] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_invoicebooks] (
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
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
    [TYPE] int NULL
)
GO

CREATE TABLE [dbo].[ch_fee_invoiceitems] (
    [BOOKID] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [INVOICENUM] decimal(18,4) NULL,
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
    [ACCTAXRATE] decimal(18,4) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [APPLYSTATUS] int NULL,
    [APPLYTIME] datetime NULL,
    [APPLYTYPE] int NULL,
    [APPLYUSER] nvarchar(200) NULL,
    [AUDITTIME] datetime NULL,
    [AUDITUSER] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [COMMISSIONRATE] decimal(18,4) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [FEEID] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [FRT] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GROUPID] nvarchar(200) NULL,
    [ISADVANCEDPAY] bit NULL DEFAULT (0),
    [NOTAXAMOUNT] decimal(18,4) NULL,
    [QUANTITY] decimal(18,4) NULL,
    [REASON] nvarchar(max) NULL,
    [REMARK] nvarchar(max) NULL,
    [TAXRATE] decimal(18,4) NULL,
    [TAXUNITPRICE] decimal(18,4) NULL,
    [TYPE] int NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_recvamount] (
    [ACCOUNT] nvarchar(200) NULL,
    [BANK] nvarchar(200) NULL,
    [CLIENTID] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CURRENCY] nvarchar(200) NULL,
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
    [BSSTATUS] bit NULL DEFAULT (0),
    [BSTYPE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_ctn] (
    [CBM] decimal(18,4) NULL,
    [CEXPLAIN] nvarchar(max) NULL,
    [CTN] nvarchar(200) NULL,
    [CTNALL] nvarchar(200) NULL,
    [CTNID] nvarchar(200) NULL,
    [CTNNUM] int NULL,
    [CTNSIZE] nvarchar(200) NULL,
    [CTNTYPE] nvarchar(200) NULL,
    [CTNWEIGHT] decimal(18,4) NULL,
    [EDICODE] nvarchar(200) NULL,
    [EEXPLAIN] nvarchar(max) NULL,
    [KGS] decimal(18,4) NULL,
    [NETWEIGHT] decimal(18,4) NULL,
    [PKGS] int NULL,
    [STATUS] nvarchar(200) NULL,
    [TEU] int NULL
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

CREATE TABLE [dbo].[code_currency] (
    [CODENAME] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DEFAULTRATE] decimal(18,4) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [FINANCESOFTCODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [NAME] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[code_fee] (
    [bsno] nvarchar(200) NULL,
    [CODE] nvarchar(200) NULL,
    [CodeAndName] nvarchar(200) NULL,
    [DEFAULTCREDIT] nvarchar(200) NULL,
    [DEFAULTCURR] nvarchar(200) NULL,
    [DEFAULTDEBIT] nvarchar(200) NULL,
    [DEFAULTUNIT] int NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [FEECODE] nvarchar(200) NULL,
    [feestatus] bit NULL DEFAULT (0),
    [feetype] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISAIR] bit NULL DEFAULT (0),
    [ISSEA] bit NULL DEFAULT (0),
    [NAME] nvarchar(200) NULL,
    [yf] nvarchar(200) NULL,
    [ys] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_fill_serialno] (
    [CODENAME] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [DEPTNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ORDNO] nvarchar(200) NULL,
    [SERIALNO] decimal(18,4) NULL,
    [SHOWNAME] nvarchar(200) NULL,
    [TABLENAME] nvarchar(200) NULL,
    [USERID] varchar(36) NULL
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
    [APRATE] decimal(18,4) NULL,
    [ARRATE] decimal(18,4) NULL,
    [DESCRIP] nvarchar(max) NULL,
    [EDICODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [GOODCODE] nvarchar(200) NULL,
    [GOODNAME] nvarchar(200) NULL,
    [GoodsTypeGID] varchar(36) NULL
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
    [Vessel] nvarchar(200) NULL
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
    [SORT] int NULL
)
GO

CREATE TABLE [dbo].[code_owefee_module_detail_fee] (
    [FIELDNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [LINKGID] varchar(36) NULL,
    [SORT] int NULL
)
GO

CREATE TABLE [dbo].[code_package] (
    [CEXPLAIN] nvarchar(max) NULL,
    [EDICODE] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [PKGS] int NULL
)
GO

CREATE TABLE [dbo].[code_rule] (
    [BSNO] nvarchar(200) NULL,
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

CREATE TABLE [dbo].[code_service] (
    [GID] varchar(36) NULL,
    [SERVICE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_source] (
    [CORPID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [SOURCENAME] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_source_detail] (
    [GID] varchar(36) NULL,
    [SOURCEDETAIL] nvarchar(max) NULL,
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
    [CNAME] nvarchar(200) NULL,
    [EDICODE] nvarchar(200) NULL,
    [Vessel] nvarchar(200) NULL,
    [VSID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[code_voyno] (
    [VOYNO] nvarchar(200) NULL,
    [VSID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[company_attribute] (
    [ATTRIBUTEID] nvarchar(200) NULL,
    [VALUE] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[crm_info_client] (
    [GID] varchar(36) NULL,
    [ISJHCU] int NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [OPNAME] nvarchar(200) NULL,
    [OPTIME] datetime NULL,
    [SALE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[crm_info_client_visit] (
    [CLIENTGID] varchar(36) NULL,
    [CONTACTNAME] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [GID] varchar(36) NULL,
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

CREATE TABLE [dbo].[crm_info_faq] (
    [CREATEUSER] varchar(36) NULL,
    [FAQREPLYMAN] nvarchar(200) NULL,
    [GID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[crm_orderfee] (
    [AMOUNT] decimal(18,4) NULL,
    [AUDITDATE] datetime NULL,
    [AUDITOPERATOR] nvarchar(200) NULL,
    [AUDITSTATUS] decimal(18,4) NULL,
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
    [FEESTATUS] bit NULL DEFAULT (0),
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
    [SORT] int NULL,
    [SUBMITDATE] datetime NULL,
    [UNIT] nvarchar(200) NULL,
    [UNITPRICE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[crm_price_carrier] (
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
    [BOOKINGFEE] decimal(18,4) NULL,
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
    [CISF] nvarchar(200) NULL,
    [COMMODITY] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CTNFEE] decimal(18,4) NULL,
    [CUSCLSG] nvarchar(200) NULL,
    [CYCLSG] nvarchar(200) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [EFFECTIVEDATE] datetime NULL,
    [ETD] datetime NULL,
    [FILEFEE] decimal(18,4) NULL,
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
    [LCLPRICE] decimal(18,4) NULL,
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
    [SICUT] nvarchar(200) NULL,
    [SVC] nvarchar(200) NULL,
    [SZ20GP] decimal(18,4) NULL,
    [SZ20RS] decimal(18,4) NULL,
    [SZ40GP] decimal(18,4) NULL,
    [SZ40HQ] decimal(18,4) NULL,
    [SZ40NOR] decimal(18,4) NULL,
    [SZ40RH] decimal(18,4) NULL,
    [SZ45HQ] decimal(18,4) NULL,
    [THCFEE] decimal(18,4) NULL,
    [TT] nvarchar(200) NULL,
    [TYPE] int NULL,
    [VALIDDATE] datetime NULL,
    [VIA] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[crm_price_carrier_log] (
    [CARRIER] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [LANE] nvarchar(200) NULL,
    [LOGTIME] datetime NULL,
    [PODLOAD] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [TYPE] int NULL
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
    [CustNAME] nvarchar(200) NULL,
    [DC] nvarchar(200) NULL,
    [DeptName] nvarchar(200) NULL,
    [DETAILED] bit NULL DEFAULT (0),
    [GID] varchar(36) NULL,
    [ISCORPACC] bit NULL DEFAULT (0),
    [ISDEPTACC] bit NULL DEFAULT (0),
    [ISEMPLACC] bit NULL DEFAULT (0),
    [ISFCY] bit NULL DEFAULT (0),
    [ISITEMACC] bit NULL DEFAULT (0),
    [ITEMNAME] nvarchar(200) NULL,
    [REMARKS] nvarchar(max) NULL,
    [SALE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[eb_custreg] (
    [ADDR] nvarchar(max) NULL,
    [AUDITOPERATOR] nvarchar(200) NULL,
    [CLIENTGID] varchar(36) NULL,
    [CREATEUSER] varchar(36) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [EMAIL] nvarchar(200) NULL,
    [Gid] varchar(36) NULL,
    [ISAUDIT] bit NULL DEFAULT (0),
    [loginname] nvarchar(200) NULL,
    [LOGINPASSWORD] nvarchar(200) NULL,
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
    [MSN] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [TEL] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[eb_pricequery] (
    [LINKGID] varchar(36) NULL,
    [TYPE] int NULL
)
GO

CREATE TABLE [dbo].[info_client_share] (
    [clientid] nvarchar(200) NULL,
    [Companyid] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [gid] varchar(36) NULL,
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
    [VESSEL] nvarchar(200) NULL,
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
    [ENDTIME] datetime NULL,
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISISSUE] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL,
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
    [KINDPKGS1] nvarchar(200) NULL,
    [KINDPKGS2] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[op_seae_midway] (
    [BSNO] nvarchar(200) NULL,
    [ETD] datetime NULL,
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
    [SORT] int NULL,
    [STATE] int NULL
)
GO

CREATE TABLE [dbo].[run_fee_do] (
    [RUNSETTLEID] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[run_fee_settlement] (
    [ACCOUNTRMB] nvarchar(200) NULL,
    [ACCOUNTUSD] nvarchar(200) NULL,
    [AMOUNTRMB] decimal(18,4) NULL,
    [AMOUNTUSD] decimal(18,4) NULL,
    [BILLSTATUS] int NULL,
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
    [SERIALNO] decimal(18,4) NULL,
    [SETTLEMODE] int NULL,
    [SETTLETYPE] int NULL,
    [TYPE] int NULL,
    [VOUCHERNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[subcomp_seae_def] (
    [AFRAGENTID] nvarchar(200) NULL,
    [AFRCARRIERID] nvarchar(200) NULL,
    [AFRETDTIME] datetime NULL,
    [BLFRT] nvarchar(200) NULL,
    [CORPID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [ISADVANCE] bit NULL DEFAULT (0),
    [ISCGOL] bit NULL DEFAULT (0),
    [KGS] decimal(18,4) NULL,
    [PORTLOAD] nvarchar(200) NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [SERVICE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[sys_log] (
    [BSDATE] datetime NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CUSTOMDATE] datetime NULL,
    [GID] varchar(36) NULL,
    [LOGCONTENT] nvarchar(max) NULL,
    [LOGTIME] datetime NULL,
    [LOGTYPE] nvarchar(200) NULL,
    [NAME] nvarchar(200) NULL,
    [UPDATETIME] datetime NULL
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
    [TYPE] int NULL,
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
    [NAME] nvarchar(200) NULL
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
    [VISIBLERANGE] nvarchar(200) NULL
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
    [GID] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [SESSIONID] nvarchar(200) NULL,
    [TYPE] int NULL,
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
    [TYPE] int NULL,
    [URL] nvarchar(max) NULL,
    [USERID] varchar(36) NULL,
    [XML] nvarchar(max) NULL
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

CREATE TABLE [dbo].[wms_storage_area] (
    [AREACODE] nvarchar(200) NULL,
    [AREANAME] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [GID] varchar(36) NULL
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

CREATE TABLE [dbo].[workflow_do] (
    [APPLICANT] nvarchar(200) NULL,
    [AUDITOR] nvarchar(200) NULL,
    [AUDITTIME] datetime NULL,
    [BILLNO] nvarchar(200) NULL,
    [BSNO] nvarchar(200) NULL,
    [DELETEOPERATOR] nvarchar(200) NULL,
    [DELETESTEP] nvarchar(200) NULL,
    [DELETESTEPNO] int NULL,
    [DOQUERYSQL] nvarchar(max) NULL,
    [FEEID] nvarchar(200) NULL,
    [FEESTATUS] bit NULL DEFAULT (0),
    [GID] varchar(36) NULL,
    [groupid] nvarchar(200) NULL,
    [ISALLFINISH] bit NULL DEFAULT (0),
    [ISDELETE] bit NULL DEFAULT (0),
    [ISFINISH] bit NULL DEFAULT (0),
    [STEPID] nvarchar(200) NULL,
    [STEPNO] nvarchar(200) NULL,
    [WORKFLOWID] nvarchar(200) NULL
)
GO

-- The roles that an action belongs to (Authority/AuthorityList), and each user's authority ranges
-- with their authority's name (the pages' GetVISIBLERANGE/GetOPERATERANGE read it by NAME).
CREATE TABLE [dbo].[action_role] (
    [GID] varchar(36) NOT NULL DEFAULT (newid()),
    [ACTIONID] varchar(36) NOT NULL,
    [ROLEID] varchar(36) NOT NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate())
)
GO

CREATE VIEW [dbo].[VW_User_Authority] AS
SELECT A.GID, A.USERID, A.AUTHORITYID, A.VISIBLERANGE, A.OPERATERANGE, B.NAME, B.DESCRIPTION, B.MODULEURL, B.ISDELETE
FROM user_authority_range AS A INNER JOIN user_authority_info AS B ON A.AUTHORITYID = B.GID
GO

-- Container kinds (ParameterSet/CodeCtnSetGridSource offers them as the container grid's choices)
CREATE TABLE [dbo].[code_ctn_kind] (
    [CTNKINDCODE] varchar(10) NOT NULL PRIMARY KEY,
    [CTNKINDNAME] nvarchar(50) NULL
)
GO
INSERT INTO code_ctn_kind (CTNKINDCODE, CTNKINDNAME) VALUES ('GP', N'普通箱')
INSERT INTO code_ctn_kind (CTNKINDCODE, CTNKINDNAME) VALUES ('HQ', N'高箱')
INSERT INTO code_ctn_kind (CTNKINDCODE, CTNKINDNAME) VALUES ('RF', N'冷藏箱')
GO
