-- The MVC screens' data ranges: VW_User_Authority, the view that their DALs read a user's
-- visible and operate range of a module from (0 all, 1 company, 2 department, 3 own, 4 none),
-- over the authority items and the users' ranges of 050_webforms.sql; and the seeded user's
-- ranges for the screens of 021_menu_mvc.sql.

CREATE VIEW [dbo].[VW_User_Authority] AS
SELECT A.GID, A.USERID, A.AUTHORITYID, B.NAME, B.DESCRIPTION, B.MODULEURL,
       A.VISIBLERANGE, A.OPERATERANGE, B.ISDELETE
  FROM user_authority_range A INNER JOIN user_authority_info B ON A.AUTHORITYID = B.GID
GO

INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('H0000000-0000-0000-0000-000000000001', 'modTruckCar', N'车辆信息', '~/TruckMng/ValreRelTruck/Index', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  SELECT NEWID(), 'U0000000-0000-0000-0000-000000000001', GID, 0, 0 FROM user_authority_info WHERE GID LIKE 'H0000000-0000-0000-0000-%'
GO

-- Reference data the screens show: the truck types (enum 99019) and fuel load types (99030) of
-- the truck screen, the fee statuses (99024) of the fee audit, a client for the import cargo
-- names and the OA client companies, and the numbering of the management fees (bill type 0205).
INSERT INTO tSysEnumType (LangID, EnumTypeID, EnumTypeName, VerNo) VALUES (0, 99019, N'车辆类型', '1.00')
INSERT INTO tSysEnumType (LangID, EnumTypeID, EnumTypeName, VerNo) VALUES (0, 99030, N'装载类型', '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99019', '1', N'牵引车', 1, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99019', '2', N'挂车', 2, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99030', '1', N'重载', 1, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99030', '2', N'空载', 2, '1.00')
INSERT INTO info_client (GID, CODENAME, SHORTNAME, NAME, CORPID) VALUES ('K0000000-0000-0000-0000-000000000001', 'KH001', N'测试客户', N'测试客户有限公司', 'C0000000-0000-0000-0000-000000000001')
INSERT INTO tSysEnumType (LangID, EnumTypeID, EnumTypeName, VerNo) VALUES (0, 99024, N'费用状态', '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99024', '0', N'审核通过', 0, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99024', '1', N'录入状态', 1, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99024', '2', N'提交审核', 2, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99024', '6', N'驳回提交', 6, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99024', '8', N'审核完毕', 8, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99024', '9', N'失败完毕', 9, '1.00')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('Y0000000-0000-0000-0000-000000000205', '0205', N'管理费用', 1, 4, 1, 'GL', 1, 'YYYYMM', 0, 'ch_fee_management', 12, 2)
GO

-- dbo.trimdate: the day of a datetime without its time, as the lists show dates (yyyy-MM-dd).
CREATE FUNCTION [dbo].[trimdate] (@date datetime)
RETURNS varchar(10)
AS
BEGIN
    RETURN CONVERT(varchar(10), @date, 120)
END
GO
