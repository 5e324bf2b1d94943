-- Groups J, K, L (issue 37): a settlement's kind (BILLTYPE) and a receipt application's settle type
-- (SETTLETYPE) default to 0, as the tables' other kinds and states do: the bills written without them
-- (the WebForms settlements, the applications saved with their header's fields only) are listed by
-- the MVC lists, which read both as numbers.
ALTER TABLE [dbo].[ch_fee_Settlement] ADD CONSTRAINT [DF_ch_fee_Settlement_BILLTYPE] DEFAULT (0) FOR [BILLTYPE]
GO
ALTER TABLE [dbo].[ch_fee_recvapplication] ADD CONSTRAINT [DF_ch_fee_recvapplication_SETTLETYPE] DEFAULT (0) FOR [SETTLETYPE]
GO
UPDATE ch_fee_Settlement SET BILLTYPE = 0 WHERE BILLTYPE IS NULL
GO
UPDATE ch_fee_recvapplication SET SETTLETYPE = 0 WHERE SETTLETYPE IS NULL
GO
-- A repair bill's real mileage (tMsKfWxHead.RealMil) and a driver's years and notice days default to 0,
-- as TIMEMARK does: the bills and drivers written without them are listed by lists that read them as numbers.
ALTER TABLE [dbo].[tMsKfWxHead] ADD CONSTRAINT [DF_tMsKfWxHead_RealMil] DEFAULT (0) FOR [RealMil]
GO
ALTER TABLE [dbo].[tValreRelDriver] ADD CONSTRAINT [DF_tValreRelDriver_LimitDays] DEFAULT (0) FOR [LimitDays]
GO
ALTER TABLE [dbo].[tValreRelDriver] ADD CONSTRAINT [DF_tValreRelDriver_DriverYears] DEFAULT (0) FOR [DriverYears]
GO
ALTER TABLE [dbo].[tValreRelDriver] ADD CONSTRAINT [DF_tValreRelDriver_NoticeDays] DEFAULT (0) FOR [NoticeDays]
GO
UPDATE tMsKfWxHead SET RealMil = 0 WHERE RealMil IS NULL
GO
UPDATE tValreRelDriver SET LimitDays = ISNULL(LimitDays, 0), DriverYears = ISNULL(DriverYears, 0), NoticeDays = ISNULL(NoticeDays, 0) WHERE LimitDays IS NULL OR DriverYears IS NULL OR NoticeDays IS NULL
GO
