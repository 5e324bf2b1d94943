-- An invoice's goods lines (ch_fee_invoicedetail) keep their unit as text, as ChinvoiceDAL's AddBill and
-- AddDetail write it (票) and its model reads it; an invoice's amount (p_update_invoice) nets its lines as
-- AddBill's goods line does: a payable fee (FEETYPE 2) taken off.
ALTER TABLE [dbo].[ch_fee_invoicedetail] ALTER COLUMN [UNIT] nvarchar(200) NULL
GO

ALTER PROCEDURE [dbo].[p_update_invoice]
    @con_no varchar(50),
    @con_gid varchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @amount decimal(18,4)
    SELECT @amount = ISNULL(SUM(CASE WHEN d.FEETYPE = 2 THEN -d.AMOUNT ELSE d.AMOUNT END), 0) FROM ch_fee_do d WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0
    UPDATE ch_fee_invoice SET AMOUNT = @amount, FEEAMOUNT = @amount
     WHERE BILLNO = @con_no OR GID = @con_gid
END
GO
