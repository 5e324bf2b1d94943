-- TruckMng/ValreRel_LK_Line's lines and pick-up points: their models take INSERTED (not a stored field) as the
-- bill-number field that tells a saved row (updated) from a new one (added, INSERTED empty); a stored row reads 1.
ALTER TABLE [dbo].[tValreRel_LK_Line] ADD CONSTRAINT [DF_tValreRel_LK_Line_INSERTED] DEFAULT ('1') FOR [INSERTED]
GO
ALTER TABLE [dbo].[tValreRel_LK_Point] ADD CONSTRAINT [DF_tValreRel_LK_Point_INSERTED] DEFAULT ('1') FOR [INSERTED]
GO
