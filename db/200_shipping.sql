-- The WebForms sea export and shipping screens: the seeded user's data ranges on its screens, and the
-- views that its reports and lists read (fees: FeeType 1 receivable/DR, 2 payable/CR; Amount in the
-- fee's Currency, ExChangerate to RMB, Settlement the settled part, Invoice the invoiced part).

-- The data ranges that the screens' code asks for by name (VW_User_Authority: 0 = all).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000001', 'modSeaeOrderList', N'订舱委托', '~/Shipping/SeaeOrderList.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000002', 'modSeaeOrderAudit', N'订舱审核', '~/Shipping/SeaeOrderAudit.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000003', 'modExchangesUnit', N'往来单位', '~/Shipping/ExchangesUnit.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000004', 'modSeaExportInfoBlissuelist', N'提单签发', '~/Shipping/SeaExportInfoBlissuelist.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000005', 'modSeaExportInfoBlissueSelect', N'提单签发查询', '~/Shipping/SeaExportInfoBlissueSelect.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000006', 'modProfitreportRange', N'利润报表范围', '~/Shipping/ProfitReport.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  SELECT NEWID(), 'U0000000-0000-0000-0000-000000000001', GID, 0, 0 FROM user_authority_info WHERE GID LIKE 'A0000000-0000-0000-0200-%'
GO

-- VW_OP_BLISSUE: the bill of lading issues (op_blissue) with their sea export bill's numbers,
-- vessel and ETD, as the issue query lists and filters them.
CREATE VIEW [dbo].[VW_OP_BLISSUE] AS
    SELECT I.ID AS BLISSUEID, I.BSNO, I.BLNO, I.BLNAME, I.BLORDERNO, I.BLSTATUS, I.BSINKNO, I.ISSUETYPE, I.OPNAME, I.OPTIME, I.DElFLAG, I.EXPRESSCORP, I.EXPRESSNO, I.PUTSINGLE, I.PUTSINGLETIME, I.REMARK,
           S.MBLNO, S.HBLNO, S.CUSTNO, S.ORDERNO, S.VESSEL, S.VOYNO, S.ETD, S.CUSTOMERNAME, S.CORPID, S.INPUTBY, S.OP, S.SALE
    FROM op_blissue I INNER JOIN op_seae S ON S.BSNO = I.BSNO
GO

-- VW_OP_SEA_ALL: the sea export bills with the name of their business kind (MODULENAME, BSTYPE),
-- and VW_OP_SEA_ALL_FEE: their fees, one row a fee, with the fee's customer (customername) and
-- its amount, settled and invoiced part, as the booking summary filters them by the same condition.
CREATE VIEW [dbo].[VW_OP_SEA_ALL] AS
    SELECT BSNO, CAST(N'海运出口' AS nvarchar(200)) AS MODULENAME, CAST(N'海运出口' AS nvarchar(200)) AS BSTYPE, CUSTOMERNAME, CUSTNO, MBLNO, HBLNO, VESSEL, VOYNO, ETD, PORTLOAD, PORTDISCHARGE, CARRIER, SALE, OP, INPUTBY, CORPID, ACCDATE, BSDATE, BSSTATUS, FEESTATUS, TEU, CNTRTOTAL
    FROM op_seae
GO

CREATE VIEW [dbo].[VW_OP_SEA_ALL_FEE] AS
    SELECT S.BSNO, CAST(N'海运出口' AS nvarchar(200)) AS MODULENAME, CAST(N'海运出口' AS nvarchar(200)) AS BSTYPE, F.CustomerName AS CUSTOMERNAME, S.CUSTOMERNAME AS BSCUSTOMERNAME, S.CUSTNO, S.MBLNO, S.HBLNO, S.VESSEL, S.VOYNO, S.ETD, S.PORTDISCHARGE, S.SALE, S.OP, S.CORPID, S.ACCDATE,
           F.FeeType AS FEETYPE, F.FeeName AS FEENAME, F.Currency AS CURRENCY, F.ExChangerate AS EXCHANGERATE, F.Amount AS AMOUNT, F.Settlement AS SETTLEMENT, F.Invoice AS INVOICE
    FROM op_seae S INNER JOIN ch_fee F ON F.BsNo = S.BSNO
GO

-- VW_SUMDR / VW_SUMCR: the receivable (DR) / payable (CR) fees of every kind of business bill, one
-- row a fee, for the summaries by customer (nid: the customer and kind), kind (bstype), period and
-- (receivables) the bill's salesman (SALE):
-- RMB, USD and total (at the fee's rate) amounts, settled (SS) and unsettled (WS), and of the
-- receivables the invoiced part (KP).
CREATE VIEW [dbo].[VW_SUMDR] AS
    SELECT F.CustomerName + B.OPLBNAME AS nid, B.OPLBNAME AS bstype, F.CustomerName AS customername, B.ACCDATE, B.SALE, B.CORPID, B.BSNO,
           (CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS hjRMB,
           (CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS hjRMBSS,
           (CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0) ELSE 0 END) AS hjRMBWS,
           (CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS hjUSD,
           (CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS hjUSDSS,
           (CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0) ELSE 0 END) AS hjUSDWS,
           (CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Invoice, 0) ELSE 0 END) AS hjRMBKP,
           (CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Invoice, 0) ELSE 0 END) AS hjUSDKP,
           ISNULL(F.Amount, 0) * ISNULL(F.ExChangerate, 1) AS hj,
           ISNULL(F.Settlement, 0) * ISNULL(F.ExChangerate, 1) AS hjSS,
           (ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0)) * ISNULL(F.ExChangerate, 1) AS hjWS,
           ISNULL(F.Invoice, 0) * ISNULL(F.ExChangerate, 1) AS hjKP
    FROM ch_fee F INNER JOIN v_op_bill B ON B.BSNO = F.BsNo
    WHERE F.FeeType = 1
GO

CREATE VIEW [dbo].[VW_SUMCR] AS
    SELECT F.CustomerName + B.OPLBNAME AS nid, B.OPLBNAME AS bstype, F.CustomerName AS customername, B.ACCDATE, B.CORPID, B.BSNO,
           (CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS hjRMB,
           (CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS hjRMBSS,
           (CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0) ELSE 0 END) AS hjRMBWS,
           (CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS hjUSD,
           (CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS hjUSDSS,
           (CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0) ELSE 0 END) AS hjUSDWS,
           ISNULL(F.Amount, 0) * ISNULL(F.ExChangerate, 1) AS hj,
           ISNULL(F.Settlement, 0) * ISNULL(F.ExChangerate, 1) AS hjSS,
           (ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0)) * ISNULL(F.ExChangerate, 1) AS hjWS
    FROM ch_fee F INNER JOIN v_op_bill B ON B.BSNO = F.BsNo
    WHERE F.FeeType = 2
GO

-- VW_OWEFEE_DR / VW_OWEFEE_CR / VW_OWEFEE: a business bill's fees owed, one row a bill and fee
-- customer (stlCUSTOMERNAME): receivable RMB and USD (RMBDR, USDDR), received (..DRTTL, the settled
-- part), invoiced (..DRKP) and the RMB balance still to receive (RMBBLC, at the fees' rates); payable
-- (RMBCR, USDCR), paid (..CRTTL) and the RMB still to pay (RMBDIFF).
CREATE VIEW [dbo].[VW_OWEFEE_DR] AS
    SELECT B.BSNO, B.OPLBNAME AS bstype, F.CustomerName AS stlCUSTOMERNAME, B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO, S.CONTRACTNO, B.ACCDATE, B.VESSEL, B.VOYNO, B.ETD, B.PORTDISCHARGE, B.SALE, B.OP, B.INPUTBY, B.CORPID,
           SUM(CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS RMBDR,
           SUM(CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS RMBDRTTL,
           SUM(CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Invoice, 0) ELSE 0 END) AS RMBDRKP,
           SUM(CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS USDDR,
           SUM(CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS USDDRTTL,
           SUM(CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Invoice, 0) ELSE 0 END) AS USDDRKP,
           SUM((ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0)) * ISNULL(F.ExChangerate, 1)) AS RMBBLC
    FROM ch_fee F INNER JOIN v_op_bill B ON B.BSNO = F.BsNo LEFT JOIN op_seae S ON S.BSNO = B.BSNO
    WHERE F.FeeType = 1
    GROUP BY B.BSNO, B.OPLBNAME, F.CustomerName, B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO, S.CONTRACTNO, B.ACCDATE, B.VESSEL, B.VOYNO, B.ETD, B.PORTDISCHARGE, B.SALE, B.OP, B.INPUTBY, B.CORPID
GO

CREATE VIEW [dbo].[VW_OWEFEE_CR] AS
    SELECT B.BSNO, B.OPLBNAME AS bstype, F.CustomerName AS stlCUSTOMERNAME, B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO, S.CONTRACTNO, B.ACCDATE, B.VESSEL, B.VOYNO, B.ETD, B.PORTDISCHARGE, B.SALE, B.OP, B.INPUTBY, B.CORPID,
           SUM(CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS RMBCR,
           SUM(CASE WHEN F.Currency = 'RMB' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS RMBCRTTL,
           SUM(CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS USDCR,
           SUM(CASE WHEN F.Currency = 'USD' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS USDCRTTL,
           SUM((ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0)) * ISNULL(F.ExChangerate, 1)) AS RMBDIFF
    FROM ch_fee F INNER JOIN v_op_bill B ON B.BSNO = F.BsNo LEFT JOIN op_seae S ON S.BSNO = B.BSNO
    WHERE F.FeeType = 2
    GROUP BY B.BSNO, B.OPLBNAME, F.CustomerName, B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO, S.CONTRACTNO, B.ACCDATE, B.VESSEL, B.VOYNO, B.ETD, B.PORTDISCHARGE, B.SALE, B.OP, B.INPUTBY, B.CORPID
GO

CREATE VIEW [dbo].[VW_OWEFEE] AS
    SELECT B.BSNO, B.OPLBNAME AS bstype, F.CustomerName AS stlCUSTOMERNAME, B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO, S.CONTRACTNO, B.ACCDATE, B.VESSEL, B.VOYNO, B.ETD, B.PORTDISCHARGE, B.SALE, B.OP, B.INPUTBY, B.CORPID,
           SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS RMBDR,
           SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'RMB' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS RMBDRTTL,
           SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'RMB' THEN ISNULL(F.Invoice, 0) ELSE 0 END) AS RMBDRKP,
           SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'USD' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS USDDR,
           SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'USD' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS USDDRTTL,
           SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'USD' THEN ISNULL(F.Invoice, 0) ELSE 0 END) AS USDDRKP,
           SUM(CASE WHEN F.FeeType = 1 THEN (ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0)) * ISNULL(F.ExChangerate, 1) ELSE 0 END) AS RMBBLC,
           SUM(CASE WHEN F.FeeType = 2 AND F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS RMBCR,
           SUM(CASE WHEN F.FeeType = 2 AND F.Currency = 'RMB' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS RMBCRTTL,
           SUM(CASE WHEN F.FeeType = 2 AND F.Currency = 'USD' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS USDCR,
           SUM(CASE WHEN F.FeeType = 2 AND F.Currency = 'USD' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS USDCRTTL,
           SUM(CASE WHEN F.FeeType = 2 THEN (ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0)) * ISNULL(F.ExChangerate, 1) ELSE 0 END) AS RMBDIFF
    FROM ch_fee F INNER JOIN v_op_bill B ON B.BSNO = F.BsNo LEFT JOIN op_seae S ON S.BSNO = B.BSNO
    WHERE F.FeeType IN (1, 2)
    GROUP BY B.BSNO, B.OPLBNAME, F.CustomerName, B.CUSTOMERNAME, B.CUSTNO, B.MBLNO, B.HBLNO, S.CONTRACTNO, B.ACCDATE, B.VESSEL, B.VOYNO, B.ETD, B.PORTDISCHARGE, B.SALE, B.OP, B.INPUTBY, B.CORPID
GO

-- VW_PROFIT: a business bill of every kind with its particulars and profit: receivable and payable
-- RMB and USD, both in RMB at the fees' rates (DRTTL, CRTTL), the profit in RMB, USD and in all
-- (TTLPROFIT), and the profit rate (TTLPROFIT of CRTTL, in %).
CREATE VIEW [dbo].[VW_PROFIT] AS
    SELECT B.BSNO, B.OPLBNAME AS bstypename, B.BSSTATUS, B.FEESTATUS, B.ACCDATE, B.CUSTOMERNAME, B.MBLNO, S.CONTRACTNO, B.CUSTNO, B.HBLNO, B.BSSOURCE, B.TRADETYPE, B.GOODSNAME, B.CARRIER, B.VESSEL, B.VOYNO, B.LANE, B.FORWARDER, B.ETD,
           S.SALEDEPT AS DEPTNAME, B.OP, B.SALE, B.INPUTBY, B.DOC, B.CUSTSERVICE, B.CORPID, B.NETWEIGHT, B.KGS, B.TEU, B.CNTRTOTAL, P.RMBDR, P.USDDR, P.RMBCR, P.USDCR, P.DRTTL, P.CRTTL,
           P.RMBDR - P.RMBCR AS RMBPROFIT, P.USDDR - P.USDCR AS USDPROFIT, P.DRTTL - P.CRTTL AS TTLPROFIT,
           CONVERT(varchar(20), CONVERT(decimal(18,2), (CASE WHEN P.CRTTL = 0 THEN 0 ELSE (P.DRTTL - P.CRTTL) / P.CRTTL * 100 END))) + '%' AS PROFITRATE
    FROM v_op_bill B LEFT JOIN op_seae S ON S.BSNO = B.BSNO
    INNER JOIN (SELECT BsNo,
           SUM(CASE WHEN FeeType = 1 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBDR,
           SUM(CASE WHEN FeeType = 1 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDDR,
           SUM(CASE WHEN FeeType = 2 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBCR,
           SUM(CASE WHEN FeeType = 2 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDCR,
           SUM(CASE WHEN FeeType = 1 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 1) ELSE 0 END) AS DRTTL,
           SUM(CASE WHEN FeeType = 2 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 1) ELSE 0 END) AS CRTTL
        FROM ch_fee WHERE FeeType IN (1, 2) GROUP BY BsNo) P ON P.BsNo = B.BSNO
GO

-- op_seae_hs: the HS lines of a sea export bill record who entered them (SeaExportInfoHS inserts
-- CREATEUSER with each line).
ALTER TABLE [dbo].[op_seae_hs] ADD [CREATEUSER] varchar(36) NULL
GO

-- ch_fee_modify: a fee's modification requests keep the fee's unit as the fee does (ch_fee.Unit,
-- text such as 票 or 箱), not as a number.
ALTER TABLE [dbo].[ch_fee_modify] ALTER COLUMN [UNIT] nvarchar(200) NULL
GO

-- crm_orderfee: a booking order's fees hold their kind as the fee grid reads it (FEETYPE, a number:
-- 1 receivable, 2 payable) and the unit as text (UNIT, such as 票), as ch_fee does.
ALTER TABLE [dbo].[crm_orderfee] ALTER COLUMN [FEETYPE] int NULL
GO
ALTER TABLE [dbo].[crm_orderfee] ALTER COLUMN [UNIT] nvarchar(200) NULL
GO

-- op_blissue: an issue record gets its id and time when it is written (the sign-in, checkout and
-- surrender inserts name neither; the lists and the surrender audit address a record by its ID).
ALTER TABLE [dbo].[op_blissue] ADD CONSTRAINT [DF_op_blissue_ID] DEFAULT (newid()) FOR [ID]
GO
ALTER TABLE [dbo].[op_blissue] ADD CONSTRAINT [DF_op_blissue_OPTIME] DEFAULT (getdate()) FOR [OPTIME]
GO

-- op_seae: a sea export bill has no issue status, id, handler or handling time of its own: those
-- are the issue records' (op_blissue). The issue lists join both tables and name these columns
-- unqualified (BLSTATUS, id, OPNAME, OPTIME), which SQL Server refuses as ambiguous while the bill
-- carries copies of them.
ALTER TABLE [dbo].[op_seae] DROP COLUMN [BLSTATUS]
GO
ALTER TABLE [dbo].[op_seae] DROP COLUMN [id]
GO
ALTER TABLE [dbo].[op_seae] DROP COLUMN [OPNAME]
GO
ALTER TABLE [dbo].[op_seae] DROP COLUMN [OPTIME]
GO

-- info_client: a trading partner entered on its form gets its id when it is written (the form's
-- insert names no GId; the form then reads the new partner's GId back by its code).
ALTER TABLE [dbo].[info_client] ADD CONSTRAINT [DF_info_client_GId] DEFAULT (newid()) FOR [GId]
GO

-- proc_isClientRepeat: a trading partner entered twice (old) is merged into the one kept (new):
-- the bills, booking orders and fees that name the old one by its short name name the new one, its
-- contacts and contracts move to the new one, and the old one is removed. Returns 1 when done, 0
-- when both are the same partner or the old one is not there.
CREATE PROCEDURE [dbo].[proc_isClientRepeat]
    @oldGID varchar(36),
    @oldCODENAME varchar(20),
    @oldSHORTNAME varchar(20),
    @oldDESCRIPTION varchar(50),
    @newGID varchar(36),
    @newCODENAME varchar(20),
    @newSHORTNAME varchar(20),
    @newDESCRIPTION varchar(50),
    @strUserID varchar(36),
    @strUserName varchar(150)
AS
BEGIN
    IF @oldGID = @newGID OR NOT EXISTS (SELECT GId FROM info_client WHERE GId = @oldGID)
        RETURN 0
    UPDATE op_seae SET CUSTOMERNAME = @newSHORTNAME WHERE CUSTOMERNAME = @oldSHORTNAME
    UPDATE crm_seaeorder SET CUSTOMERNAME = @newSHORTNAME WHERE CUSTOMERNAME = @oldSHORTNAME
    UPDATE ch_fee SET CustomerName = @newSHORTNAME WHERE CustomerName = @oldSHORTNAME
    UPDATE info_client_contact SET LINKID = @newGID WHERE LINKID = @oldGID
    UPDATE info_client_contract SET LINKID = @newGID WHERE LINKID = @oldGID
    DELETE FROM info_client WHERE GId = @oldGID
    RETURN 1
END
GO

-- proc_isClientUpdate: a trading partner's code, short name and description change, and the
-- bills, booking orders and fees that name it by its short name follow. Returns 1 when done, 0 when
-- the partner is not there or another partner has the new code.
CREATE PROCEDURE [dbo].[proc_isClientUpdate]
    @GID varchar(36),
    @oldCODENAME varchar(20),
    @oldSHORTNAME varchar(20),
    @oldDESCRIPTION varchar(50),
    @newCODENAME varchar(20),
    @newSHORTNAME varchar(20),
    @newDESCRIPTION varchar(50),
    @strUserID varchar(36),
    @strUserName varchar(150)
AS
BEGIN
    IF NOT EXISTS (SELECT GId FROM info_client WHERE GId = @GID) OR EXISTS (SELECT GId FROM info_client WHERE CODENAME = @newCODENAME AND GId <> @GID)
        RETURN 0
    UPDATE info_client SET CODENAME = @newCODENAME, SHORTNAME = @newSHORTNAME, DESCRIPTION = @newDESCRIPTION, MODIFIEDUSER = @strUserID, MODIFIEDTIME = GETDATE() WHERE GId = @GID
    UPDATE op_seae SET CUSTOMERNAME = @newSHORTNAME WHERE CUSTOMERNAME = @oldSHORTNAME
    UPDATE crm_seaeorder SET CUSTOMERNAME = @newSHORTNAME WHERE CUSTOMERNAME = @oldSHORTNAME
    UPDATE ch_fee SET CustomerName = @newSHORTNAME WHERE CustomerName = @oldSHORTNAME
    RETURN 1
END
GO

-- info_client_share: a partner shared with a company gets the share's id when it is written (the
-- share screen's insert names no GID; its list addresses a share by it).
ALTER TABLE [dbo].[info_client_share] ADD CONSTRAINT [DF_info_client_share_GID] DEFAULT (newid()) FOR [GID]
GO

-- The company settings that the sea export entry reads when a bill is saved: whether company DEMO
-- takes a master / house bill number that another bill already has (false: refused).
INSERT INTO attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE, TYPEID, STATE, SORT, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000101', 'refSubCompanyMBLNO', N'允许主提单号重复', 'false', 'Y0000000-0000-0000-0000-000000000002', 0, 1, 0)
INSERT INTO attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE, TYPEID, STATE, SORT, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000102', 'refSubCompanyHBLNO', N'允许分提单号重复', 'false', 'Y0000000-0000-0000-0000-000000000002', 0, 2, 0)
INSERT INTO company_attribute (GID, ATTRIBUTEID, COMPANYID, VALUE, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000111', 'A0000000-0000-0000-0200-000000000101', 'C0000000-0000-0000-0000-000000000001', 'false', 0)
INSERT INTO company_attribute (GID, ATTRIBUTEID, COMPANYID, VALUE, ISDELETE) VALUES ('A0000000-0000-0000-0200-000000000112', 'A0000000-0000-0000-0200-000000000102', 'C0000000-0000-0000-0000-000000000001', 'false', 0)
GO

-- A bill's status colour (SeaExportInfo's edit) is looked up by its kind's name (BSTYPE = '海运出口'), not a number.
ALTER TABLE [dbo].[code_bsstatus] ALTER COLUMN [BSTYPE] nvarchar(200) NULL
GO

-- An EDI file's bills are kept in temp_op_seae_edi as a whole bill (TempOpSeaeEdiEntity: op_seae's columns beside the
-- document, its state and cause) before they become bills: the columns of op_seae it lacked.
ALTER TABLE [dbo].[temp_op_seae_edi] ADD
    [MASTERNO] nvarchar(200) NULL,
    [BSSTATUS] bit NULL,
    [FEESTATUS] bit NULL,
    [BSDATE] datetime NULL,
    [ACCDATE] varchar(20) NULL,
    [HBLNO] nvarchar(200) NULL,
    [CUSTNO] nvarchar(200) NULL,
    [TRANSNO] nvarchar(200) NULL,
    [CUSTOMERNAME] nvarchar(200) NULL,
    [BLTYPE] nvarchar(200) NULL,
    [SHIPPERID] nvarchar(max) NULL,
    [CONSIGNEEID] nvarchar(max) NULL,
    [NOTIFYPARTYID] nvarchar(max) NULL,
    [SHIPPER] nvarchar(max) NULL,
    [CONSIGNEE] nvarchar(max) NULL,
    [NOTIFYPARTY] nvarchar(max) NULL,
    [AGENTID] nvarchar(200) NULL,
    [AGENT] nvarchar(200) NULL,
    [YARD] nvarchar(200) NULL,
    [ETD] datetime NULL,
    [CLOSINGDATE] datetime NULL,
    [ETA] datetime NULL,
    [PlACERECEIPT] nvarchar(200) NULL,
    [PORTLOADID] nvarchar(200) NULL,
    [PORTDISCHARGEID] nvarchar(200) NULL,
    [PLACEDELIVERYID] nvarchar(200) NULL,
    [PLACEDELIVERY] nvarchar(200) NULL,
    [DESTINATIONID] nvarchar(200) NULL,
    [DESTINATION] nvarchar(200) NULL,
    [NOBILL] nvarchar(200) NULL,
    [ISSUETYPE] nvarchar(200) NULL,
    [ISSUEDATE] nvarchar(200) NULL,
    [ISSUEPLACE] nvarchar(200) NULL,
    [BLFRT] nvarchar(200) NULL,
    [PREPARDAT] nvarchar(200) NULL,
    [PAYABLEAT] nvarchar(200) NULL,
    [SERVICE] nvarchar(200) NULL,
    [MARKS] nvarchar(max) NULL,
    [CNTRSEALNO] nvarchar(200) NULL,
    [NOPKGS] nvarchar(200) NULL,
    [DESCRIPTION] nvarchar(max) NULL,
    [GOODSNAME] nvarchar(200) NULL,
    [GROSSWEIGHT] decimal(18,4) NULL,
    [MEASUREMENT] nvarchar(200) NULL,
    [KINDPKGS] nvarchar(200) NULL,
    [TOTALNO] nvarchar(200) NULL,
    [CNTRNO] nvarchar(200) NULL,
    [CNTR1] int NULL,
    [CNTR2] int NULL,
    [CNTR3] int NULL,
    [CNTR4] int NULL,
    [CNTR5] int NULL,
    [CNTR6] int NULL,
    [CNTR7] int NULL,
    [CNTR8] int NULL,
    [CNTR9] int NULL,
    [CNTR10] int NULL,
    [OTCNTR] int NULL,
    [TEU] int NULL,
    [CNTRTOTAL] nvarchar(200) NULL,
    [INPUTBY] nvarchar(200) NULL,
    [OP] nvarchar(200) NULL,
    [CUSTSERVICE] nvarchar(200) NULL,
    [LANE] nvarchar(200) NULL,
    [SALE] nvarchar(200) NULL,
    [FORWARDER] nvarchar(200) NULL,
    [CUSTOMSER] nvarchar(200) NULL,
    [TRUCKER] nvarchar(200) NULL,
    [INVNO] nvarchar(200) NULL,
    [CARGOID] nvarchar(200) NULL,
    [DCLASS] nvarchar(200) NULL,
    [DUNNO] nvarchar(200) NULL,
    [REEFERF] nvarchar(200) NULL,
    [TEMPID] nvarchar(200) NULL,
    [TEMPSET] nvarchar(200) NULL,
    [TEMPMAX] nvarchar(200) NULL,
    [TEMPMIN] nvarchar(200) NULL,
    [BSSOURCE] nvarchar(200) NULL,
    [BSSOURCEDETAIL] nvarchar(max) NULL,
    [CUSTOMSNUM] int NULL,
    [CONTRACTNO] nvarchar(200) NULL,
    [ORDTYPE] nvarchar(200) NULL,
    [ORDERNO] nvarchar(200) NULL,
    [INSURANCEER] nvarchar(200) NULL,
    [INSURANCENO] nvarchar(200) NULL,
    [INAMOUT] decimal(18,4) NULL,
    [ISVOU] bit NULL,
    [VOUNO] nvarchar(200) NULL,
    [REMARK] nvarchar(max) NULL,
    [STATUS1] bit NULL,
    [STATUS2] bit NULL,
    [STATUS3] bit NULL,
    [STATUS4] bit NULL,
    [STATUS5] bit NULL,
    [ISFUMIGATION] bit NULL,
    [ISSTORAGE] bit NULL,
    [ISLAND] bit NULL,
    [ISCUSTOMS] bit NULL,
    [ISINSPECTION] bit NULL,
    [ISBOOKING] bit NULL,
    [ISAGENT] bit NULL,
    [ISHBLNO] bit NULL,
    [SERVICE9] bit NULL,
    [SERVICE10] bit NULL,
    [DOC] nvarchar(200) NULL,
    [PACKINGTYPE] nvarchar(200) NULL,
    [WAREHOUSE] nvarchar(200) NULL,
    [CLOSEDOCDATE] datetime NULL,
    [INTOPORTDATE] datetime NULL,
    [CORPID] nvarchar(200) NULL,
    [SALEDEPT] nvarchar(200) NULL,
    [MBLFRT] nvarchar(200) NULL,
    [CREATETIME] datetime NULL,
    [STLNAME] nvarchar(200) NULL,
    [STLDATE] datetime NULL,
    [ORDERTYPE] nvarchar(200) NULL,
    [OPERATORCODE] nvarchar(200) NULL,
    [OPERATOR] nvarchar(200) NULL,
    [OPERATOREMAIL] nvarchar(200) NULL,
    [OPERATORTEL] nvarchar(200) NULL,
    [OPERATORFAX] nvarchar(200) NULL,
    [FINANCIALSTAFFCODE] nvarchar(200) NULL,
    [FINANCIALSTAFF] nvarchar(200) NULL,
    [FINANCIALSTAFFEMAIL] nvarchar(200) NULL,
    [FINANCIALSTAFFTEL] nvarchar(200) NULL,
    [FINANCIALSTAFFFAX] nvarchar(200) NULL
GO

-- A cheque's amount is written digit by digit up to 百亿 (ChFeeChequeEntity: BAIYI, SHIYI, YI, QIANWAN...): its 亿 digit.
ALTER TABLE [dbo].[ch_fee_cheque] ADD [YI] nvarchar(200) NULL
GO

-- A user's grid settings are read back by their kind as a number (UserSettingDA: GetInt32, an Int parameter).
ALTER TABLE [dbo].[user_setting] ALTER COLUMN [TYPE] int NULL
GO
