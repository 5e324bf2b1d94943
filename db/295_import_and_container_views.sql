-- MVC Import, MvcContainer, CommMng, SysMng: the views that their screens read.

-- A tank's latest inspection and latest insurance (MsCodeCtnTkDAL joins them on LINKGID).
CREATE VIEW [dbo].[v_top_Code_CtnTkInspect] AS
SELECT t.GID, t.LINKGID, t.DEPOT, t.DEPOTDATE, t.INSPECTDATE, t.CYCLE, t.INSPECTCORP
FROM Code_CtnTkInspect t
WHERE t.GID = (SELECT TOP 1 i.GID FROM Code_CtnTkInspect i WHERE i.LINKGID = t.LINKGID ORDER BY i.INSPECTDATE DESC, i.INPUTTIME DESC)
GO

CREATE VIEW [dbo].[v_top_Code_CtnTkInsurance] AS
SELECT t.GID, t.LINKGID, t.BSNO, t.BEGINDATE, t.ENDDATE, t.CORPSNAME
FROM Code_CtnTkInsurance t
WHERE t.GID = (SELECT TOP 1 i.GID FROM Code_CtnTkInsurance i WHERE i.LINKGID = t.LINKGID ORDER BY i.ENDDATE DESC, i.INPUTTIME DESC)
GO

-- A container's latest business card, with the leg it is on now: the return leg once it has a
-- destination, else the outbound one (V... columns), and the tank's status.
CREATE VIEW [dbo].[v_top_opctnbscard] AS
SELECT b.*, c.CTNSTATUS,
    CASE WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_DESTPORT ELSE b.DESTPORT END AS VDESTPORT,
    CASE WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_DESTPORT_STATOIN ELSE b.DESTPORT_STATOIN END AS VDESTPORT_STATOIN,
    CASE WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_DEST_RTCNT_TIME ELSE b.DEST_RTCNT_TIME END AS VDEST_RTCNT_TIME,
    CASE WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_ARRIVALDATE ELSE b.ARRIVALDATE END AS VETA,
    CASE WHEN ISNULL(b.CURSTATOIN, '') <> '' THEN b.CURSTATOIN WHEN ISNULL(b.I_DESTPORT, '') <> '' THEN b.I_DESTPORT_STATOIN ELSE b.DESTPORT_STATOIN END AS VCURSTATOIN
FROM op_ctnbscard b
LEFT JOIN code_ctntk c ON c.CTNNO = b.CTNNO
WHERE b.GID = (SELECT TOP 1 o.GID FROM op_ctnbscard o WHERE o.CTNNO = b.CTNNO ORDER BY o.PORTLOAD_CNT_TIME DESC, o.INPUTTIME DESC)
GO

-- The import licence's number (approvalController.Save takes bill type 0203).
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('K0000000-0000-0000-0295-000000000203', '0203', N'进口许可证', 1, 4, 1, 'SP', 1, 'YYYYMM', 0, 'Import_approval', 12, 2)
GO

-- A licence's weight: used (written off on contracts, plus what was used before it was entered),
-- selected (given to contracts' cargo), what remains of it and what can still be given.
CREATE VIEW [dbo].[vMsAppUsed] AS
SELECT a.id AS app_id,
    ISNULL(a.usedweight, 0) + ISNULL(SUM(CASE WHEN st.cancellation = '1' THEN st.[weight] ELSE 0 END), 0) AS used,
    ISNULL(SUM(st.[weight]), 0) AS selected,
    ISNULL(a.[Weight], 0) - ISNULL(a.usedweight, 0) - ISNULL(SUM(CASE WHEN st.cancellation = '1' THEN st.[weight] ELSE 0 END), 0) AS remain,
    ISNULL(a.[Weight], 0) - ISNULL(a.usedweight, 0) - ISNULL(SUM(st.[weight]), 0) AS canbeused
FROM Import_approval a
LEFT JOIN Import_Appstate st ON st.app_id = a.id
GROUP BY a.id, a.[Weight], a.usedweight
GO

-- The numbers of the bills of one kind (ch_fee_do.CATEGORY: 1 settlement, 4 payment request,
-- 5 receipt request, 6 invoice...) that a fee has gone into, comma-separated.
CREATE FUNCTION [dbo].[f_danhao] (@FeeId nvarchar(200), @Category int)
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(BILLNO, ',') FROM ch_fee_do WHERE feeid = @FeeId AND CATEGORY = @Category AND ISNULL(BILLNO, '') <> ''), '')
END
GO

-- VW_USER: a user with the particulars the screens look up by user, department or company: the
-- user's name, department (user_baseinfo) and company (user_company).
CREATE VIEW [dbo].[vw_user] AS
SELECT u.GID AS USERID, u.CODENAME, u.SHOWNAME, u.USERNAME, u.ISDELETED, u.ISDISABLE,
    b.DEPTGID, b.DEPTNAME, b.COMPANYNAME, b.EMAIL1, b.MOBILE,
    (SELECT TOP 1 c.COMPANYID FROM user_company c WHERE c.USERID = u.GID) AS COMPANYID
FROM [user] u
LEFT JOIN user_baseinfo b ON b.USERID = u.GID
GO

-- Yes or no for a flag (1 is yes), as the import contract lists show their flags.
CREATE FUNCTION [dbo].[F_YN] (@Value int)
RETURNS nvarchar(10)
AS
BEGIN
    RETURN CASE @Value WHEN 1 THEN N'是' ELSE N'否' END
END
GO

-- The container release application's number (MsOpCtnApplyController.Save looks the rule up by
-- its name, 放箱审批) by the business date: bill type 0320.
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('K0000000-0000-0000-0295-000000000301', '0320', N'放箱审批', 1, 4, 1, 'FX', 1, 'YYYYMM', 0, 'op_ctnapply', 12, 2)
INSERT INTO sys_billno_set (GID, COMPANYID, OPLBNAME, RULEBLNO, RULEDATETYPE, BILLTYPE, ISEDIT) VALUES ('K0000000-0000-0000-0295-000000000302', 'C0000000-0000-0000-0000-000000000001', N'放箱审批', '', N'业务日期', '0320', 0)
GO

-- The seeded user sees the container release applications that they entered or run.
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('K0000000-0000-0000-0295-000000000401', 'modOpCtnApply', N'放箱审批', '~/MvcContainer/MsOpCtnApply/SalesIndex', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('K0000000-0000-0000-0295-000000000402', 'U0000000-0000-0000-0000-000000000001', 'K0000000-0000-0000-0295-000000000401', 3, 3)
GO

-- The import cargo's weight units (enum 11): VerNo is the unit's rate to the kilogram-based
-- price (PortOperate's SetPrice divides the weight and multiplies the price by it).
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '11', '1', N'公斤', 1, '1')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '11', '2', N'磅', 2, '2.2046')
GO

-- The day a fee went into its latest bill of one kind (ch_fee_do.CATEGORY, as f_danhao): the
-- import fee lists show when a fee was settled.
CREATE FUNCTION [dbo].[F_SettlementDate] (@FeeId nvarchar(200), @Category int)
RETURNS nvarchar(10)
AS
BEGIN
    RETURN ISNULL((SELECT CONVERT(varchar(10), MAX(createtime), 23) FROM ch_fee_do WHERE feeid = @FeeId AND CATEGORY = @Category), '')
END
GO

-- A trade contract's cargo as the import lists show it in one cell: the names, factories,
-- prices and licence validity of its cargo lines, comma-separated, and its boxes, weight,
-- amount and paid amount summed (Import_Cargo by ContractNo).
CREATE FUNCTION [dbo].[f_str] (@ContractNo nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(name, ',') FROM Import_Cargo WHERE ContractNo = @ContractNo AND ISNULL(name, '') <> ''), '')
END
GO

CREATE FUNCTION [dbo].[f_FactoryNo] (@ContractNo nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(FactoryNo, ',') FROM Import_Cargo WHERE ContractNo = @ContractNo AND ISNULL(FactoryNo, '') <> ''), '')
END
GO

CREATE FUNCTION [dbo].[f_price] (@ContractNo nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(CONVERT(varchar(30), CONVERT(numeric(18,2), price)), ',') FROM Import_Cargo WHERE ContractNo = @ContractNo AND price IS NOT NULL), '')
END
GO

CREATE FUNCTION [dbo].[f_productiondate] (@ContractNo nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(CONVERT(varchar(10), Productiondate, 23), ',') FROM Import_Cargo WHERE ContractNo = @ContractNo AND Productiondate IS NOT NULL), '')
END
GO

-- The latest valid date of the import licences given to a contract's cargo (Import_Appstate).
CREATE FUNCTION [dbo].[f_validdate] (@ContractNo nvarchar(200))
RETURNS nvarchar(10)
AS
BEGIN
    RETURN ISNULL((SELECT CONVERT(varchar(10), MAX(a.ValidDate), 23) FROM Import_Appstate st JOIN Import_approval a ON a.id = st.app_id WHERE st.ContractNo = @ContractNo), '')
END
GO

CREATE FUNCTION [dbo].[f_count] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN ISNULL((SELECT SUM(BoxCount) FROM Import_Cargo WHERE ContractNo = @ContractNo), 0)
END
GO

CREATE FUNCTION [dbo].[f_weight] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN ISNULL((SELECT SUM([weight]) FROM Import_Cargo WHERE ContractNo = @ContractNo), 0)
END
GO

CREATE FUNCTION [dbo].[f_amount] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN ISNULL((SELECT SUM(Amount) FROM Import_Cargo WHERE ContractNo = @ContractNo), 0)
END
GO

CREATE FUNCTION [dbo].[f_pay_Amount_single] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN ISNULL((SELECT SUM(pay_Amount) FROM Import_Cargo WHERE ContractNo = @ContractNo), 0)
END
GO

-- A contract's profit by profit group: code_PROFIT maps a fee group of code_fee (its feename
-- column) to the profit group (FEEGROUP: 付汇, 冷藏, 代理, 货款, 融资); a group's profit is its
-- receivable fees less its payable ones, in RMB. vxxhprofitsum counts the fees that are entered or
-- on their way (the audit list's gross profit counts the same statuses); vxxhprofitVoucher only the
-- audited ones, which a voucher books.
CREATE VIEW [dbo].[vxxhprofitsum] AS
SELECT f.BsNo AS bsno,
    SUM(CASE WHEN p.FEEGROUP = N'付汇' THEN f.amt ELSE 0 END) AS FHPROFIT,
    SUM(CASE WHEN p.FEEGROUP = N'冷藏' THEN f.amt ELSE 0 END) AS LCPROFIT,
    SUM(CASE WHEN p.FEEGROUP = N'代理' THEN f.amt ELSE 0 END) AS OTPROFIT,
    SUM(CASE WHEN p.FEEGROUP = N'货款' THEN f.amt ELSE 0 END) AS HK_profit,
    SUM(CASE WHEN p.FEEGROUP = N'融资' THEN f.amt ELSE 0 END) AS RZ_profit
FROM (SELECT BsNo, FeeName, CASE WHEN FeeType = 1 THEN 1 ELSE -1 END * ISNULL(Amount, 0) * ISNULL(ExChangerate, 1) AS amt
      FROM ch_fee WHERE FeeType IN (1, 2) AND FeeStatus IN (0, 1, 2, 8, 9, 11)) f
JOIN code_fee cf ON cf.NAME = f.FeeName
JOIN code_PROFIT p ON p.feename = cf.FEEGROUP
GROUP BY f.BsNo
GO

CREATE VIEW [dbo].[vxxhprofitVoucher] AS
SELECT f.BsNo AS bsno,
    SUM(CASE WHEN p.FEEGROUP = N'付汇' THEN f.amt ELSE 0 END) AS FHPROFIT,
    SUM(CASE WHEN p.FEEGROUP = N'冷藏' THEN f.amt ELSE 0 END) AS LCPROFIT,
    SUM(CASE WHEN p.FEEGROUP = N'代理' THEN f.amt ELSE 0 END) AS OTPROFIT,
    SUM(CASE WHEN p.FEEGROUP = N'货款' THEN f.amt ELSE 0 END) AS HK_profit,
    SUM(CASE WHEN p.FEEGROUP = N'融资' THEN f.amt ELSE 0 END) AS RZ_profit
FROM (SELECT BsNo, FeeName, CASE WHEN FeeType = 1 THEN 1 ELSE -1 END * ISNULL(Amount, 0) * ISNULL(ExChangerate, 1) AS amt
      FROM ch_fee WHERE FeeType IN (1, 2) AND FeeStatus IN (0, 8, 9)) f
JOIN code_fee cf ON cf.NAME = f.FeeName
JOIN code_PROFIT p ON p.feename = cf.FEEGROUP
GROUP BY f.BsNo
GO

-- The contract goes to finance (GARTADOR's CWStart, from the finance lock screen): a contract in
-- state 5 moves to 6, stamped with the time.
CREATE PROCEDURE [dbo].[sMsCwStart]
    @ContractNo nvarchar(200)
AS
BEGIN
    UPDATE Import_main SET Mainstate = 6, MODIFIEDTIME = GETDATE() WHERE ContractNo = @ContractNo AND Mainstate = 5
END
GO

-- Advance receipts and payments (CWAdvancePayment, ImportAdvancePayment) and financing orders
-- (Finance) are numbered by bill types 0204 and 0206.
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('K0000000-0000-0000-0295-000000000204', '0204', N'预收付款', 1, 4, 1, 'YF', 1, 'YYYYMM', 0, 'ch_fee_advance_payment', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('K0000000-0000-0000-0295-000000000206', '0206', N'融资', 1, 4, 1, 'RZ', 1, 'YYYYMM', 0, 'Import_Finance', 12, 2)
GO

-- A financing order's lists read its banks' interest, the banks' names and what the customer and
-- the banks have been repaid (FinanceDAL.GetDataList).
ALTER TABLE [dbo].[Import_Finance] ADD [FINANCE_BANK] nvarchar(200) NULL, [BANK_INTEREST_RATE] decimal(18,4) NULL, [BANK_INTEREST] decimal(18,4) NULL,
    [CUST_INTEREST_RATE] decimal(18,4) NULL, [CUST_INTEREST] decimal(18,4) NULL, [CUSTSTLAMOUNT] decimal(18,4) NULL, [BANKSTLAMOUNT] decimal(18,4) NULL
GO

CREATE FUNCTION [dbo].[f_financeBank] (@F_NO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(BANK, ',') FROM IMPORT_FINANCE_BANK WHERE F_NO = @F_NO AND ISNULL(BANK, '') <> ''), '')
END
GO

-- After its repayment lines change (Import_Finance_Body: F_TYPE 1 what the customer repays, 2
-- what is repaid to the bank) or a bank settlement takes its banks' shares (IMPORT_FINANCE_BANK's
-- DOAMOUNT), a financing order's repaid amounts are summed again.
CREATE PROCEDURE [dbo].[p_update_Finance]
    @con_no nvarchar(200)
AS
BEGIN
    SET NOCOUNT ON
    UPDATE Import_Finance
       SET CUSTSTLAMOUNT = ISNULL((SELECT SUM(ISNULL(b.F_AMOUNT, 0)) FROM Import_Finance_Body b WHERE b.F_NO = @con_no AND b.F_TYPE = '1'), 0),
           BANKSTLAMOUNT = ISNULL((SELECT SUM(ISNULL(b.F_AMOUNT, 0)) FROM Import_Finance_Body b WHERE b.F_NO = @con_no AND b.F_TYPE = '2'), 0)
                         + ISNULL((SELECT SUM(ISNULL(k.DOAMOUNT, 0)) FROM IMPORT_FINANCE_BANK k WHERE k.F_NO = @con_no), 0)
     WHERE F_NO = @con_no
END
GO

-- An advance receipt or payment starts with nothing used of it: its remainder (AMOUNT - DOAMOUNT)
-- is the whole amount until settlements take from it.
ALTER TABLE [dbo].[ch_fee_advance_payment] ADD CONSTRAINT [DF_ch_fee_advance_payment_DOAMOUNT] DEFAULT (0) FOR [DOAMOUNT]
GO

-- VW_WMS_DETAIL: the warehouse's ledger, one row a lot taken in (WMS) with each issue taken from it
-- (WMS_OUT_Detail, the _OUT columns; NID is the issue's GID, or the lot's while nothing went out),
-- as the warehouse detail lists and the import and OA stock reports' details read it.
CREATE VIEW [dbo].[VW_WMS_DETAIL] AS
    SELECT ISNULL(D.GID, W.GID) AS NID, W.GID, D.INBSNO AS INBSNO_OUT, W.CORPID, W.BLNO, W.CUSTOMNO, W.CUSTNO, W.CUSTOMERNAME
        , W.CUSTOMERNAME AS CLIENTNAME, W.WMSDATE AS DODATE
        , D.CUSTOMERNAME AS CUSTOMERNAME_OUT, W.STORAGENAME, W.GOODSNAME, W.GOODSSTANDARD, W.GOODSMODEL, W.WMSNO
        , D.OUTBSNO AS OUTBSNO_OUT, D.BSNO AS BSNO_OUT, W.WMSDATE, D.DODATE AS DODATE_OUT, W.GOODSRKSL, W.GOODSRKSLACTUAL
        , D.GOODSPFSL AS GOODSPFSL_OUT, W.GOODSSTOCK, W.CHARGEUNIT, D.GOODSOUTFEE AS GOODSOUTFEE_OUT, D.GOODSOUTFEEAP AS GOODSOUTFEEAP_OUT
        , W.ARFEE, W.APFEE, D.ARFEE AS ARFEE_OUT, D.APFEE AS APFEE_OUT, W.FREESTORAGEPERIOD, W.CONTRACTNO, W.GOODSPACK
        , D.TRUCKNO AS TRUCKNO_OUT, D.REMARK AS REMARK_OUT, W.MODIFIEDUSER, W.MODIFIEDTIME, D.CREATEUSER AS CREATEUSER_OUT, D.CREATETIME AS CREATETIME_OUT
    FROM WMS W
    LEFT JOIN WMS_OUT_Detail D ON D.INBSNO = W.GID
    WHERE ISNULL(W.ISDELETE, 0) = 0
GO
