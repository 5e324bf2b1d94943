-- Account area (finance): the tables its models save and its DAL reads.

CREATE TABLE [dbo].[ch_fee_balapplication] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BILLNO] nvarchar(200) NULL,
    [BILLSTATUS] int NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CURR] nvarchar(200) NULL,
    [AMOUNTRMB] decimal(18,4) NULL,
    [AMOUNTUSD] decimal(18,4) NULL,
    [APPLICANT] nvarchar(200) NULL,
    [APPLYTIME] datetime NULL,
    [ENTERTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [AUDITTIME] datetime NULL,
    [AUDITUSER] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [RATE] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_cheque] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BILLNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CHEQUENO] nvarchar(200) NULL,
    [CHEQUECUSTNAME] nvarchar(200) NULL,
    [CHEQUEMAKETIME] datetime NULL,
    [YEAR] nvarchar(200) NULL,
    [MONTH] nvarchar(200) NULL,
    [DAY] nvarchar(200) NULL,
    [YEARUPPER] nvarchar(200) NULL,
    [MONTHUPPER] nvarchar(200) NULL,
    [DAYUPPER] nvarchar(200) NULL,
    [MAKETIMEUPPER] nvarchar(200) NULL,
    [CHEQUECURRENCY] nvarchar(200) NULL,
    [CHEQUEAMOUNT] decimal(18,4) NULL,
    [CHEQUETYPE] nvarchar(200) NULL,
    [PURPOSE] nvarchar(200) NULL,
    [PASSWORD] nvarchar(200) NULL,
    [CHEQUEAMOUNTUPPER] nvarchar(200) NULL,
    [BAIYI] nvarchar(200) NULL,
    [SHIYI] nvarchar(200) NULL,
    [QIANWAN] nvarchar(200) NULL,
    [BAIWAN] nvarchar(200) NULL,
    [SHIWAN] nvarchar(200) NULL,
    [WAN] nvarchar(200) NULL,
    [QIAN] nvarchar(200) NULL,
    [BAI] nvarchar(200) NULL,
    [SHI] nvarchar(200) NULL,
    [YUAN] nvarchar(200) NULL,
    [JIAO] nvarchar(200) NULL,
    [FEN] nvarchar(200) NULL,
    [PAYBANK] nvarchar(200) NULL,
    [PAYBANKACCOUNT] nvarchar(200) NULL,
    [PAYEEBANK] nvarchar(200) NULL,
    [PAYEEBANKACCOUNT] nvarchar(200) NULL,
    [PAYEEADR] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [COMPANYID] varchar(36) NULL,
    [BILLSTATUS] int NULL,
    [BANKID] nvarchar(200) NULL,
    [PRINTTIME] datetime NULL,
    [PRINTUSER] nvarchar(200) NULL,
    [ModifiedTime] datetime NULL,
    [AUDITDATE] datetime NULL,
    [AUDITOPERATOR] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [DELETECAUSE] nvarchar(200) NULL,
    [DELETEOPERATOR] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [FEENAME] nvarchar(200) NULL,
    [FEETYPE] nvarchar(200) NULL,
    [ISAUDIT] bit NULL DEFAULT (0),
    [ISDELETE] bit NULL DEFAULT (0),
    [ISPRINT] bit NULL DEFAULT (0),
    [MODIFIEDUSER] varchar(36) NULL,
    [PAYSETTLEBILLNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [UNIT] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_chequebooks] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [CHEQUECODE] nvarchar(200) NULL,
    [CHEQUENUMSTART] nvarchar(200) NULL,
    [CHEQUENUMEND] nvarchar(200) NULL,
    [CHEQUETOTAL] int NULL,
    [TYPE] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [BANKID] nvarchar(200) NULL,
    [ACCOUNTNAME] nvarchar(200) NULL,
    [APPLYTIME] datetime NULL,
    [BILLNO] nvarchar(200) NULL,
    [CHEQUENUM] decimal(18,4) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISLOCK] bit NULL DEFAULT (0),
    [MODIFIEDTIME] datetime NULL,
    [MODIFIEDUSER] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_chequeitems] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BOOKID] nvarchar(200) NULL,
    [CHEQUENUM] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [APPLYTIME] datetime NULL,
    [BILLNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [DELETETIME] datetime NULL,
    [DELETEUSER] varchar(36) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISLOCK] bit NULL DEFAULT (0),
    [ISMAKEOUT] bit NULL DEFAULT (0),
    [MAKEOUTTIME] datetime NULL,
    [MAKEOUTUSER] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_do_payapplication] (
    [AMOUNT] decimal(18,4) NULL,
    [BILLNO] nvarchar(200) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [curr] nvarchar(200) NULL,
    [DOAMOUNT] decimal(18,4) NULL,
    [FEEDOID] nvarchar(200) NULL,
    [GID] varchar(36) NULL,
    [PAYBILLNO] nvarchar(200) NULL,
    [PAYDOAMOUNT] decimal(18,4) NULL,
    [PAY_FEEDOID] nvarchar(200) NULL,
    [RMB] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_ForeignpayDetail] (
    [GID] varchar(36) NOT NULL PRIMARY KEY DEFAULT (newid()),
    [BILLNO] nvarchar(200) NULL,
    [CURR1] nvarchar(200) NULL,
    [CURR2] nvarchar(200) NULL,
    [CURR3] nvarchar(200) NULL,
    [Exchangerate1] decimal(18,4) NULL,
    [Exchangerate2] decimal(18,4) NULL,
    [Exchangerate3] decimal(18,4) NULL,
    [AMOUNT1] decimal(18,4) NULL,
    [AMOUNT2] decimal(18,4) NULL,
    [AMOUNT3] decimal(18,4) NULL,
    [ACCOUNT1] nvarchar(200) NULL,
    [ACCOUNT2] nvarchar(200) NULL,
    [ACCOUNT3] nvarchar(200) NULL,
    [ContactGID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_invoiceapplication] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BILLNO] nvarchar(200) NULL,
    [BILLSTATUS] int NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [ACTUALCUSTOMERNAME] nvarchar(200) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [RECVCURR] nvarchar(200) NULL,
    [INVOICENO] nvarchar(200) NULL,
    [INVOICECUSTNAME] nvarchar(200) NULL,
    [INVOICECATEGORY] nvarchar(200) NULL,
    [OTCURRAMOUNT] decimal(18,4) NULL,
    [INVAMOUNT] decimal(18,4) NULL,
    [AMOUNTCAPITAL] nvarchar(200) NULL,
    [RATE] decimal(18,4) NULL,
    [APPLICANT] nvarchar(200) NULL,
    [APPLYTIME] datetime NULL,
    [ENTERTIME] datetime NULL,
    [COMPANYID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [BSNO] nvarchar(200) NULL,
    [MBLNO] nvarchar(200) NULL,
    [VESSELVOYAGE] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [POL] nvarchar(200) NULL,
    [POD] nvarchar(200) NULL,
    [CUSTRATENO] nvarchar(200) NULL,
    [CUSTADDRTEL] nvarchar(max) NULL,
    [CUSTBANK] nvarchar(200) NULL,
    [PAYCOMPANYID] nvarchar(200) NULL,
    [APPLYAMOUNT] decimal(18,4) NULL,
    [FEEAMOUNT] decimal(18,4) NULL,
    [INVBILLNO] nvarchar(200) NULL,
    [ISAPPLY] bit NULL DEFAULT (0),
    [ISDELETE] bit NULL DEFAULT (0),
    [OPERATETIME] datetime NULL,
    [OPERATOR] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_invoicedetail] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [PID] nvarchar(200) NULL,
    [SERIALNO] decimal(18,4) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [SPEC] nvarchar(200) NULL,
    [UNIT] nvarchar(200) NULL,
    [PKGS] decimal(18,4) NULL,
    [TAXPRICE] decimal(18,4) NULL,
    [PRICE] decimal(18,4) NULL,
    [TAXRATE] decimal(18,4) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [TAX] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [GOODCODE] nvarchar(200) NULL,
    [BILLNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [ISDEF] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[ch_fee_management] (
    [Feeid] nvarchar(200) NOT NULL PRIMARY KEY,
    [FEESTATUS] int NULL,
    [FEETYPE] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [FEEDATE] datetime NULL,
    [CREATEDATE] datetime NULL,
    [CREATOR] nvarchar(200) NULL,
    [VOUCHERNO] nvarchar(200) NULL,
    [AUDITDATE] datetime NULL,
    [AUDITOR] nvarchar(200) NULL,
    [OPERATORSIDE] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [CURRENCY] nvarchar(200) NULL,
    [EXCHANGERATE] decimal(18,4) NULL,
    [ACCDATE] nvarchar(200) NULL,
    [BILLINGDATE] datetime NULL,
    [FEESTATUS_REF] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [ISVOU] bit NULL DEFAULT (0),
    [TimeMark] timestamp NOT NULL
)
GO

CREATE TABLE [dbo].[ch_fee_mbody] (
    [gid] varchar(36) NOT NULL PRIMARY KEY,
    [Feeid] nvarchar(200) NULL,
    [CUSTOMERSIDE] nvarchar(200) NULL,
    [FEENAME] nvarchar(200) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [REMARK] nvarchar(max) NULL,
    [DEPTGID] varchar(36) NULL,
    [CUSTBANK] nvarchar(200) NULL,
    [CUSTACCOUNT] nvarchar(200) NULL,
    [DEPTNAME] nvarchar(200) NULL,
    [VOUCHERNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_payapplication] (
    [BILLNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [GID] varchar(36) NULL DEFAULT (newid()),
    [BILLSTATUS] int NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [PAYTYPE] nvarchar(200) NULL,
    [CHEQUEPAYABLE] nvarchar(200) NULL,
    [SETTLETYPE] int NULL,
    [PAYABLETIME] datetime NULL,
    [CURR] nvarchar(200) NULL,
    [AMOUNTRMB] decimal(18,4) NULL,
    [AMOUNTUSD] decimal(18,4) NULL,
    [PREAMOUNTRMB] decimal(18,4) NULL,
    [PREAMOUNTUSD] decimal(18,4) NULL,
    [APPLICANT] nvarchar(200) NULL,
    [APPLYTIME] datetime NULL,
    [ENTERTIME] datetime NULL,
    [INVDATE] datetime NULL,
    [INVNO] nvarchar(200) NULL,
    [CUSTACCOUNTGID] varchar(36) NULL,
    [PAYACCOUNTGID] varchar(36) NULL,
    [PAYBANK] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [CHEQUENUMREMARK] nvarchar(max) NULL,
    [AMOUNT] decimal(18,4) NULL,
    [AUDITTIME] datetime NULL,
    [AUDITUSER] nvarchar(200) NULL,
    [BALAMOUNT] decimal(18,4) NULL,
    [BS_CUSTOMERNAME] nvarchar(200) NULL,
    [CUSTACCOUNT] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [CUSTOMNO2] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [FEESTATUS] int NULL,
    [HBLNO] nvarchar(200) NULL,
    [ISAPP] bit NULL DEFAULT (0),
    [MBLNO] nvarchar(200) NULL,
    [OPLBNAME] nvarchar(200) NULL,
    [PAYAPPID] nvarchar(200) NULL,
    [PORTDISCHARGE] nvarchar(200) NULL,
    [RATE] decimal(18,4) NULL,
    [SETTLERATE] decimal(18,4) NULL,
    [SETTLERMB] decimal(18,4) NULL,
    [SETTLETIME] datetime NULL,
    [SETTLEUSD] decimal(18,4) NULL,
    [SETTLEUSER] nvarchar(200) NULL,
    [USDAMOUNT] decimal(18,4) NULL,
    [USDSTLAMOUNT] decimal(18,4) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_recvapplication] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [BILLNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [CURR] nvarchar(200) NULL,
    [INVOICETITLE] nvarchar(200) NULL,
    [SETTLETYPE] int NULL DEFAULT (0),
    [RECVTIME] datetime NULL,
    [APPLICANT] nvarchar(200) NULL,
    [APPLYTIME] datetime NULL,
    [ENTERTIME] datetime NULL,
    [PREAMOUNTRMB] decimal(18,4) NULL,
    [PREAMOUNTUSD] decimal(18,4) NULL,
    [COMPANYID] varchar(36) NULL,
    [REMARK] nvarchar(max) NULL,
    [INVOICENUMREMARK] nvarchar(max) NULL,
    [AMOUNTRMB] decimal(18,4) NULL,
    [AMOUNTUSD] decimal(18,4) NULL,
    [AUDITTIME] datetime NULL,
    [AUDITUSER] nvarchar(200) NULL,
    [BILLSTATUS] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [CUSTOMNO] nvarchar(200) NULL,
    [CUSTOMNO2] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [feeid] nvarchar(200) NULL,
    [HBLNO] nvarchar(200) NULL,
    [ISDELETE] bit NULL DEFAULT (0),
    [MBLNO] nvarchar(200) NULL,
    [OPLBNAME] nvarchar(200) NULL,
    [RATE] decimal(18,4) NULL,
    [RMB] nvarchar(200) NULL,
    [SETTLERATE] decimal(18,4) NULL,
    [SETTLERMB] decimal(18,4) NULL,
    [SETTLETIME] datetime NULL,
    [SETTLEUSD] decimal(18,4) NULL,
    [SETTLEUSER] nvarchar(200) NULL,
    [VESSEL] nvarchar(200) NULL,
    [VOYNO] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[ch_fee_Settlement_PAYRMB] (
    [BILLNO] nvarchar(200) NOT NULL PRIMARY KEY,
    [Amount] decimal(18,4) NULL,
    [SXF] decimal(18,4) NULL,
    [DHF] decimal(18,4) NULL
)
GO

CREATE TABLE [dbo].[Period] (
    [PERIOD] nvarchar(200) NOT NULL PRIMARY KEY,
    [PYEAR] int NULL,
    [PMONTH] int NULL,
    [FDAY] nvarchar(200) NULL,
    [TDAY] nvarchar(200) NULL,
    [CLOSED] nvarchar(200) NULL,
    [CLOSEUSER] nvarchar(200) NULL,
    [CLOSEDATE] datetime NULL,
    [CLOSEDATETYPE] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[sys_Period] (
    [CLOSED] nvarchar(200) NULL,
    [COMPANYID] varchar(36) NULL,
    [PERIOD] nvarchar(200) NULL,
    [PMONTH] int NULL,
    [PYEAR] int NULL
)
GO

CREATE TABLE [dbo].[sys_template] (
    [COMPANYID] varchar(36) NULL,
    [GID] varchar(36) NULL,
    [TEMPLATE] nvarchar(200) NULL,
    [TEMPLATETYPE] nvarchar(200) NULL
)
GO

-- A prepayment (ch_fee_advance_payment, by its BILLNO) after a settlement used it or gave it back:
-- its used amount is the sum of its settlement rows (ch_fee_advance_payment_detail), and it is
-- finished once that covers its amount. @stl_no, the settlement's number, names the change.
CREATE PROCEDURE [dbo].[p_update_payment]
    @con_no varchar(50),
    @stl_no varchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON
    UPDATE ch_fee_advance_payment
       SET DOAMOUNT = ISNULL((SELECT SUM(ISNULL(d.DOAMOUNT, 0)) FROM ch_fee_advance_payment_detail d WHERE d.BILLNO = @con_no), 0)
     WHERE BILLNO = @con_no
    UPDATE ch_fee_advance_payment
       SET ISFINISH = CASE WHEN ISNULL(DOAMOUNT, 0) >= ISNULL(AMOUNT, 0) THEN 1 ELSE 0 END
     WHERE BILLNO = @con_no
END
GO
