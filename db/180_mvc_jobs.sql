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
-- the truck screen, and a client for the import cargo names and the OA client companies.
INSERT INTO tSysEnumType (LangID, EnumTypeID, EnumTypeName, VerNo) VALUES (0, 99019, N'车辆类型', '1.00')
INSERT INTO tSysEnumType (LangID, EnumTypeID, EnumTypeName, VerNo) VALUES (0, 99030, N'装载类型', '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99019', '1', N'牵引车', 1, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99019', '2', N'挂车', 2, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99030', '1', N'重载', 1, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99030', '2', N'空载', 2, '1.00')
INSERT INTO info_client (GID, CODENAME, SHORTNAME, NAME) VALUES ('K0000000-0000-0000-0000-000000000001', 'KH001', N'测试客户', N'测试客户有限公司')
GO
