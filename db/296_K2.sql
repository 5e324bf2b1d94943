-- Group K, part 2 (helper K2): what the import contract ledger (Import/GARTADOR, GARTADOR_single),
-- the delivery notices (Import/ImportDelivery) and the import reports read. A contract's fees are
-- the ch_fee rows whose BSNO is its contract number (FEETYPE 1 receivable, 2 payable); its cargo
-- the Import_cargo rows of the contract.

-- The names of a contract's cargo, comma-separated (the ledger's and the fee report's cargo name).
CREATE FUNCTION [dbo].[f_str] (@ContractNo nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG([name], ',') FROM Import_cargo WHERE ContractNo = @ContractNo AND ISNULL([name], '') <> ''), '')
END
GO

-- The contract ledger's one-line-a-contract list (GARTADOR_single): of a contract's cargo, the
-- factory numbers and prices (comma-separated), the boxes, weight and amount to pay (summed), and
-- the earliest validity of the licences given to them (Import_Appstate to Import_approval); the
-- cargo's amount (summed) and production dates (comma-separated), as the contract list shows them.
CREATE FUNCTION [dbo].[f_FactoryNo] (@ContractNo nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(FactoryNo, ',') FROM Import_cargo WHERE ContractNo = @ContractNo AND ISNULL(FactoryNo, '') <> ''), '')
END
GO

CREATE FUNCTION [dbo].[f_count] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM(BoxCount), 0) FROM Import_cargo WHERE ContractNo = @ContractNo)
END
GO

CREATE FUNCTION [dbo].[f_weight] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM([weight]), 0) FROM Import_cargo WHERE ContractNo = @ContractNo)
END
GO

CREATE FUNCTION [dbo].[f_pay_Amount_single] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM(pay_Amount), 0) FROM Import_cargo WHERE ContractNo = @ContractNo)
END
GO

CREATE FUNCTION [dbo].[f_amount] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM(Amount), 0) FROM Import_cargo WHERE ContractNo = @ContractNo)
END
GO

CREATE FUNCTION [dbo].[f_productiondate] (@ContractNo nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(CONVERT(varchar(10), Productiondate, 23), ',') FROM Import_cargo WHERE ContractNo = @ContractNo AND Productiondate IS NOT NULL AND Productiondate > '1900-01-01'), '')
END
GO

CREATE FUNCTION [dbo].[f_price] (@ContractNo nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(CONVERT(varchar(30), CONVERT(decimal(18,2), price)), ',') FROM Import_cargo WHERE ContractNo = @ContractNo AND price IS NOT NULL), '')
END
GO

CREATE FUNCTION [dbo].[f_validdate] (@ContractNo nvarchar(200))
RETURNS varchar(10)
AS
BEGIN
    RETURN ISNULL((SELECT LEFT(MIN(NULLIF(a.ValidDate, '')), 10) FROM Import_Appstate st JOIN Import_approval a ON a.id = st.app_id WHERE st.ContractNo = @ContractNo), '')
END
GO

-- A contract's gross profit (码料/毛利, GetML): receivable, payable and their difference in RMB
-- and in USD, the whole in RMB at the fees' rates, and the parts of it from the fees of the
-- foreign-exchange payment (付汇), cold storage (冷藏) and agency (代理) profit groups
-- (code_PROFIT.FEEGROUP, whose feename is the fee group of code_fee), as the voucher run reads
-- them. The fees counted are those in force (the statuses the contract's profit counts).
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
        ISNULL(SUM(CASE WHEN p.FEEGROUP = N'付汇' THEN CASE f.FeeType WHEN 1 THEN f.Amount * ISNULL(f.ExChangerate, 1) WHEN 2 THEN -f.Amount * ISNULL(f.ExChangerate, 1) ELSE 0 END ELSE 0 END), 0) AS FHPROFIT,
        ISNULL(SUM(CASE WHEN p.FEEGROUP = N'冷藏' THEN CASE f.FeeType WHEN 1 THEN f.Amount * ISNULL(f.ExChangerate, 1) WHEN 2 THEN -f.Amount * ISNULL(f.ExChangerate, 1) ELSE 0 END ELSE 0 END), 0) AS LCPROFIT,
        ISNULL(SUM(CASE WHEN p.FEEGROUP = N'代理' THEN CASE f.FeeType WHEN 1 THEN f.Amount * ISNULL(f.ExChangerate, 1) WHEN 2 THEN -f.Amount * ISNULL(f.ExChangerate, 1) ELSE 0 END ELSE 0 END), 0) AS OTPROFIT
    FROM ch_fee f
    LEFT JOIN (SELECT DISTINCT cf.NAME, cp.FEEGROUP FROM code_fee cf JOIN code_PROFIT cp ON cp.feename = cf.FEEGROUP) p ON p.NAME = f.FeeName
    WHERE f.BsNo = @ContractNo AND f.FeeStatus IN (0, 1, 2, 8, 9, 11)
END
GO

-- The contract goes to finance (状态 5->6): a contract in state 5 takes state 6.
CREATE PROCEDURE [dbo].[sMsCwStart] @ContractNo nvarchar(200)
AS
BEGIN
    UPDATE Import_main SET Mainstate = 6 WHERE ContractNo = @ContractNo AND Mainstate = 5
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
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('K2000000-0000-0000-0296-000000000208', '0208', N'出运通知', 1, 4, 1, 'CY', 1, 'YYYYMM', 0, 'Import_Delivery')
GO
