-- The jobs that talk to outside hosts: the mail screens on the main menu, under 系统管理:
-- the company's mail settings (the server, sender and texts that the mail jobs send with) and the
-- audit of customers' registrations (which mails the customer), granted to the seeded admin (the
-- shape of 038_menu_codes_reports_and_system.sql).

INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES ('O0000000-0000-0000-0045-000000000001', 'SendMailXMLO', N'邮件设置', '~/Accounts/SendMailXML.aspx', 20, 0, 'M0000000-0000-0000-0000-000000000001', 0)
INSERT INTO [action] (GID, NAME, DESCRIPTION, MODULEID) VALUES ('OA000000-0000-0000-0045-000000000001', 'SendMailXMLO', N'邮件设置', 'O0000000-0000-0000-0045-000000000001')
INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES ('O0000000-0000-0000-0045-000000000002', 'ClientSignInAuditO', N'客户注册审核', '~/Accounts/ClientSignInAudit.aspx', 21, 0, 'M0000000-0000-0000-0000-000000000001', 0)
INSERT INTO [action] (GID, NAME, DESCRIPTION, MODULEID) VALUES ('OA000000-0000-0000-0045-000000000002', 'ClientSignInAuditO', N'客户注册审核', 'O0000000-0000-0000-0045-000000000002')
INSERT INTO user_action (ACTIONID, USERID) SELECT GID, 'U0000000-0000-0000-0000-000000000001' FROM [action] WHERE GID LIKE 'OA000000-0000-0000-0045-0000000000__' AND GID NOT IN (SELECT ACTIONID FROM user_action)
GO

-- The web booking site's users (ShippingBox, the SHIPPINGBOX database of Web.config, here the same
-- database): who entered a web booking (BookingCargoSpace.INPUTBY) and who audits it, with the mail
-- address that a refused booking is mailed to and from (MsSeaeOrderDAL.SendMailLocalhost), and the
-- company each user signs in for (a forwarder's master user audits the bookings of no set auditor).
CREATE TABLE [dbo].[userinfo] (
    [userid] varchar(36) NOT NULL PRIMARY KEY,
    [username] nvarchar(100) NULL,
    [email] varchar(100) NULL,
    [Mobile] varchar(50) NULL,
    [departmentID] varchar(50) NULL
)
GO
CREATE TABLE [dbo].[login] (
    [userid] varchar(36) NOT NULL,
    [companyID] varchar(36) NULL
)
GO

-- The import documents screen (Import/GARTADOR), whose SendXML takes the documents, fees, cargo and
-- import orders that the trading system's web service (PrineTix.asmx) holds for the company, on the
-- menu beside the trade contracts (029_menu_import_trade.sql).
INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES ('O0000000-0000-0000-0045-000000000003', 'GARTADORO', N'进口单证', '~/Import/GARTADOR/Index', 20, 0, 'R3000000-0000-0000-0029-000000000000', 0)
INSERT INTO [action] (GID, NAME, DESCRIPTION, MODULEID) VALUES ('OA000000-0000-0000-0045-000000000003', 'GARTADORO', N'进口单证', 'O0000000-0000-0000-0045-000000000003')
INSERT INTO user_action (ACTIONID, USERID) SELECT GID, 'U0000000-0000-0000-0000-000000000001' FROM [action] WHERE GID = 'OA000000-0000-0000-0045-000000000003' AND GID NOT IN (SELECT ACTIONID FROM user_action)
GO
