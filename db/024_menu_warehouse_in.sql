-- The warehouse inbound screen on the menu (the shape of 022_menu_business.sql): WMS inbound under
-- 'MvcBusiness', with the action that grants it to the seeded user.
INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES ('MJ300000-0000-0000-0000-000000000001', 'WmsIn', N'仓储入库', '~/MvcShipping/WMS/Index', 31, 0, 'M0000000-0000-0000-0002-000000000000', 0)
GO

INSERT INTO [action] (GID, NAME, DESCRIPTION, MODULEID) VALUES ('TJ300000-0000-0000-0000-000000000001', 'WmsIn', N'仓储入库', 'MJ300000-0000-0000-0000-000000000001')
INSERT INTO user_action (ACTIONID, USERID) SELECT GID, 'U0000000-0000-0000-0000-000000000001' FROM [action] WHERE GID LIKE 'TJ300000-%'
GO
