-- The voucher settings' finance software and account-book codes, which the vouchers of the claims
-- (TruckMng/Baoxiao and OA/Baoxiao's CreateVoucher, through CwVouchersDAL.GetCwDesign) read as numbers.
UPDATE cw_design SET FSOFTCODE = 0 WHERE FSOFTCODE IS NULL
GO
UPDATE cw_design SET AMCODE = 0 WHERE AMCODE IS NULL
GO
