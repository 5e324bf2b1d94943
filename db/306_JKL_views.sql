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
