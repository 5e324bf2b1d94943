-- A branch company whose bills live in a database of its own. MsOpSeae's SubCompSave
-- copies a bill into the database that the company's DBNAME names: Web.config's connection
-- string SHIPPINGBRANCH (database shippingbranch, which run.sh loads from db/ beside shippingweb).
DELETE FROM [company] WHERE GID = 'C0000000-0000-0000-0308-000000000001'
GO
INSERT INTO [company] (GID, CODENAME, NAME, FULLNAME, DBNAME) VALUES ('C0000000-0000-0000-0308-000000000001', 'TJBRANCH', N'天津分公司', N'演示货运代理有限公司天津分公司', 'SHIPPINGBRANCH')
GO
