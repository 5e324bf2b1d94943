-- Group I (issue 22): what the codes, reports, customer quotation and system screens of MvcShipping
-- read that db/ did not make.

-- The seeded user's data ranges on the group's screens (VW_User_Authority of 180_mvc_jobs.sql: 0 all).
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
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('I0000000-0000-0000-0280-000000000013', 'modProfitreportRange', N'业务利润统计', '~/MvcShipping/MsRptOpProfit/Index', 0)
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
