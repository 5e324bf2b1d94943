-- Issue 13 (the jobs that talk to outside hosts): what the mail jobs' screens read that the tables
-- lacked. A customer's registration (eb_custreg, written by Accounts/ClientSignIn) gets its GID
-- when it is made, and carries the registration number, order number and unit price that the
-- auditing screen (Accounts/ClientSignInAuditing) reads and passes on to the client it makes.

ALTER TABLE [dbo].[eb_custreg] ADD CONSTRAINT [DF_eb_custreg_Gid] DEFAULT (newid()) FOR [Gid]
GO
ALTER TABLE [dbo].[eb_custreg] ADD [REGISTRATIONNO] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[eb_custreg] ADD [ORDERNO] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[eb_custreg] ADD [UNITPRICE] nvarchar(200) NULL
GO
