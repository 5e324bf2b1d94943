-- The WebForms sea export entry screen on the main menu: one parent module (海运出口业务) with the sea
-- export entry page, whose fee grid is Shipping/FeeGridSource.ashx, each with the action that grants
-- it to the seeded user (the shape of 023_menu_documents_and_fees.sql). The carrier rate edit form opens from
-- the carrier rate list that 023 already puts on the menu.

INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES ('J5000000-0000-0000-0026-000000000000', 'SeaExportJobs5', N'海运出口业务', '', 6, 0, '0', 0)
INSERT INTO sys_module (GID, NAME, DESCRIPTION, MODULEURL, SORT, STATE, PARENTID, TYPE) VALUES ('J5000000-0000-0000-0026-000000000001', 'modSeaExportInfo', N'海运出口录入', '~/Shipping/SeaExportInfo.aspx?handle=add', 1, 0, 'J5000000-0000-0000-0026-000000000000', 0)
INSERT INTO [action] (GID, NAME, DESCRIPTION, MODULEID) VALUES ('J5A00000-0000-0000-0026-000000000000', 'SeaExportJobs5', N'海运出口业务', 'J5000000-0000-0000-0026-000000000000')
INSERT INTO [action] (GID, NAME, DESCRIPTION, MODULEID) VALUES ('J5A00000-0000-0000-0026-000000000001', 'modSeaExportInfo', N'海运出口录入', 'J5000000-0000-0000-0026-000000000001')
INSERT INTO user_action (ACTIONID, USERID) SELECT GID, 'U0000000-0000-0000-0000-000000000001' FROM [action] WHERE GID LIKE 'J5A00000-0000-0000-0026-0000000000__' AND GID NOT IN (SELECT ACTIONID FROM user_action)
GO
