-- What the codes, reports, customer quotation and system screens of MvcShipping
-- read that db/ did not make.

-- The seeded user's data ranges on these screens (VW_User_Authority of 180_data_ranges.sql: 0 all).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000002', 'modCompanys', N'分公司管理', '~/MvcShipping/MsCompanys/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000003', 'modFeeModifyreportRange', N'运费调整', '~/MvcShipping/MsRptFeeModify/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000004', 'modFeeStatusreportRange', N'费用状态', '~/MvcShipping/MsRptFeeStatus/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000005', 'modInvTotalreportRange', N'开票统计', '~/MvcShipping/MsRptInvTotal/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000006', 'modMonthProfitreportRange', N'客户月利润', '~/MvcShipping/MsRptOpProfitMonth/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000007', 'modNoTotalMonthRange', N'月度汇总统计', '~/MvcShipping/MsRptNoTotalMonth/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000008', 'modNoTotalZlRange', N'账龄汇总统计', '~/MvcShipping/MsRptNoTotalZl/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000009', 'modNoTotalreportRange', N'汇总统计', '~/MvcShipping/MsRptNoTotal/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000011', 'modProfitCompareRange', N'利润比较', '~/MvcShipping/MsRptOpProfitCompare/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000012', 'modProfitpercentRange', N'利润占比', '~/MvcShipping/MsRptOpProfitPerCent/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000014', 'modRptCustFeeGroupRange', N'客户费用分组统计', '~/MvcShipping/MsRptCustFeeGroup/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000015', 'modSaleProfitShare', N'销售提成', '~/MvcShipping/MsRptSaleBalProfitShare/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000016', 'modProfitzouRange', N'利润走势', '~/MvcShipping/MsRptOpProfitZou/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000017', 'modZjTotalreportRange', N'资金汇总', '~/MvcShipping/MsRptZjTotal/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000018', 'modcwfundsRange', N'资金统计', '~/MvcShipping/MsRptCwFunds/Index', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  SELECT NEWID(), 'U0000000-0000-0000-0000-000000000001', GID, 0, 0 FROM user_authority_info WHERE GID LIKE 'I0000000-0000-0000-0280-%'
GO

-- The report range screen (MsSysReportRangeSet) lists a company's reports with their default flag.
ALTER TABLE [dbo].[sys_report] ADD [ISDEFAULT] bit NULL DEFAULT (0)
GO

-- The home page's modules that a user picks on MsMainForm (main_module): the announcements, shown to
-- every user (ISSYS), and the bills waiting for the user.
INSERT INTO main_module (GID, MODULENAME, MODULETITLE, MODULEURL, MODULEWIDTH, ISUSE, ISSYS, CREATETIME) VALUES ('I0000000-0000-0000-0281-000000000001', 'Announce', N'公告', '/MvcShipping/MsAnnounce/Index', 50, 1, 1, '2024-01-01')
INSERT INTO main_module (GID, MODULENAME, MODULETITLE, MODULEURL, MODULEWIDTH, ISUSE, ISSYS, CREATETIME) VALUES ('I0000000-0000-0000-0281-000000000002', 'WorkFlow', N'待办事项', '/CommMng/WorkFlow/Index', 50, 1, 0, '2024-01-02')
GO

-- The companies screen (MsCompanys) reads each company's database name (DBNAME) with its row.
ALTER TABLE [dbo].[company] ADD [DBNAME] nvarchar(100) NULL
GO

-- V_OP_GAIN_SUM: a bill's fees summed, one row a bill (BSNO), as the profit and fee reports read
-- them beside V_OP_BILL: receivable (FeeType 1, DR) and payable (2, CR) amounts in RMB, in USD and
-- in other currencies (each in its own currency), and in all (TTL, in RMB at each fee's rate); the
-- same of what is settled (STL..., the fee's Settlement) and without tax (NOTAX..., NoTaxAmount).
CREATE VIEW [dbo].[v_op_gain_sum] AS
SELECT BsNo AS BSNO,
    SUM(CASE WHEN FeeType = 1 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBDR,
    SUM(CASE WHEN FeeType = 2 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBCR,
    SUM(CASE WHEN FeeType = 1 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDDR,
    SUM(CASE WHEN FeeType = 2 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDCR,
    SUM(CASE WHEN FeeType = 1 AND Currency NOT IN ('RMB', 'USD') THEN ISNULL(Amount, 0) ELSE 0 END) AS OTDR,
    SUM(CASE WHEN FeeType = 2 AND Currency NOT IN ('RMB', 'USD') THEN ISNULL(Amount, 0) ELSE 0 END) AS OTCR,
    SUM(CASE WHEN FeeType = 1 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS TTLDR,
    SUM(CASE WHEN FeeType = 2 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS TTLCR,
    SUM(CASE WHEN FeeType = 1 AND Currency = 'RMB' THEN ISNULL(Settlement, 0) ELSE 0 END) AS STLRMBDR,
    SUM(CASE WHEN FeeType = 2 AND Currency = 'RMB' THEN ISNULL(Settlement, 0) ELSE 0 END) AS STLRMBCR,
    SUM(CASE WHEN FeeType = 1 AND Currency = 'USD' THEN ISNULL(Settlement, 0) ELSE 0 END) AS STLUSDDR,
    SUM(CASE WHEN FeeType = 2 AND Currency = 'USD' THEN ISNULL(Settlement, 0) ELSE 0 END) AS STLUSDCR,
    SUM(CASE WHEN FeeType = 1 AND Currency NOT IN ('RMB', 'USD') THEN ISNULL(Settlement, 0) ELSE 0 END) AS STLOTDR,
    SUM(CASE WHEN FeeType = 2 AND Currency NOT IN ('RMB', 'USD') THEN ISNULL(Settlement, 0) ELSE 0 END) AS STLOTCR,
    SUM(CASE WHEN FeeType = 1 THEN ISNULL(Settlement, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS STLTTLDR,
    SUM(CASE WHEN FeeType = 2 THEN ISNULL(Settlement, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS STLTTLCR,
    SUM(CASE WHEN FeeType = 1 AND Currency = 'RMB' THEN ISNULL(NoTaxAmount, 0) ELSE 0 END) AS NOTAXRMBDR,
    SUM(CASE WHEN FeeType = 2 AND Currency = 'RMB' THEN ISNULL(NoTaxAmount, 0) ELSE 0 END) AS NOTAXRMBCR,
    SUM(CASE WHEN FeeType = 1 AND Currency = 'USD' THEN ISNULL(NoTaxAmount, 0) ELSE 0 END) AS NOTAXUSDDR,
    SUM(CASE WHEN FeeType = 2 AND Currency = 'USD' THEN ISNULL(NoTaxAmount, 0) ELSE 0 END) AS NOTAXUSDCR,
    SUM(CASE WHEN FeeType = 1 AND Currency NOT IN ('RMB', 'USD') THEN ISNULL(NoTaxAmount, 0) ELSE 0 END) AS NOTAXOTDR,
    SUM(CASE WHEN FeeType = 2 AND Currency NOT IN ('RMB', 'USD') THEN ISNULL(NoTaxAmount, 0) ELSE 0 END) AS NOTAXOTCR,
    SUM(CASE WHEN FeeType = 1 THEN ISNULL(NoTaxAmount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS NOTAXTTLDR,
    SUM(CASE WHEN FeeType = 2 THEN ISNULL(NoTaxAmount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS NOTAXTTLCR
FROM ch_fee
GROUP BY BsNo
GO

-- V_MAX_SETTLEMENTTIME: when a customer's fees on a bill were last settled: the latest settlement
-- (ch_fee_Settlement, not deleted) that one of them went into (ch_fee_do), one row a bill and
-- customer, as the outstanding fee reports (MsRptNoTotal, MsRptNoFeeDetail, MsRptNoTotalZl) join it.
CREATE VIEW [dbo].[V_MAX_SETTLEMENTTIME] AS
SELECT D.bsno AS BSNO, D.customername AS CUSTOMERNAME, MAX(S.SETTLETIME) AS SETTLETIME
FROM ch_fee_do D INNER JOIN ch_fee_Settlement S ON S.BILLNO = D.BILLNO
WHERE ISNULL(S.ISDELETE, 0) = 0
GROUP BY D.bsno, D.customername
GO

-- The customers' monthly balances (ch_custbalance, written by the month close of ChMonthCloseDAL and
-- read by the receivable aging screen MsRptCustDrCr) are kept by year and month.
ALTER TABLE [dbo].[ch_custbalance] ADD [YEAR] int NULL, [MONTH] int NULL
GO

-- V_FEE_DO_SETTLEMENT: the settled lines (ch_fee_do) of the settlements that stand (ch_fee_Settlement,
-- not deleted), each with its settlement's time and kind (BILLTYPE 1 receipt, 2 payment), its amount
-- in the settlement's currency at the settlement's rate (CURRENCY, AMOUNT, EXCHANGERATE) and in the
-- fee's own (ORIGCURRENCY, ORIGAMOUNT) at the fee's rate (ORIGEXCHANGERATE, ch_fee.ExChangerate), as
-- the sales commission report (MsRptSaleBalProfitShare) reads the receipts of a bill.
CREATE VIEW [dbo].[v_fee_do_settlement] AS
SELECT D.Gid AS GID, D.BILLNO, D.bsno AS BSNO, D.feeid AS FEEID, D.feetype AS FEETYPE, D.feename AS FEENAME, D.customername AS CUSTOMERNAME,
    D.CURRENCY, D.AMOUNT, D.EXCHANGERATE, ISNULL(D.ORIGCURRENCY, F.Currency) AS ORIGCURRENCY, D.ORIGAMOUNT,
    ISNULL(F.ExChangerate, 1) AS ORIGEXCHANGERATE, S.SETTLETIME, S.BILLTYPE
FROM ch_fee_do D
INNER JOIN ch_fee_Settlement S ON S.BILLNO = D.BILLNO
LEFT JOIN ch_fee F ON F.GId = D.feeid
WHERE ISNULL(S.ISDELETE, 0) = 0 AND ISNULL(D.ISDELETED, 0) = 0
GO

-- V_FEE_RATE: the exchange difference of the foreign-currency fees settled in RMB (MsRptFeeSettleDiff):
-- a line's amount in the fee's currency (ORIGAMOUNT) at the settlement's rate (EXRATE) against the
-- fee's own rate (EXCHANGERATE); RATEDIFF the difference in RMB as the company gains it: a receivable
-- settled at a higher rate gains, a payable settled at a higher rate loses.
CREATE VIEW [dbo].[v_fee_rate] AS
SELECT BSNO, FEEID, FEETYPE, FEENAME, CUSTOMERNAME, ORIGCURRENCY AS CURRENCY, ORIGEXCHANGERATE AS EXCHANGERATE, EXCHANGERATE AS EXRATE,
    ORIGAMOUNT, CAST(ISNULL(ORIGAMOUNT, 0) * (ISNULL(EXCHANGERATE, 0) - ORIGEXCHANGERATE) * (CASE WHEN FEETYPE = 2 THEN -1 ELSE 1 END) AS decimal(18,4)) AS RATEDIFF,
    BILLNO, SETTLETIME
FROM v_fee_do_settlement
WHERE CURRENCY = 'RMB' AND ORIGCURRENCY <> 'RMB'
GO

-- V_OP_GAIN_SUM_INV: the fee sums of a bill that the business profit report (MsRptOpProfit) joins to
-- V_OP_BILL: the same columns and figures as V_OP_GAIN_SUM.
CREATE VIEW [dbo].[v_op_gain_sum_INV] AS
SELECT * FROM v_op_gain_sum
GO

-- V_MAX_SETTLEMENTTIME_BSDR: when a bill's receivables were last settled (the sales commission
-- report's settlement date).
CREATE VIEW [dbo].[V_MAX_SETTLEMENTTIME_BSDR] AS
SELECT BSNO, MAX(SETTLETIME) AS SETTLETIME
FROM v_fee_do_settlement
WHERE FEETYPE = 1
GROUP BY BSNO
GO

-- V_OP_BILL_GAIN: each bill (V_OP_BILL) with its fee sums (V_OP_GAIN_SUM, 0 without fees), its profit
-- by currency and in all, its rate of profit on the payables (as MsRptFeeStatus shows it), what is
-- not yet settled (NO...) and its fee lock as text, for the sales commission report.
CREATE VIEW [dbo].[v_op_bill_gain] AS
SELECT B.*, (CASE B.FEESTATUS WHEN 1 THEN N'锁定' ELSE N'未锁定' END) AS FEESTATUSREF,
    ISNULL(G.RMBDR, 0) AS RMBDR, ISNULL(G.RMBCR, 0) AS RMBCR, ISNULL(G.STLRMBDR, 0) AS STLRMBDR, ISNULL(G.STLRMBCR, 0) AS STLRMBCR,
    ISNULL(G.USDDR, 0) AS USDDR, ISNULL(G.USDCR, 0) AS USDCR, ISNULL(G.STLUSDDR, 0) AS STLUSDDR, ISNULL(G.STLUSDCR, 0) AS STLUSDCR,
    ISNULL(G.OTDR, 0) AS OTDR, ISNULL(G.OTCR, 0) AS OTCR, ISNULL(G.STLOTDR, 0) AS STLOTDR, ISNULL(G.STLOTCR, 0) AS STLOTCR,
    ISNULL(G.TTLDR, 0) AS TTLDR, ISNULL(G.TTLCR, 0) AS TTLCR, ISNULL(G.STLTTLDR, 0) AS STLTTLDR, ISNULL(G.STLTTLCR, 0) AS STLTTLCR,
    ISNULL(G.USDDR - G.USDCR, 0) AS USDPROFIT, ISNULL(G.RMBDR - G.RMBCR, 0) AS RMBPROFIT, ISNULL(G.OTDR - G.OTCR, 0) AS OTPROFIT, ISNULL(G.TTLDR - G.TTLCR, 0) AS TTLPROFIT,
    (CASE WHEN ISNULL(G.TTLCR, 0) = 0 THEN N'无法计算' ELSE ltrim(str((G.TTLDR - G.TTLCR) / G.TTLCR * 100, 10, 2)) + '%' END) AS PROFITRATE,
    ISNULL(G.RMBDR - G.STLRMBDR, 0) AS RMBNODR, ISNULL(G.USDDR - G.STLUSDDR, 0) AS USDNODR, ISNULL(G.OTDR - G.STLOTDR, 0) AS OTNODR, ISNULL(G.TTLDR - G.STLTTLDR, 0) AS TTLNODR,
    ISNULL(G.RMBCR - G.STLRMBCR, 0) AS RMBNOCR, ISNULL(G.USDCR - G.STLUSDCR, 0) AS USDNOCR, ISNULL(G.OTCR - G.STLOTCR, 0) AS OTNOCR, ISNULL(G.TTLCR - G.STLTTLCR, 0) AS TTLNOCR
FROM v_op_bill B
LEFT JOIN v_op_gain_sum G ON G.BSNO = B.BSNO
GO

-- V_FUNDS: the money that went through the company's bank accounts (MsRptCwFunds): each settlement
-- that stands, its RMB amount on its RMB account and its foreign amount (in the settlement's currency,
-- at its rate) on its foreign account, received (FEETYPE 1, a receipt settlement) or paid (2), dated
-- by the settlement's bill date, with the settling user's name. FEENAME names the kind of bill
-- ('收费结算', '付费结算', as tSysBillType names them); an opening balance would be FEENAME '期初余额',
-- which nothing of the program enters.
CREATE VIEW [dbo].[v_funds] AS
SELECT S.GID, S.BILLDATE, S.BILLNO, S.CUSTOMERNAME, CAST(CASE S.BILLTYPE WHEN 1 THEN N'收费结算' ELSE N'付费结算' END AS nvarchar(200)) AS FEENAME,
    CAST('RMB' AS nvarchar(200)) AS CURRENCY, S.ACCOUNTRMB AS ACCOUNT, S.BILLTYPE AS FEETYPE, S.BILLTYPE, S.REMARK,
    ISNULL((SELECT TOP 1 U.SHOWNAME FROM [user] U WHERE U.GID = S.SETTLEUSER), S.SETTLEUSER) AS SETTLEUSER, S.SETTLETIME,
    CAST(1 AS decimal(18,4)) AS EXCHANGERATE, S.AMOUNTRMB AS AMOUNT, S.COMPANYID
FROM ch_fee_Settlement S
WHERE ISNULL(S.ISDELETE, 0) = 0 AND ISNULL(S.AMOUNTRMB, 0) <> 0
UNION ALL
SELECT S.GID, S.BILLDATE, S.BILLNO, S.CUSTOMERNAME, CAST(CASE S.BILLTYPE WHEN 1 THEN N'收费结算' ELSE N'付费结算' END AS nvarchar(200)) AS FEENAME,
    CAST(CASE WHEN ISNULL(S.CURR, 'RMB') = 'RMB' THEN 'USD' ELSE S.CURR END AS nvarchar(200)) AS CURRENCY, S.ACCOUNTUSD AS ACCOUNT, S.BILLTYPE AS FEETYPE, S.BILLTYPE, S.REMARK,
    ISNULL((SELECT TOP 1 U.SHOWNAME FROM [user] U WHERE U.GID = S.SETTLEUSER), S.SETTLEUSER) AS SETTLEUSER, S.SETTLETIME,
    S.RATE AS EXCHANGERATE, S.AMOUNTUSD AS AMOUNT, S.COMPANYID
FROM ch_fee_Settlement S
WHERE ISNULL(S.ISDELETE, 0) = 0 AND ISNULL(S.AMOUNTUSD, 0) <> 0
GO

-- V_FEE_DO_SETTLEMENT_BS: the settled lines of V_FEE_DO_SETTLEMENT with their bill's source, sales,
-- kind and sales department, as the month close (ChMonthCloseDAL) sums a month's settlements into
-- the customers' balances (ch_custbalance).
CREATE VIEW [dbo].[v_fee_do_settlement_bs] AS
SELECT S.*, B.BSSOURCE, B.BSSOURCEDETAIL, B.SALE, B.OPLBNAME, B.SALEDEPT
FROM v_fee_do_settlement S
INNER JOIN v_op_bill B ON B.BSNO = S.BSNO
GO
