-- Import/Payment's list reads a payment's id as a number (PaymentController.SetData) where a saved
-- payment left it empty: the payments are numbered as they are kept.
ALTER TABLE [dbo].[Import_payment] DROP COLUMN [id]
GO
ALTER TABLE [dbo].[Import_payment] ADD [id] int IDENTITY(1,1) NOT NULL
GO
