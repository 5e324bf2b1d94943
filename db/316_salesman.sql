-- CRM: the salesman role that the CRM screens' salesman pickers, the client assignment and
-- the client delete check read (user_attribute issaleman, true for a salesman of the user's company),
-- and one salesman of the company DEMO to choose (no screen of the program sets a user's attributes).
INSERT INTO user_attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE) VALUES ('A0000000-0000-0000-0316-000000000001', 'issaleman', N'是否销售', 'false')
INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES ('U0000000-0000-0000-0316-000000000001', 'sale1', 'sale1', '123456', N'销售一')
INSERT INTO user_company (USERID, COMPANYID) VALUES ('U0000000-0000-0000-0316-000000000001', 'C0000000-0000-0000-0000-000000000001')
INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES ('R0000000-0000-0000-0316-000000000001', 'U0000000-0000-0000-0316-000000000001', 'A0000000-0000-0000-0316-000000000001', 'true')
GO

-- A published rate carries its sailing day as the rate keeps it, free text (crm_price_carrier.ETD,
-- EBPricequeryEntity.ETD): publishing a rate whose ETD reads 周五 wrote that text into a datetime column.
ALTER TABLE [dbo].[eb_pricequery] ALTER COLUMN [ETD] nvarchar(200) NULL
GO
