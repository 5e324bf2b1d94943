-- Functions and views of the Account area that its lists call and no table file holds.

-- dbo.GetStlByPayNo: the settlements that a payment request (ch_fee_payapplication.BILLNO) went
-- into, as the pay application list shows them (BALBILLNO): the settlement bill numbers, comma
-- separated, that ch_fee_do_payapplication links to the request (BILLNO = settlement,
-- PAYBILLNO = request); '' when none.
CREATE FUNCTION [dbo].[GetStlByPayNo] (@PAYNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @Result nvarchar(4000)
    DECLARE @BillNo nvarchar(200)
    SET @Result = ''
    SELECT @BillNo = MIN(p.BILLNO) FROM ch_fee_do_payapplication p
        INNER JOIN ch_fee_Settlement s ON s.BILLNO = p.BILLNO
        WHERE p.PAYBILLNO = @PAYNO AND ISNULL(s.ISDELETE, 0) = 0
    WHILE @BillNo IS NOT NULL
    BEGIN
        SET @Result = @Result + (CASE WHEN @Result = '' THEN '' ELSE ',' END) + @BillNo
        SELECT @BillNo = MIN(p.BILLNO) FROM ch_fee_do_payapplication p
            INNER JOIN ch_fee_Settlement s ON s.BILLNO = p.BILLNO
            WHERE p.PAYBILLNO = @PAYNO AND ISNULL(s.ISDELETE, 0) = 0 AND p.BILLNO > @BillNo
    END
    RETURN @Result
END
GO
