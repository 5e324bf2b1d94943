-- The login and the main page: users, companies, user attributes, login status, and the menu's
-- modules with the actions that grant them.

CREATE TABLE [dbo].[user] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [USERNAME] nvarchar(50) NULL,
    [CODENAME] varchar(20) NULL,
    [PASSWORD] varchar(150) NULL,
    [SHOWNAME] nvarchar(50) NULL,
    [ENROLLTIME] datetime NULL DEFAULT (getdate()),
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [ISDELETED] bit NOT NULL DEFAULT (0),
    [ISDISABLE] bit NOT NULL DEFAULT (0),
    [DELETEUSER] varchar(36) NULL,
    [DELETETIME] datetime NULL,
    [ISDIABLE] bit NOT NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[user_baseinfo] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [USERID] varchar(36) NOT NULL,
    [OFFICEPHONE] varchar(50) NULL,
    [HOMEPHONE] varchar(50) NULL,
    [MOBILE] varchar(50) NULL,
    [FAX] varchar(50) NULL,
    [EMAIL1] varchar(100) NULL,
    [EMAIL2] varchar(100) NULL,
    [HOMEADDRESS] nvarchar(200) NULL,
    [REMARK] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [EMERGUSER] nvarchar(50) NULL,
    [EMERGPHONE] varchar(50) NULL,
    [EMERGEMAIL] varchar(100) NULL,
    [POSTCODE] varchar(20) NULL,
    [COMPANYNAME] nvarchar(100) NULL,
    [DEPTNAME] nvarchar(50) NULL,
    [QQ] varchar(50) NULL,
    [MSN] varchar(100) NULL,
    [SIGNATURE] nvarchar(500) NULL,
    [FINANCESOFTCODE] varchar(50) NULL,
    [IMAGEURL] varchar(200) NULL,
    [SIGNATUREURL] varchar(200) NULL,
    [DEPTGID] varchar(36) NULL
)
GO

CREATE TABLE [dbo].[company] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [CODENAME] varchar(6) NULL,
    [NAME] nvarchar(100) NULL,
    [FULLNAME] nvarchar(200) NULL,
    [ENNAME] varchar(200) NULL,
    [ADDRESS] nvarchar(200) NULL,
    [ENADDRESS] varchar(200) NULL,
    [POSTCODE] varchar(20) NULL,
    [OFFICEPHONE] varchar(50) NULL,
    [FAX] varchar(50) NULL,
    [EMAIL] varchar(100) NULL,
    [WEBSITEURL] varchar(200) NULL,
    [FTPURL] varchar(200) NULL,
    [LICENSECODE] varchar(50) NULL,
    [TAXCODE] varchar(50) NULL,
    [BillRises] nvarchar(200) NULL,
    [ChequePayable] nvarchar(200) NULL,
    [PRTHEADXML1] nvarchar(max) NULL,
    [PRTHEADXML2] nvarchar(max) NULL,
    [PRTHEADXML3] nvarchar(max) NULL,
    [PRTHEADXML4] nvarchar(max) NULL,
    [PRTHEADXML5] nvarchar(max) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [ISDELETED] bit NOT NULL DEFAULT (0),
    [ISDISABLE] bit NOT NULL DEFAULT (0),
    [PARENTID] varchar(36) NULL,
    [LOGO] image NULL,
    [BANKSHEAD] nvarchar(200) NULL,
    [GPSUser] varchar(50) NULL,
    [GPSPassWord] varchar(50) NULL,
    [ORGANIZATIONCODE] varchar(50) NULL
)
GO

CREATE TABLE [dbo].[user_company] (
    [GID] varchar(36) NOT NULL DEFAULT (newid()),
    [USERID] varchar(36) NOT NULL,
    [COMPANYID] varchar(36) NOT NULL
)
GO

CREATE TABLE [dbo].[sys_dept] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [DEPTNAME] nvarchar(50) NULL,
    [LINKID] varchar(36) NULL,
    [DEPTNO] varchar(20) NULL,
    [MANAGE1] nvarchar(50) NULL,
    [MANAGE2] nvarchar(50) NULL,
    [REMARK] nvarchar(200) NULL,
    [FINANCESOFTCODE] varchar(50) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[user_attribute] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] varchar(50) NULL,
    [DESCRIPTION] nvarchar(200) NULL,
    [DEFAULTVALUE] nvarchar(200) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [STATE] int NULL DEFAULT (0),
    [SORT] int NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[user_userattribute] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [USERID] varchar(36) NOT NULL,
    [ATTRIBUTEID] varchar(36) NOT NULL,
    [VALUE] nvarchar(200) NULL
)
GO

CREATE TABLE [dbo].[user_login_status] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [USERID] varchar(36) NOT NULL,
    [SIGNINTIME] datetime NULL,
    [SIGNOUTTIME] datetime NULL,
    [SESSIONID] varchar(100) NULL,
    [EXPIRESMINUTES] int NULL,
    [ISDELETE] bit NOT NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[sys_module] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] varchar(100) NULL,
    [DESCRIPTION] nvarchar(100) NULL,
    [MODULEURL] varchar(200) NULL,
    [MODULEICON] varchar(200) NULL,
    [SORT] int NULL DEFAULT (0),
    [STATE] int NULL DEFAULT (0),
    [PARENTID] varchar(36) NULL,
    [SHOWROOTSTATE] int NULL DEFAULT (0),
    [TYPE] int NULL DEFAULT (0),
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

CREATE TABLE [dbo].[action] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [NAME] varchar(100) NULL,
    [DESCRIPTION] nvarchar(100) NULL,
    [MODULEID] varchar(36) NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL,
    [STATE] int NULL DEFAULT (0),
    [SORT] int NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[user_action] (
    [GID] varchar(36) NOT NULL DEFAULT (newid()),
    [ACTIONID] varchar(36) NOT NULL,
    [USERID] varchar(36) NOT NULL,
    [CREATEUSER] varchar(36) NULL,
    [CREATETIME] datetime NULL DEFAULT (getdate()),
    [MODIFIEDUSER] varchar(36) NULL,
    [MODIFIEDTIME] datetime NULL
)
GO

-- Seed: one company (code DEMO), one user (admin / 123456) allowed to use the system, and the menu. The company
-- holds text in each column that its form (Shipping/CompanysInfo.aspx) shows (BANKSHEAD, the bills' number prefix, is
-- empty: the numbers keep their plain form).
INSERT INTO [company] (GID, CODENAME, NAME, FULLNAME, ENNAME, ADDRESS, ENADDRESS, POSTCODE, OFFICEPHONE, FAX, EMAIL, WEBSITEURL, LICENSECODE, TAXCODE, BillRises, ChequePayable,
    PRTHEADXML1, PRTHEADXML2, PRTHEADXML3, PRTHEADXML4, PRTHEADXML5, BANKSHEAD) VALUES ('C0000000-0000-0000-0000-000000000001', 'DEMO', N'演示公司', N'演示货运代理有限公司',
    'DEMO FREIGHT FORWARDING CO., LTD.', N'青岛市市南区演示路1号', 'NO.1 DEMO ROAD, QINGDAO, CHINA', '266000', '0532-80000000', '0532-80000001', 'info@demo.example', 'www.demo.example',
    '370200000000001', '370200000000002', N'演示货运代理有限公司', N'演示货运代理有限公司', '', '', '', '', '', '')
INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES ('U0000000-0000-0000-0000-000000000001', 'admin', 'admin', '123456', N'管理员')
INSERT INTO user_baseinfo (GID, USERID, COMPANYNAME, DEPTNAME, OFFICEPHONE, FAX, EMAIL1) VALUES ('B0000000-0000-0000-0000-000000000001', 'U0000000-0000-0000-0000-000000000001', N'演示公司', N'操作部', '0532-80000000', '0532-80000001', 'admin@demo.example')
INSERT INTO user_company (USERID, COMPANYID) VALUES ('U0000000-0000-0000-0000-000000000001', 'C0000000-0000-0000-0000-000000000001')
INSERT INTO sys_dept (GID, DEPTNAME, LINKID) VALUES ('D0000000-0000-0000-0000-000000000001', N'操作部', 'C0000000-0000-0000-0000-000000000001')
INSERT INTO user_attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE) VALUES ('A0000000-0000-0000-0000-000000000001', 'isUseSystem', N'是否使用系统', 'false')
INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES ('R0000000-0000-0000-0000-000000000001', 'U0000000-0000-0000-0000-000000000001', 'A0000000-0000-0000-0000-000000000001', 'true')
GO

INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES ('M0000000-0000-0000-0000-000000000001', 'SysManage', N'系统管理', '', 1, 0, '0', 0)
INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES ('M0000000-0000-0000-0000-000000000002', 'ModuleManage', N'模块管理', '~/Modules/ModuleManagement.aspx', 1, 0, 'M0000000-0000-0000-0000-000000000001', 0)
INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES ('M0000000-0000-0000-0000-000000000003', 'UserManage', N'用户管理', '~/Users/UserManageList.aspx', 2, 0, 'M0000000-0000-0000-0000-000000000001', 0)
INSERT INTO [action] (GID, NAME, DESCRIPTION, MODULEID) VALUES ('T0000000-0000-0000-0000-000000000001', 'SysManage', N'系统管理', 'M0000000-0000-0000-0000-000000000001')
INSERT INTO [action] (GID, NAME, DESCRIPTION, MODULEID) VALUES ('T0000000-0000-0000-0000-000000000002', 'ModuleManage', N'模块管理', 'M0000000-0000-0000-0000-000000000002')
INSERT INTO [action] (GID, NAME, DESCRIPTION, MODULEID) VALUES ('T0000000-0000-0000-0000-000000000003', 'UserManage', N'用户管理', 'M0000000-0000-0000-0000-000000000003')
INSERT INTO user_action (ACTIONID, USERID) SELECT GID, 'U0000000-0000-0000-0000-000000000001' FROM [action]
GO
