-- What the import contract ledger (Import/GARTADOR, GARTADOR_single),
-- the delivery notices (Import/ImportDelivery) and the import reports read. A contract's fees are
-- the ch_fee rows whose BSNO is its contract number (FEETYPE 1 receivable, 2 payable); its cargo
-- the Import_cargo rows of the contract. The contract cargo functions (f_str, f_FactoryNo, f_price...)
-- and sMsCwStart that these screens call are 295_import_and_container_views.sql's.

-- A contract's gross profit (码料/毛利, GetML): receivable, payable and their difference in RMB
-- and in USD, and the whole in RMB at the fees' rates, of the fees in force (the statuses the
-- contract's profit counts); beside them the parts from the foreign-exchange payment (付汇), cold
-- storage (冷藏) and agency (代理) profit groups, as vxxhprofitsum (295_import_and_container_views.sql) gives them.
CREATE PROCEDURE [dbo].[sMsGetML] @ContractNo nvarchar(200)
AS
BEGIN
    SET NOCOUNT ON
    SELECT
        ISNULL(SUM(CASE WHEN f.FeeType = 1 AND f.Currency = 'RMB' THEN f.Amount ELSE 0 END), 0) AS RMBYS,
        ISNULL(SUM(CASE WHEN f.FeeType = 2 AND f.Currency = 'RMB' THEN f.Amount ELSE 0 END), 0) AS RMBYF,
        ISNULL(SUM(CASE WHEN f.Currency = 'RMB' THEN CASE f.FeeType WHEN 1 THEN f.Amount WHEN 2 THEN -f.Amount ELSE 0 END ELSE 0 END), 0) AS RMBML,
        ISNULL(SUM(CASE WHEN f.FeeType = 1 AND f.Currency = 'USD' THEN f.Amount ELSE 0 END), 0) AS USDYS,
        ISNULL(SUM(CASE WHEN f.FeeType = 2 AND f.Currency = 'USD' THEN f.Amount ELSE 0 END), 0) AS USDYF,
        ISNULL(SUM(CASE WHEN f.Currency = 'USD' THEN CASE f.FeeType WHEN 1 THEN f.Amount WHEN 2 THEN -f.Amount ELSE 0 END ELSE 0 END), 0) AS USDML,
        ISNULL(SUM(CASE f.FeeType WHEN 1 THEN f.Amount * ISNULL(f.ExChangerate, 1) WHEN 2 THEN -f.Amount * ISNULL(f.ExChangerate, 1) ELSE 0 END), 0) AS ML,
        ISNULL((SELECT v.FHPROFIT FROM vxxhprofitsum v WHERE v.bsno = @ContractNo), 0) AS FHPROFIT,
        ISNULL((SELECT v.LCPROFIT FROM vxxhprofitsum v WHERE v.bsno = @ContractNo), 0) AS LCPROFIT,
        ISNULL((SELECT v.OTPROFIT FROM vxxhprofitsum v WHERE v.bsno = @ContractNo), 0) AS OTPROFIT
    FROM ch_fee f
    WHERE f.BsNo = @ContractNo AND f.FeeStatus IN (0, 1, 2, 8, 9, 11)
END
GO

-- VW_RECEIPTSTATUS (the receipt status report, RptReceiptList): each receipt handed over for a
-- bill (a line of a receipt handover, Import/ReceiptIO, that is not deleted), with its step
-- (NEEDTYPE: 接单, 送单, 回单, 还单), the handover's courier number (TRANCNO) and day (R_DATE), and
-- the bill's own numbers, customer, ports and company (v_op_bs). NEED is 1 (必需) where the receipt
-- is one the bill lists among its receipts (op_receipt), else 0.
CREATE VIEW [dbo].[vw_ReceiptStatus] AS
SELECT b.GID, b.BSNO, b.ReceiptName AS RECEIPTNAME, b.NeedType AS NEEDTYPE,
    CASE WHEN EXISTS (SELECT 1 FROM op_receipt r WHERE r.BSNO = b.BSNO AND r.RECEIPTTYPE = b.ReceiptName) THEN 1 ELSE 0 END AS NEED,
    io.TRANCNO, io.CREATETIME AS R_DATE, io.OP,
    vb.OPLBNAME, vb.CREATETIME, vb.CUSTNO, vb.MBLNO, vb.HBLNO, vb.CUSTOMERNAME, vb.PORTLOAD, vb.PORTDISCHARGE,
    (SELECT c.NAME FROM company c WHERE c.GID = vb.CORPID) AS COMPANY
FROM op_Receipt_IO_Body b
JOIN OP_Receipt_IO io ON io.GID = b.IO_GID AND ISNULL(io.isdelete, 0) = 0
LEFT JOIN v_op_bs vb ON vb.BSNO = b.BSNO
GO

-- The delivery notice's number (ImportDeliveryController.Save takes bill type 0208).
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('K2000000-0000-0000-0296-000000000208', '0208', N'出运通知', 1, 4, 1, 'CY', 1, 'YYYYMM', 0, 'Import_Delivery', 12, 2)
GO
