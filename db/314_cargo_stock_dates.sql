-- A cargo's stock dates are dates, as the trade contract's cargo lists read them
-- (dbo.trimdate(c.STOCKDATE_1), ImportTradeDAL.GetCargoList2).
ALTER TABLE [dbo].[Import_Cargo] ALTER COLUMN [STOCKDATE_1] datetime NULL
ALTER TABLE [dbo].[Import_Cargo] ALTER COLUMN [STOCKDATE_2] datetime NULL
GO
