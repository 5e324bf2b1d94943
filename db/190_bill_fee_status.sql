-- The fee status of a bill's receivables (F_GetBillDrFeeStatus) and payables
-- (F_GetBillCrFeeStatus), which the business lists show: each FEESTATUS that the bill's fees of
-- that side have, in order, each followed by ':' ("0:", "0:1:"...; empty with no fees). The DALs'
-- getfeestatus turns it into its name. F_GetBillFeeStatus holds the common part.

CREATE FUNCTION [dbo].[F_GetBillFeeStatus] (@BSNO varchar(100), @FEETYPE int)
RETURNS varchar(40)
AS
BEGIN
    RETURN (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 0) THEN '0:' ELSE '' END)
        + (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 1) THEN '1:' ELSE '' END)
        + (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 2) THEN '2:' ELSE '' END)
        + (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 3) THEN '3:' ELSE '' END)
        + (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 4) THEN '4:' ELSE '' END)
        + (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 5) THEN '5:' ELSE '' END)
        + (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 6) THEN '6:' ELSE '' END)
        + (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 7) THEN '7:' ELSE '' END)
        + (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 8) THEN '8:' ELSE '' END)
        + (CASE WHEN EXISTS (SELECT 1 FROM ch_fee WHERE BSNO = @BSNO AND FEETYPE = @FEETYPE AND FEESTATUS = 9) THEN '9:' ELSE '' END)
END
GO

CREATE FUNCTION [dbo].[F_GetBillDrFeeStatus] (@BSNO varchar(100))
RETURNS varchar(40)
AS
BEGIN
    RETURN dbo.F_GetBillFeeStatus(@BSNO, 1)
END
GO

CREATE FUNCTION [dbo].[F_GetBillCrFeeStatus] (@BSNO varchar(100))
RETURNS varchar(40)
AS
BEGIN
    RETURN dbo.F_GetBillFeeStatus(@BSNO, 2)
END
GO
