-- MvcShipping's bills, operations, fees and warehouse: the views, functions and
-- procedures that their screens read and that no other file of db/ makes, worked out from their callers.

-- V_OP_RAILWAY: the railway bills as the railway list shows them: the columns of op_railway that it reads, with
-- the lock states' names and the bill's last operation status (what GetDataListStr reads from the
-- table itself).
CREATE VIEW [dbo].[v_op_railway] AS
    SELECT B.BSNO, B.MASTERNO, B.BSSTATUS, B.FEESTATUS, B.BSDATE, B.ACCDATE, B.MBLNO, B.HBLNO,
        B.ORDERNO, B.CUSTNO, B.TRANSNO, B.CUSTOMERNAME, B.BLTYPE, B.TRANSTYPE, B.TRANSDIRECT, B.TRAINNO,
        B.BSSOURCE, B.BSSOURCEDETAIL, B.PLACETRANSITENAME, B.ISVOU, B.VOUNO, B.REMARK, B.CARRIER,
        B.PlACERECEIPT, B.PLACELOADID, B.PLACELOAD, B.PLACELOADENAME, B.DESTINATIONID, B.DESTINATION,
        B.DESTINATIONDETAIL, B.DESTINATIONENAME, B.PLACETRANSITID, B.PLACETRANSIT, B.SETOUTDATE,
        B.TRAINREPORTDATE, B.TRAINDAY, B.STATIONTIME, B.ETA, B.PREVESSEL, B.PREVOY, B.VESSELDAY,
        B.REPLACEDOCDATE, B.CUSTOMDATE, B.CUSTOMCLEARDATE, B.CUSTOMTRANSITCORP, B.SHENCODE, B.CODESTATUS,
        B.SHENCODETIME, B.GIVECODETIME, B.ARRIVEPLACETRANSIT, B.SETOUTPLACETRANSIT, B.TRANSITDAY,
        B.RETRAINNO, B.FRPLACETRANSITID, B.FRPLACETRANSIT, B.ARRIVEFRPLACETRANSIT, B.RECTNTYPE, B.RECTNDATE,
        B.ARRIVALDATE, B.ONROADDATE, B.ONROADPLACE, B.RETURNCTNCORP, B.RETURNDATE, B.RECEIVECTNDATE,
        B.RECEIVEYARD, B.CTNSOURCE, B.CTNALL, B.CTNNUM, B.CNTRNO, B.SEALNO, B.FRSEALNO, B.CTNWEIGHT, B.PKGS,
        B.KINDPKGS, B.KGS, B.CBM, B.GOODSNAME, B.INPUTBY, B.OP, B.CUSTSERVICE, B.LANE, B.SALE, B.DOC,
        B.CORPID, B.SALEDEPT, B.CREATETIME, B.STLNAME, B.STLDATE, B.ORDERTYPE, B.OPERATORCODE, B.OPERATOR,
        B.OPERATOREMAIL, B.OPERATORTEL, B.OPERATORFAX, B.FINANCIALSTAFFCODE, B.FINANCIALSTAFF,
        B.FINANCIALSTAFFEMAIL, B.FINANCIALSTAFFTEL, B.FINANCIALSTAFFFAX, B.ISPRINTPR
        , (CASE B.BSSTATUS WHEN 1 THEN N'锁定' ELSE N'未锁定' END) AS BSSTATUSREF
        , (CASE B.FEESTATUS WHEN 1 THEN N'锁定' ELSE N'未锁定' END) AS FEESTATUSREF
        , (SELECT TOP 1 STATUS FROM op_status WHERE BSNO = B.BSNO ORDER BY COMPTIME DESC, INPUTTIME DESC) AS OPSTATUS
    FROM op_railway B
GO

-- V_OP_BS: every business bill by its number (BSNO), with its table (OPLB), its own numbers and
-- customer: the bills of V_OP_BILL, the customs applications and the import trade contracts
-- (whose bill number is the contract number and whose own number the contract's HTH), and who
-- entered it (INPUTBY; a contract's creator), which the expense claims' bill picker reads.
CREATE VIEW [dbo].[v_op_bs] AS
    SELECT BSNO, OPLB, OPLBNAME, CUSTNO, CUSTOMERNAME, MBLNO, HBLNO, MASTERNO, CAST(NULL AS nvarchar(200)) AS ContractNo, VESSEL, VOYNO, ETD, ETA, PORTLOAD, PORTDISCHARGE, OP, CORPID, ACCDATE, BSDATE, CREATETIME, INPUTBY
    FROM v_op_bill WHERE OPLB <> 'op_apply'
    UNION ALL
    SELECT BSNO, CAST('op_apply' AS nvarchar(200)), CAST(N'报关业务' AS nvarchar(200)), CUSTNO, CUSTOMERNAME, MBLNO, HBLNO, MASTERNO, CONTRACTNO, VESSEL, VOYNO, ETD, ETA, PORTLOAD, PORTDISCHARGE, OP, CORPID, ACCDATE, BSDATE, CREATETIME, INPUTBY
    FROM op_apply
    UNION ALL
    SELECT ContractNo, CAST('import_main' AS nvarchar(200)), CAST(N'进口贸易' AS nvarchar(200)), HTH, buyer, BillNo, CAST(NULL AS nvarchar(200)), CAST(NULL AS nvarchar(200)), ContractNo, Vessel, Voyage, Ex_sailingdate, ArrivalDate, CAST(NULL AS nvarchar(200)), port, OP, CORPID, ACCDATE, creattime, creattime, creator
    FROM Import_main
GO

-- The seeded user's visible and operate ranges (0: all) of these screens, which their lists
-- read from VW_User_Authority by the authority's name (the shape of 180_data_ranges.sql).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000201', 'modOpAiriList', N'空运进口', '~/MvcShipping/MsOpAiri/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000202', 'modOpOtherList', N'其他业务', '~/MvcShipping/MsOpOther/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000203', 'modOpBulkOpwt', N'散货业务', '~/MvcShipping/MsOpBulk/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000204', 'modOpRailwayOpwt', N'铁路业务', '~/MvcShipping/MsOpRailway/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000205', 'modOpApplyOpwt', N'报关业务', '~/MvcShipping/MsOpApply/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000206', 'modOpApplyService', N'报关服务', '~/MvcShipping/MsOpApplyService/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000207', 'modExchangesUnit', N'往来单位', '~/MvcShipping/MsExchangesUnit/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000208', 'modSeaeOrderList', N'海运出口订舱', '~/MvcShipping/MsSeaeOrder/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000209', 'modSeaeOrderAudit', N'订舱审核', '~/MvcShipping/MsSeaeOrder/Audit', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000210', 'modChDuiFeeList', N'对账', '~/MvcShipping/MsChDui/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000211', 'modChDuiAddBillList', N'对账添加业务', '~/MvcShipping/MsChDui/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000212', 'modOpReceiptManagement', N'单证交接', '~/MvcShipping/MsOpReceipt/TemplateAddIndex', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('G0000000-0000-0000-0036-000000000213', 'modRptWmsSettlementListIndex', N'仓储结算', '~/MvcShipping/RptWms/RptWmsSettlementListIndex', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  SELECT NEWID(), 'U0000000-0000-0000-0000-000000000001', GID, 0, 0 FROM user_authority_info WHERE GID LIKE 'G0000000-0000-0000-0036-0000000002__'
GO

-- V_ALL_CLIENT: every use of a client's short name (CUSTNAME) on a business bill or a fee, which
-- the client list reads before it lets a client be deleted.
CREATE VIEW [dbo].[v_all_client] AS
    SELECT CUSTOMERNAME AS CUSTNAME, BSNO FROM v_op_bs
    UNION ALL
    SELECT CUSTOMERNAME AS CUSTNAME, BSNO FROM ch_fee
GO

-- The numbering of the sea bookings (bill type 0309, crm_seaeorder), which a new booking takes
-- its ORDNO from.
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('G0000000-0000-0000-0036-000000000309', '0309', N'订舱委托', 1, 4, 1, 'SO', 1, 'YYYYMM', 0, 'crm_seaeorder', 12, 2)
GO

-- The sea bookings keep the AMS consignee beside the AMS shipper and notify party that the booking
-- screen reads back.
ALTER TABLE [dbo].[crm_seaeorder] ADD [AMSCONSIGNEE] nvarchar(max) NULL
GO

-- A client's STATUS is 0 (in use) until the client screen's code sets it, and its credit limits
-- and dollar rate are 0 until entered: the client model does not write the status, and the
-- client and exchange-unit lists read all five as numbers (clients entered before, as the seeded
-- one, get the same).
ALTER TABLE [dbo].[info_client] ADD CONSTRAINT [DF_info_client_STATUS] DEFAULT (0) FOR [STATUS]
ALTER TABLE [dbo].[info_client] ADD CONSTRAINT [DF_info_client_USDMaxAmountCredit] DEFAULT (0) FOR [USDMaxAmountCredit]
ALTER TABLE [dbo].[info_client] ADD CONSTRAINT [DF_info_client_RMBMaxAmountCredit] DEFAULT (0) FOR [RMBMaxAmountCredit]
ALTER TABLE [dbo].[info_client] ADD CONSTRAINT [DF_info_client_MaxAmountCredit] DEFAULT (0) FOR [MaxAmountCredit]
ALTER TABLE [dbo].[info_client] ADD CONSTRAINT [DF_info_client_USDExchangeRate] DEFAULT (0) FOR [USDExchangeRate]
UPDATE info_client SET STATUS = ISNULL(STATUS, 0), USDMaxAmountCredit = ISNULL(USDMaxAmountCredit, 0), RMBMaxAmountCredit = ISNULL(RMBMaxAmountCredit, 0)
     , MaxAmountCredit = ISNULL(MaxAmountCredit, 0), USDExchangeRate = ISNULL(USDExchangeRate, 0)
GO

-- A customs service starts 未完成 (not finished), as its model does: the model finds the row by
-- its status with its key, and does not write the status itself.
ALTER TABLE [dbo].[op_apply_service] ADD CONSTRAINT [DF_op_apply_service_STATUS] DEFAULT (N'未完成') FOR [STATUS]
GO

-- The customer reconciliations (ch_dui). A fee is on a reconciliation when it is debited to it
-- (ch_fee.ISDEBIT = 1, DEBITNO = the reconciliation's number) or, already debited elsewhere, added to
-- it as a detail (ch_dui_detail); its bills are listed in ch_dui_bill.

-- V_DUI_FEE: the fees of each reconciliation (DUINO), with their unsettled balance (BALAMOUNT); an
-- amount, settlement or rate not entered counts as 0 (a rate as 1), as the lists read them as numbers.
CREATE VIEW [dbo].[v_dui_fee] AS
    SELECT F.DEBITNO AS DUINO, F.GId AS GID, F.BsNo AS BSNO, F.FeeStatus AS FEESTATUS, F.FeeType AS FEETYPE, F.FeeName AS FEENAME
        , F.CustomerName AS CUSTOMERNAME, F.Unit AS UNIT, F.UnitPrice AS UNITPRICE, F.Quantity AS QUANTITY, F.TaxRate AS TAXRATE
        , ISNULL(F.NoTaxAmount, 0) AS NOTAXAMOUNT, ISNULL(F.Amount, 0) AS AMOUNT, F.Currency AS CURRENCY, ISNULL(F.ExChangerate, 1) AS EXCHANGERATE
        , ISNULL(F.Settlement, 0) AS SETTLEMENT, F.Invoice AS INVOICE, F.OrderAmount AS ORDERAMOUNT, F.Remark AS REMARK
        , ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0) AS BALAMOUNT, F.ISDEBIT
    FROM ch_fee F WHERE F.ISDEBIT = 1 AND ISNULL(F.DEBITNO, '') <> ''
    UNION ALL
    SELECT D.DUINO, F.GId, F.BsNo, F.FeeStatus, F.FeeType, F.FeeName, F.CustomerName, F.Unit, F.UnitPrice, F.Quantity, F.TaxRate
        , ISNULL(F.NoTaxAmount, 0), ISNULL(F.Amount, 0), F.Currency, ISNULL(F.ExChangerate, 1), ISNULL(F.Settlement, 0), F.Invoice, F.OrderAmount, F.Remark
        , ISNULL(F.Amount, 0) - ISNULL(F.Settlement, 0), F.ISDEBIT
    FROM ch_dui_detail D INNER JOIN ch_fee F ON F.GId = D.CH_ID
GO

-- V_DUI_ALLFEE_SUM: a reconciliation's (DEBITNO) totals by bill (BSNO): receivable (DR) and
-- payable (CR) in RMB, USD and the other currencies, what is settled of each (STL...), the total
-- in RMB at the fees' rates (TTL...), what is not yet invoiced (NOINVOICE), and the amounts without
-- tax (NOTAX...) that the print without tax shows.
CREATE VIEW [dbo].[v_dui_allfee_sum] AS
    SELECT DUINO AS DEBITNO, BSNO
        , SUM(CASE WHEN FEETYPE = 1 AND CURRENCY = 'RMB' THEN ISNULL(AMOUNT, 0) ELSE 0 END) AS RMBDR
        , SUM(CASE WHEN FEETYPE = 2 AND CURRENCY = 'RMB' THEN ISNULL(AMOUNT, 0) ELSE 0 END) AS RMBCR
        , SUM(CASE WHEN FEETYPE = 1 AND CURRENCY = 'RMB' THEN ISNULL(SETTLEMENT, 0) ELSE 0 END) AS STLRMBDR
        , SUM(CASE WHEN FEETYPE = 2 AND CURRENCY = 'RMB' THEN ISNULL(SETTLEMENT, 0) ELSE 0 END) AS STLRMBCR
        , SUM(CASE WHEN FEETYPE = 1 AND CURRENCY = 'USD' THEN ISNULL(AMOUNT, 0) ELSE 0 END) AS USDDR
        , SUM(CASE WHEN FEETYPE = 2 AND CURRENCY = 'USD' THEN ISNULL(AMOUNT, 0) ELSE 0 END) AS USDCR
        , SUM(CASE WHEN FEETYPE = 1 AND CURRENCY = 'USD' THEN ISNULL(SETTLEMENT, 0) ELSE 0 END) AS STLUSDDR
        , SUM(CASE WHEN FEETYPE = 2 AND CURRENCY = 'USD' THEN ISNULL(SETTLEMENT, 0) ELSE 0 END) AS STLUSDCR
        , SUM(CASE WHEN FEETYPE = 1 AND CURRENCY NOT IN ('RMB', 'USD') THEN ISNULL(AMOUNT, 0) ELSE 0 END) AS OTDR
        , SUM(CASE WHEN FEETYPE = 2 AND CURRENCY NOT IN ('RMB', 'USD') THEN ISNULL(AMOUNT, 0) ELSE 0 END) AS OTCR
        , SUM(CASE WHEN FEETYPE = 1 AND CURRENCY NOT IN ('RMB', 'USD') THEN ISNULL(SETTLEMENT, 0) ELSE 0 END) AS STLOTDR
        , SUM(CASE WHEN FEETYPE = 2 AND CURRENCY NOT IN ('RMB', 'USD') THEN ISNULL(SETTLEMENT, 0) ELSE 0 END) AS STLOTCR
        , SUM(CASE WHEN FEETYPE = 1 THEN ISNULL(AMOUNT, 0) * ISNULL(EXCHANGERATE, 1) ELSE 0 END) AS TTLDR
        , SUM(CASE WHEN FEETYPE = 2 THEN ISNULL(AMOUNT, 0) * ISNULL(EXCHANGERATE, 1) ELSE 0 END) AS TTLCR
        , SUM(CASE WHEN FEETYPE = 1 THEN ISNULL(SETTLEMENT, 0) * ISNULL(EXCHANGERATE, 1) ELSE 0 END) AS STLTTLDR
        , SUM(CASE WHEN FEETYPE = 2 THEN ISNULL(SETTLEMENT, 0) * ISNULL(EXCHANGERATE, 1) ELSE 0 END) AS STLTTLCR
        , SUM((ISNULL(AMOUNT, 0) - ISNULL(INVOICE, 0)) * ISNULL(EXCHANGERATE, 1)) AS NOINVOICE
        , SUM(CASE WHEN FEETYPE = 1 AND CURRENCY = 'RMB' THEN ISNULL(NOTAXAMOUNT, 0) ELSE 0 END) AS NOTAXRMBDR
        , SUM(CASE WHEN FEETYPE = 2 AND CURRENCY = 'RMB' THEN ISNULL(NOTAXAMOUNT, 0) ELSE 0 END) AS NOTAXRMBCR
        , SUM(CASE WHEN FEETYPE = 1 AND CURRENCY = 'USD' THEN ISNULL(NOTAXAMOUNT, 0) ELSE 0 END) AS NOTAXUSDDR
        , SUM(CASE WHEN FEETYPE = 2 AND CURRENCY = 'USD' THEN ISNULL(NOTAXAMOUNT, 0) ELSE 0 END) AS NOTAXUSDCR
        , SUM(CASE WHEN FEETYPE = 1 AND CURRENCY NOT IN ('RMB', 'USD') THEN ISNULL(NOTAXAMOUNT, 0) ELSE 0 END) AS NOTAXOTDR
        , SUM(CASE WHEN FEETYPE = 2 AND CURRENCY NOT IN ('RMB', 'USD') THEN ISNULL(NOTAXAMOUNT, 0) ELSE 0 END) AS NOTAXOTCR
    FROM v_dui_fee
    GROUP BY DUINO, BSNO
GO

-- V_DUI_OPBILL: the business bills (as V_OP_BILL has them) that have fees on a reconciliation
-- (DUINO), which another reconciliation can take over.
CREATE VIEW [dbo].[v_dui_opbill] AS
    SELECT DISTINCT F.DUINO, B.BSNO, B.OPLB, B.OPLBNAME, B.BSSTATUS, B.ACCDATE, B.MBLNO, B.HBLNO, B.CUSTNO, B.ORDERNO
        , B.CUSTOMERNAME, F.CUSTOMERNAME AS CUSTNAME, B.VESSEL, B.VOYNO, B.ETD, B.PORTLOAD, B.PORTDISCHARGE, B.INPUTBY, B.OP
        , B.CUSTSERVICE, B.DOC, B.SALE, B.ENTERP, B.CUSTOMNO, B.CORPID
    FROM v_dui_fee F INNER JOIN v_op_bill B ON B.BSNO = F.BSNO
GO

-- sMsAddChDuiBill: after fees of a bill were added to a reconciliation, lists the bill on it
-- (once); @pi_Result 1 and a message back.
CREATE PROCEDURE [dbo].[sMsAddChDuiBill]
    @ps_BsNo nvarchar(200),
    @ps_DuiNo nvarchar(200),
    @pi_Result int OUTPUT,
    @ps_Message nvarchar(2000) OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    IF NOT EXISTS (SELECT 1 FROM ch_dui_bill WHERE DUINO = @ps_DuiNo AND BSNO = @ps_BsNo)
        INSERT INTO ch_dui_bill (BSNO, DUINO) VALUES (@ps_BsNo, @ps_DuiNo)
    SET @pi_Result = 1
    SET @ps_Message = N'保存成功'
END
GO

-- The numbering of the customer reconciliations (bill type 0301, ch_dui).
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('G0000000-0000-0000-0036-000000000301', '0301', N'客户对账', 1, 4, 1, 'DZ', 1, 'YYYYMM', 0, 'ch_dui', 12, 2)
GO

-- The numbering of the branch bookings (bill type 0310, op_sub_seaorder).
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('G0000000-0000-0000-0036-000000000310', '0310', N'分公司订舱', 1, 4, 1, 'SB', 1, 'YYYYMM', 0, 'op_sub_seaorder', 12, 2)
GO

-- p_update_arrival: after a branch booking's arrival notice (ORDNO = @con_no) and its fees are
-- saved, carries the fees' totals in yen and dollars onto the notice.
CREATE PROCEDURE [dbo].[p_update_arrival]
    @con_no nvarchar(200)
AS
BEGIN
    SET NOCOUNT ON
    UPDATE op_sub_seaorder_arrival
       SET AMOUNTJPY = (SELECT ISNULL(SUM(AmountJpy), 0) FROM op_sub_seaorder_arrivalfee WHERE ORDNO = @con_no)
         , AMOUNTUSD = (SELECT ISNULL(SUM(AmountUsd), 0) FROM op_sub_seaorder_arrivalfee WHERE ORDNO = @con_no)
     WHERE ORDNO = @con_no
END
GO

-- V_OP_BULK_KC: the movements of the bulk stations' stock, one row each: goods trucked into a
-- station (op_Bulk_detail, BSTYPE 汽运) and railed out of it (op_Bulk_railway_detail, 火运, as
-- negative quantities) once audited, and the stock corrections (op_Bulk_station_kc_modify, 调整),
-- with the customer's number (CUSTNO) of their bill; the station screens sum them by STATIONNO.
CREATE VIEW [dbo].[v_op_bulk_kc] AS
    SELECT D.BSNO, CAST(N'汽运' AS nvarchar(20)) AS BSTYPE, D.STATIONNO, B.CUSTNO, D.EXPDATE, ISNULL(D.PKGS, 0) AS PKGS, ISNULL(D.KGS, 0) AS KGS
    FROM op_Bulk_detail D INNER JOIN op_bulk B ON B.BSNO = D.BSNO
    WHERE D.ACCSTATUS = 1
    UNION ALL
    SELECT D.BSNO, CAST(N'火运' AS nvarchar(20)), D.STATIONNO, B.CUSTNO, D.EXPDATE, -ISNULL(D.PKGS, 0), -ISNULL(D.KGS, 0)
    FROM op_Bulk_railway_detail D INNER JOIN op_bulk B ON B.BSNO = D.BSNO
    WHERE D.ACCSTATUS = 1
    UNION ALL
    SELECT M.GID, CAST(N'调整' AS nvarchar(20)), M.STATIONNO, M.CUSTNO, M.BSDATE, ISNULL(M.PKGS, 0), ISNULL(M.KGS, 0)
    FROM op_Bulk_station_kc_modify M
GO

-- p_update_OVERKGS: after a bulk bill's truck or train details change, its over-quantity: what
-- was trucked in beyond the bill's own weight and packages (OVERKGS, OVERPKGS).
CREATE PROCEDURE [dbo].[p_update_OVERKGS]
    @con_no nvarchar(200)
AS
BEGIN
    SET NOCOUNT ON
    UPDATE op_bulk
       SET OVERKGS = (SELECT ISNULL(SUM(KGS), 0) FROM op_Bulk_detail WHERE BSNO = @con_no) - ISNULL(KGS, 0)
         , OVERPKGS = (SELECT ISNULL(SUM(PKGS), 0) FROM op_Bulk_detail WHERE BSNO = @con_no) - ISNULL(PKGS, 0)
     WHERE BSNO = @con_no
END
GO

-- VW_OP_RECEIPT_SEA: the documents handed over on the business bills (op_receipt), with their
-- bill's particulars (V_OP_BILL) and the names of the company and of the users who entered and
-- changed them, for the document report.
CREATE VIEW [dbo].[vw_op_receipt_sea] AS
    SELECT R.GID, R.BSNO, R.RECEIPTNO, R.RECEIPTTYPE, R.RECEIVE_MAN, R.RECEIVE_DATE, R.SEND_MAN, R.SEND_DATE, R.TRANCER, R.TRANCNO
        , R.ISREPEAT, R.REPEAT_MAN, R.REPEAT_DATE, R.ISRECEIVE, R.RETURN_MAN, R.RETURN_DATE, R.RETURN_TRANCER, R.RETURN_TRANCNO
        , R.REMARK, R.CORPID, R.CREATEUSER, R.CREATETIME, R.MODIFIEDUSER, R.MODIFIEDTIME
        , B.OPLB, B.OPLBNAME, B.BSSTATUS, B.ACCDATE, B.MBLNO, B.HBLNO, B.CUSTNO, B.CUSTOMERNAME, B.VESSEL, B.VOYNO, B.ETD
        , B.PORTLOAD, B.PORTDISCHARGE, B.INPUTBY, B.OP, B.CUSTSERVICE, B.DOC, B.SALE, B.CUSTOMNO
        , (SELECT TOP 1 CUSTOMNO2 FROM VW_Settlement WHERE BSNO = R.BSNO) AS CUSTOMNO2
        , (SELECT TOP 1 [NAME] FROM company WHERE GID = R.CORPID) AS CORPID_NAME
        , (SELECT TOP 1 SHOWNAME FROM [user] WHERE GID = R.CREATEUSER) AS CREATEUSER_NAME
        , (SELECT TOP 1 SHOWNAME FROM [user] WHERE GID = R.MODIFIEDUSER) AS MODIFIEDUSER_NAME
    FROM op_receipt R LEFT JOIN v_op_bill B ON B.BSNO = R.BSNO
GO

-- V_CH_FEE_GAIN: the fees that a bill's profit is summed from (every fee of ch_fee but those
-- marked deleted), with who entered them and whether they are open to others, which the
-- profit lists filter the user's range on.
CREATE VIEW [dbo].[v_ch_fee_gain] AS
    SELECT F.GId, F.BsNo, F.FeeType, F.FeeName, F.CustomerName, F.Currency, F.Amount, F.ExChangerate, F.NoTaxAmount
        , F.FeeStatus, F.EnteroPerator AS ENTEROPERATOR, F.IsOpen AS ISOPEN, F.Settlement, F.Invoice
    FROM ch_fee F
    WHERE ISNULL(F.ISDELETE, 0) = 0
GO

-- V_INFO_SHIPPER: the shippers, consignees and notify parties (info_shipper) as the bills' pickers
-- list them, with code and name together (CodeAndName).
CREATE VIEW [dbo].[v_info_shipper] AS
    SELECT SHIPPERID, CODENAME, SHORTNAME, SHIPPERDETAIL, ISNULL(SHIPPERTYPE, 0) AS SHIPPERTYPE, ISNULL(ISPUBLIC, 0) AS ISPUBLIC
        , LOADADDRESS, DELIVERADDRESS, ISNULL(CODENAME, '') + '-' + ISNULL(SHORTNAME, '') AS CodeAndName
    FROM info_shipper
GO

-- OPDATE: a bill's dates by its number (accounting period, operation date, creation time), from
-- which the fee screens take the exchange rates of the day the company's setting names.
CREATE VIEW [dbo].[opdate] AS
    SELECT BSNO, ACCDATE, OPDATE, CREATETIME FROM v_op_bill
GO

-- P_userRight: the menu modules granted to a user (@oper, through the actions of user_action),
-- narrowed by the condition that the module tree appends (" and PARENTID='...'"), in menu order.
CREATE PROCEDURE [dbo].[P_userRight]
    @oper varchar(36),
    @strCondition nvarchar(max)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @sql nvarchar(max)
    SET @sql = N'SELECT M.GID, M.NAME, M.DESCRIPTION, M.MODULEURL, M.SORT, M.PARENTID FROM sys_module M WHERE M.GID IN (SELECT A.MODULEID FROM [action] A INNER JOIN user_action U ON U.ACTIONID = A.GID WHERE U.USERID = '''
        + REPLACE(@oper, '''', '''''') + N''') ' + ISNULL(@strCondition, N'') + N' ORDER BY M.SORT'
    EXEC (@sql)
END
GO

-- F_WMS_CNTRNO: the container numbers of a warehouse receipt, found by the receipt's GID or by
-- the GID of one of its issue details.
CREATE FUNCTION [dbo].[F_WMS_CNTRNO] (@gid varchar(100))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @cntrno nvarchar(4000)
    SELECT TOP 1 @cntrno = W.CNTRNO FROM WMS W
     WHERE W.GID = @gid OR W.GID IN (SELECT D.INBSNO FROM WMS_OUT_Detail D WHERE D.GID = @gid)
    RETURN ISNULL(@cntrno, '')
END
GO

-- VW_WMS_DETAIL_IMPORT: the import warehouse's ledger, one row per receipt (WMS, NID) and each of
-- its issues (WMS_OUT_Detail, the _OUT columns; GID is the issue's, or the receipt's while it has
-- none), with the receipt's contract (ASSOCIATEDNO) and cargo, the cargo's cost price in its
-- currency (COSTPRICE_EX) and in RMB at its rate (COSTPRICE), the cost of the stock (COSTCARGO),
-- and the number of issues of the receipt (Count).
CREATE VIEW [dbo].[vw_wms_detail_import] AS
    SELECT W.GID AS NID, ISNULL(D.GID, W.GID) AS GID, W.ASSOCIATEDNO, W.CARGO_GID, W.BLNO, W.CUSTOMNO, W.CUSTOMERNAME
        , W.STORAGENAME, W.GOODSNAME, W.GOODSSTANDARD, W.GOODSMODEL, W.WMSNO, D.OUTBSNO AS OUTBSNO_OUT, D.BSNO AS BSNO_OUT
        , W.WMSDATE, D.DODATE AS DODATE_OUT, W.GOODSRKSL, W.GOODSRKSLACTUAL, D.GOODSPFSL AS GOODSPFSL_OUT, W.GOODSSTOCK
        , W.CHARGEUNIT, D.GOODSOUTFEE AS GOODSOUTFEE_OUT, D.GOODSOUTFEEAP AS GOODSOUTFEEAP_OUT, W.ARFEE, W.APFEE
        , D.ARFEE AS ARFEE_OUT, D.APFEE AS APFEE_OUT, W.FREESTORAGEPERIOD, W.CONTRACTNO, W.GOODSPACK, D.TRUCKNO AS TRUCKNO_OUT
        , D.REMARK AS REMARK_OUT, W.MODIFIEDUSER, W.MODIFIEDTIME, D.CREATEUSER AS CREATEUSER_OUT, D.CREATETIME AS CREATETIME_OUT
        , W.ISLOCK, W.LOCKTIME, W.LOCKUSER, W.CORPID
        , C.price AS COSTPRICE_EX, C.price * ISNULL(C.Exchangerate, 1) AS COSTPRICE
        , C.price * ISNULL(C.Exchangerate, 1) * ISNULL(W.GOODSSTOCK, 0) AS COSTCARGO
        , (SELECT COUNT(*) FROM WMS_OUT_Detail X WHERE X.INBSNO = W.GID) AS [Count]
    FROM WMS W
    LEFT JOIN WMS_OUT_Detail D ON D.INBSNO = W.GID
    LEFT JOIN Import_Cargo C ON C.GID = W.CARGO_GID
    WHERE ISNULL(W.ISDELETE, 0) = 0
GO

-- VW_WMS_DETAIL_INNER: the issued goods that the storage-fee settlement charges, one row per
-- issue detail (WMS_OUT_Detail; NID and GID_OUT are its GID) with its receipt (WMS, GID), its
-- issue (WMS_OUT, WMS_OUT_GID, with the client it is charged to: ARCLIENTWMSOUT), the days in store
-- (WMSDAYS) and the billing period, from the receipt's start to the issue's day unless the
-- detail has its own.
CREATE VIEW [dbo].[vw_wms_detail_inner] AS
    SELECT D.GID AS NID, W.GID, D.GID AS GID_OUT, O.GID AS WMS_OUT_GID, W.CUSTOMERNAME, O.ARCLIENTWMSOUT, W.BLNO, W.CUSTOMNO
        , W.CONTRACTNO, W.WMSNO, O.BSNO AS OUTBSNO_OUT, W.STORAGENAME, W.GOODSNAME, ISNULL(D.GOODSMODEL, W.GOODSMODEL) AS GOODSMODEL
        , ISNULL(D.GOODSSTANDARD, W.GOODSSTANDARD) AS GOODSSTANDARD, ISNULL(D.GOODSGRADE, W.GOODSGRADE) AS GOODSGRADE, W.WMSDATE
        , D.DODATE, D.DODATE AS DODATE_OUT, DATEDIFF(DAY, W.WMSDATE, D.DODATE) + 1 AS WMSDAYS
        , ISNULL(D.STARTBILLINGDATE, W.STARTBILLINGDATE) AS STARTBILLINGDATE, ISNULL(D.ENDBILLINGDATE, D.DODATE) AS ENDBILLINGDATE
        , D.GOODSOUTFEE AS GOODSOUTFEE_OUT, W.GOODSPACK, W.GOODSPACKACTUAL, D.GOODSPACKPFSL AS GOODSPACKPFSL_OUT, W.GOODSPACKSTOCK
        , W.GOODSRKSLACTUAL, D.GOODSPFSL AS GOODSPFSL_OUT, W.CHARGEUNIT, D.REMARK AS REMARK_OUT, W.CORPID, W.ASSOCIATEDNO, W.GOODSRKSL
    FROM WMS_OUT_Detail D
    INNER JOIN WMS W ON W.GID = D.INBSNO
    INNER JOIN WMS_OUT O ON O.GID = D.OUTBSNO
    WHERE ISNULL(W.ISDELETE, 0) = 0 AND ISNULL(O.ISDELETE, 0) = 0
GO

-- A fee's settled amount starts at 0: the fee screens do not write it, and the reconciliation's
-- fee list reads amount less settlement as a number.
ALTER TABLE [dbo].[ch_fee] ADD CONSTRAINT [DF_ch_fee_Settlement] DEFAULT (0) FOR [Settlement]
GO

-- A booking's fee unit is a name (票, 箱...), as in ch_fee: the booking fees' save and the
-- company's booking fee list write it.
ALTER TABLE [dbo].[ch_fee_order] ALTER COLUMN [Unit] nvarchar(200) NULL
ALTER TABLE [dbo].[company_orderfee] ALTER COLUMN [UNIT] nvarchar(200) NULL
GO

-- A reconciliation's bills (ch_dui_bill) are numbered by their own id, which its print reads first.
ALTER TABLE [dbo].[ch_dui_bill] ADD [DB_ID] varchar(36) NULL DEFAULT (newid())
GO

-- dbo.OtherFeeText: the fees of a bill in a reconciliation (v_dui_fee) of one side (1 receivable, 2
-- payable) that the reconciliation's print format (code_dui_format_fee) gives no column of, as
-- "name:currency amount" one after the other, for the print's "other fees" column: what is left to
-- settle of each when @ISNOSTL is 'B', else its amount (without tax when @NOTAX is 1).
CREATE FUNCTION [dbo].[OtherFeeText] (@BSNO nvarchar(200), @DUINO nvarchar(200), @DM_ID nvarchar(200), @FEETYPE int, @ISNOSTL nvarchar(20), @NOTAX int)
RETURNS nvarchar(max)
AS
BEGIN
    DECLARE @TEXT nvarchar(max)
    DECLARE @GID nvarchar(200)
    SET @TEXT = ''
    SELECT @GID = MIN(F.GID) FROM v_dui_fee F WHERE F.DUINO = @DUINO AND F.BSNO = @BSNO AND F.FEETYPE = @FEETYPE
        AND NOT EXISTS (SELECT 1 FROM code_dui_format_fee M WHERE M.DM_ID = @DM_ID AND M.FEENAME = F.FEENAME AND M.FEETYPE = F.FEETYPE AND M.CURRENCY = F.CURRENCY)
    WHILE @GID IS NOT NULL
    BEGIN
        SELECT @TEXT = @TEXT + (CASE WHEN @TEXT = '' THEN '' ELSE ' ' END) + ISNULL(FEENAME, '') + ':' + ISNULL(CURRENCY, '')
            + CAST(CAST(CASE WHEN @ISNOSTL = 'B' THEN BALAMOUNT WHEN @NOTAX = 1 THEN NOTAXAMOUNT ELSE AMOUNT END AS decimal(18,2)) AS nvarchar(50))
          FROM v_dui_fee WHERE DUINO = @DUINO AND GID = @GID
        SELECT @GID = MIN(F.GID) FROM v_dui_fee F WHERE F.DUINO = @DUINO AND F.BSNO = @BSNO AND F.FEETYPE = @FEETYPE AND F.GID > @GID
            AND NOT EXISTS (SELECT 1 FROM code_dui_format_fee M WHERE M.DM_ID = @DM_ID AND M.FEENAME = F.FEENAME AND M.FEETYPE = F.FEETYPE AND M.CURRENCY = F.CURRENCY)
    END
    RETURN @TEXT
END
GO

-- dbo.GetOtherFee and dbo.GetNoTaxOtherFee: the other fees of the reconciliation's print, with and
-- without tax (dbo.OtherFeeText).
CREATE FUNCTION [dbo].[GetOtherFee] (@BSNO nvarchar(200), @DUINO nvarchar(200), @DM_ID nvarchar(200), @FEETYPE int, @ISNOSTL nvarchar(20))
RETURNS nvarchar(max)
AS
BEGIN
    RETURN dbo.OtherFeeText(@BSNO, @DUINO, @DM_ID, @FEETYPE, @ISNOSTL, 0)
END
GO

CREATE FUNCTION [dbo].[GetNoTaxOtherFee] (@BSNO nvarchar(200), @DUINO nvarchar(200), @DM_ID nvarchar(200), @FEETYPE int, @ISNOSTL nvarchar(20))
RETURNS nvarchar(max)
AS
BEGIN
    RETURN dbo.OtherFeeText(@BSNO, @DUINO, @DM_ID, @FEETYPE, @ISNOSTL, 1)
END
GO

-- The warehouse receipts' lock audit (WMSDAL's submit, audit, send-back and cancel, flow type
-- WMSLOCKAudit): one default flow of one step, audited by the seeded admin, the last.
INSERT INTO workflow_type (GID, NAME, DESCRIPTION, TYPENO) VALUES ('G0000000-0000-0000-0260-000000000001', 'WMSLOCKAudit', N'仓储锁定审核', 260)
INSERT INTO workflow (GID, NAME, DESCRIPTION, [TYPE], ISDEFAULT, ISDELETE, CREATEUSER) VALUES ('G0000000-0000-0000-0260-000000000002', N'仓储锁定审核', N'仓储锁定审核', 260, 1, 0, 'U0000000-0000-0000-0000-000000000001')
INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION) VALUES ('G0000000-0000-0000-0260-000000000003', N'审核', 1, 1, 'U0000000-0000-0000-0000-000000000001', '0', 1, 'G0000000-0000-0000-0260-000000000002', N'审核')
GO
