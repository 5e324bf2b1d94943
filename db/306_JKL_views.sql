-- Groups J, K, L (issue 37): the seeded admin's range of the import fee report (FeeRPT, all rows),
-- which RptImportFeedetail's list reads before it adds its own condition.
DELETE FROM user_authority_range WHERE GID = 'JKL00000-0000-0000-0306-000000000002'
DELETE FROM user_authority_info WHERE GID = 'JKL00000-0000-0000-0306-000000000001'
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('JKL00000-0000-0000-0306-000000000001', 'FeeRPT', N'费用明细报表', '~/Import/RptImportFeedetail/Index', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('JKL00000-0000-0000-0306-000000000002', 'U0000000-0000-0000-0000-000000000001', 'JKL00000-0000-0000-0306-000000000001', 0, 0)
