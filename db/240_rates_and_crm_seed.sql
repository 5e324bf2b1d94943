-- The WebForms carrier rates, CRM and reports: the data their screens start from.

-- The seeded user sees every carrier sales rate (the sales lists read their range by this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000001', 'modCrmPriceCarrierSellList', N'销售运价', '~/PriceCarrier/CrmPriceCarrierSellList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000002', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000001', 0, 0)
GO

-- The seeded user sees and edits every client quotation (list, its grid source and the quotation form read this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000003', 'modCRMClientQuotationList', N'客户报价', '~/CRM/CRMClientQuotationList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000004', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000003', 0, 0)
GO

-- The seeded user sees every question of the client FAQ (its grid source and form read this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000005', 'modCRMInfoFaqList', N'询价报价', '~/CRM/CRMInfoFaqInfo.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000006', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000005', 0, 0)
GO

-- The FAQ form writes the shipment it asks about with the question (CRMInfoFAQEntity).
ALTER TABLE crm_info_faq ADD PORTLOAD nvarchar(200) NULL, PORTDISCHARGE nvarchar(200) NULL, ETD datetime NULL, CNTRTOTAL nvarchar(200) NULL, ISTHROUGH bit NULL DEFAULT (0), GOODSNAME nvarchar(200) NULL, KGS decimal(18,4) NULL, PRICE decimal(18,4) NULL, SHORTNAME nvarchar(200) NULL
GO

-- V_OP_BSCARD: one row a business bill with its fees summed (the sales profit report, CRM/SaleProfitReport,
-- reads it by these Chinese column names): the bill from V_OP_BILL, its operator's department, its
-- company (分部名称), and receivable (FeeType 1) and payable (2) in RMB, USD and in all (at each fee's rate)
-- summed from its fees in ch_fee (those not deleted);
-- the profit is what is receivable less what is payable, its rate the profit over all that is receivable.
CREATE VIEW [dbo].[v_op_bscard] AS
    SELECT B.BSNO AS 编号, B.OPLBNAME AS 业务类型, B.CUSTOMERNAME AS 委托单位, B.CUSTNO AS 业务编号, B.MBLNO AS 主提单号, B.HBLNO AS 分提单号
        , B.BSSOURCE AS 业务来源, B.GOODSNAME AS 商品名称, B.CARRIER AS 船公司, B.VESSEL AS 船名, B.VOYNO AS 航次, B.LANE AS 航线, B.ETD AS 开船日期
        , (SELECT TOP 1 UB.DEPTNAME FROM [user] U INNER JOIN user_baseinfo UB ON UB.USERID = U.GID WHERE U.SHOWNAME = B.OP) AS 操作部门, B.OP AS 操作员, B.SALE AS 揽货人
        , B.NETWEIGHT AS 净重, B.KGS AS 重量, B.TEU AS 箱TEU, B.CNTRTOTAL AS 集装箱
        , G.RMBDR AS 应收RMB, G.USDDR AS 应收USD, G.RMBCR AS 应付RMB, G.USDCR AS 应付USD, G.TTLDR AS 合计应收, G.TTLCR AS 合计应付
        , ISNULL(G.RMBDR, 0) - ISNULL(G.RMBCR, 0) AS 利润RMB, ISNULL(G.USDDR, 0) - ISNULL(G.USDCR, 0) AS 利润USD, ISNULL(G.TTLDR, 0) - ISNULL(G.TTLCR, 0) AS 毛利润
        , CONVERT(varchar(20), CONVERT(decimal(18,2), CASE WHEN ISNULL(G.TTLDR, 0) = 0 THEN 0 ELSE (ISNULL(G.TTLDR, 0) - ISNULL(G.TTLCR, 0)) / G.TTLDR * 100 END)) + '%' AS 利润率
        , C.NAME AS 分部名称
    FROM v_op_bill B
    LEFT JOIN (SELECT BsNo AS BSNO,
            SUM(CASE WHEN FeeType = 1 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBDR,
            SUM(CASE WHEN FeeType = 2 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBCR,
            SUM(CASE WHEN FeeType = 1 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDDR,
            SUM(CASE WHEN FeeType = 2 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDCR,
            SUM(CASE WHEN FeeType = 1 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS TTLDR,
            SUM(CASE WHEN FeeType = 2 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS TTLCR
        FROM ch_fee WHERE ISNULL(ISDELETE, 0) = 0 GROUP BY BsNo) G ON G.BSNO = B.BSNO
    LEFT JOIN company C ON C.GID = B.CORPID
GO

-- The seeded user sees every salesman's profit (the report reads this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000007', 'modSaleProfitReport', N'销售利润报表', '~/CRM/SaleProfitReport.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000008', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000007', 0, 0)
GO

-- The seeded user sees every customer's price query (the three query logs read this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000009', 'modEBPricequeryLogList', N'运价查询记录', '~/PriceCarrier/EBPricequeryLogList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000010', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000009', 0, 0)
GO

-- VW_MULTIPLEBUSINESSREPORT: the sea export bills with their fee totals (fee_gain, as the bills' fee
-- screens keep them through p_op_gain), one row a bill, which the multiple business report
-- (Reports/ReportGridSource.aspx) lists and searches by number, customer, operator, vessel, voyage and ETD;
-- its totals (ReportDA) sum the same two tables.
CREATE VIEW [dbo].[VW_MultipleBusinessReport] AS
    SELECT A.BSNO, A.CUSTNO, A.CUSTOMERNAME, A.MBLNO, A.HBLNO, A.ORDERNO, A.VESSEL, A.VOYNO, A.ETD, A.PORTLOAD, A.PORTDISCHARGE
        , A.OP, A.SALE, A.CORPID, A.BSSTATUS, A.FEESTATUS
        , ISNULL(B.RMBDR, 0) AS RMBDR, ISNULL(B.USDDR, 0) AS USDDR, ISNULL(B.DRTTL, 0) AS DRTTL
        , ISNULL(B.RMBCR, 0) AS RMBCR, ISNULL(B.USDCR, 0) AS USDCR, ISNULL(B.CRTTL, 0) AS CRTTL
        , ISNULL(B.DRTTL, 0) - ISNULL(B.CRTTL, 0) AS TTLPROFIT
    FROM op_seae AS A LEFT JOIN fee_gain AS B ON A.BSNO = B.BSNO
GO

-- VW_OP_ZENMERIO: the sea import bills with their lock states in words (as MsOpBillDAL words them) and
-- their latest operation status (op_status), which the sea import export (Reports/RptExport.aspx,
-- MsOpZenmerioIndex) reads.
CREATE VIEW [dbo].[VW_OP_ZENMERIO] AS
    SELECT Z.*
        , (CASE Z.BSSTATUS WHEN 1 THEN N'锁定' ELSE N'未锁定' END) AS BSSTATUSREF
        , (CASE Z.FEESTATUS WHEN 1 THEN N'锁定' ELSE N'未锁定' END) AS FEESTATUSREF
        , (SELECT TOP 1 S.STATUS FROM op_status S WHERE S.BSNO = Z.BSNO ORDER BY S.COMPTIME DESC, S.INPUTTIME DESC) AS OPSTATUS
    FROM op_zenmerio Z
GO

-- t_crm_client: the client pool (database crmCsDataName), where the client assignment list
-- (CRM/CRMClientAssignListGridSource, handle isjhcu) looks up an approved client by its short name.
CREATE TABLE [dbo].[t_crm_client] (
    [GID] varchar(50) NOT NULL PRIMARY KEY DEFAULT (NEWID()),
    [客户简称] nvarchar(100) NULL
)
GO
