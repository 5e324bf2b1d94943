-- The ParameterSet code tables and FeeCodes lookups: the views that their screens read, the
-- reference rows that their settings screens start from, and the columns those screens write.

-- Every table's and view's columns by name (CodeOwefeeModuleSet lists VW_OP_SEA_ALL's columns).
CREATE VIEW [dbo].[VW_SysObjects] AS
SELECT o.name AS ObjectsName, c.name AS ColumnsName, c.column_id AS ColumnsID
  FROM sys.objects o INNER JOIN sys.columns c ON c.object_id = o.object_id
GO

-- The goods details with the name of the goods each belongs to (LINKGID -> code_goods.GID).
CREATE VIEW [dbo].[VW_Code_Goods_Detail] AS
SELECT D.GID, G.GOODNAME, D.GOODSDETAILNAME, D.REMARK, D.LINKGID, G.GOODCODE
  FROM code_goods_detail D LEFT JOIN code_goods G ON G.GID = D.LINKGID
GO

-- CodeRuleSet writes the kind of date chosen from code_rule_no.RULEDATETYPE into RULEDATE, and
-- finds the rule again by its GID.
ALTER TABLE [dbo].[code_rule] ALTER COLUMN [RULEDATE] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[code_rule] ADD CONSTRAINT [DF_code_rule_GID] DEFAULT (newid()) FOR [GID]
GO

-- The numbering rules that CodeRuleSet offers (type, business, number, date part, prefix).
INSERT INTO code_rule_no (RULETYPE, RULENAME, RULEBLNO, RULEDATETYPE, RULECODE) VALUES (1, N'海运出口', N'委托编号', 'YYYYMM', 'SE')
INSERT INTO code_rule_no (RULETYPE, RULENAME, RULEBLNO, RULEDATETYPE, RULECODE) VALUES (1, N'海运出口', N'委托编号', 'YYMM', 'SE')
INSERT INTO code_rule_no (RULETYPE, RULENAME, RULEBLNO, RULEDATETYPE, RULECODE) VALUES (1, N'海运出口', N'分提单号', 'YYYYMM', 'HBL')
INSERT INTO code_rule_no (RULETYPE, RULENAME, RULEBLNO, RULEDATETYPE, RULECODE) VALUES (2, N'海运进口', N'委托编码', 'YYYYMM', 'SI')
GO

-- The key types that CrmKeyCodeSet edits (the forms read their values by type).
INSERT INTO crm_key_code (ID, KEYTYPE, KEYVALUE) VALUES ('B0000000-0000-0000-0210-000000000001', N'费用类型', '')
INSERT INTO crm_key_code (ID, KEYTYPE, KEYVALUE) VALUES ('B0000000-0000-0000-0210-000000000002', N'客户拜访方式', '')
INSERT INTO crm_key_code (ID, KEYTYPE, KEYVALUE) VALUES ('B0000000-0000-0000-0210-000000000003', N'下次客户拜访行动', '')
INSERT INTO crm_key_code (ID, KEYTYPE, KEYVALUE) VALUES ('B0000000-0000-0000-0210-000000000004', N'询价报价问题类型', '')
GO

-- The currencies that ATCodeCurrencySet keeps the finance codes of and the fee codes, rates and fees
-- choose from (no screen adds one; CURRENCYIDAdapter answers a server error while there are none),
-- entered by the seeded admin (FeeCodes/CurrencyList lists those of a known user).
INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE, CREATEUSER) VALUES ('B0000000-0000-0000-0210-000000000101', 'RMB', N'人民币', 'Renminbi', 1, 'U0000000-0000-0000-0000-000000000001')
INSERT INTO code_currency (GID, CODENAME, NAME, DESCRIPTION, DEFAULTRATE, CREATEUSER) VALUES ('B0000000-0000-0000-0210-000000000102', 'USD', N'美元', 'US Dollar', 6.5, 'U0000000-0000-0000-0000-000000000001')
GO

-- The bill of lading templates that TSysTemplateSet sets up.
INSERT INTO code_Template (TEMPLATEID, TEMPLATE) VALUES ('1', N'标准提单')
GO

-- A package type's PKGS is its English name (CodePackageSetInfo refuses a repeated one and the
-- list searches it with LIKE), not a number.
ALTER TABLE [dbo].[code_package] ALTER COLUMN [PKGS] nvarchar(200) NULL
GO

-- The common package kinds, which the bills' container grids list for KINDPKGS (their GetKINDPKGS
-- reads the rows of GetTCodePackage, which answers none for an empty table).
INSERT INTO code_package (GID, PKGS, CEXPLAIN, EDICODE, AFRCODE) VALUES ('B0000000-0000-0000-0210-000000000021', 'CARTONS', N'纸箱', 'CT', 'CT')
INSERT INTO code_package (GID, PKGS, CEXPLAIN, EDICODE, AFRCODE) VALUES ('B0000000-0000-0000-0210-000000000022', 'PALLETS', N'托盘', 'PL', 'PL')
INSERT INTO code_package (GID, PKGS, CEXPLAIN, EDICODE, AFRCODE) VALUES ('B0000000-0000-0000-0210-000000000023', 'PACKAGES', N'件', 'PK', 'PK')
INSERT INTO code_package (GID, PKGS, CEXPLAIN, EDICODE, AFRCODE) VALUES ('B0000000-0000-0000-0210-000000000024', 'BAGS', N'袋', 'BG', 'BG')
INSERT INTO code_package (GID, PKGS, CEXPLAIN, EDICODE, AFRCODE) VALUES ('B0000000-0000-0000-0210-000000000025', 'CASES', N'箱', 'CS', 'CS')
INSERT INTO code_package (GID, PKGS, CEXPLAIN, EDICODE, AFRCODE) VALUES ('B0000000-0000-0000-0210-000000000026', 'DRUMS', N'桶', 'DR', 'DR')
GO

-- The settlement modes that the settlement mode grid starts from (it saves its rows against the
-- ones already there, and finds none in an empty table), coded as the settlements' SETTLETYPE
-- numbers them (1 现金, 2 支票, 3 电汇, 4 转账, 5 承兑汇票), which Account reads by STLCODE.
INSERT INTO code_stlmode (GID, STLCODE, STLNAME, FINANCESOFTCODE) VALUES ('B0000000-0000-0000-0210-000000000011', '01', N'现金', '')
INSERT INTO code_stlmode (GID, STLCODE, STLNAME, FINANCESOFTCODE) VALUES ('B0000000-0000-0000-0210-000000000012', '02', N'支票', '')
INSERT INTO code_stlmode (GID, STLCODE, STLNAME, FINANCESOFTCODE) VALUES ('B0000000-0000-0000-0210-000000000013', '03', N'电汇', '')
INSERT INTO code_stlmode (GID, STLCODE, STLNAME, FINANCESOFTCODE) VALUES ('B0000000-0000-0000-0210-000000000014', '04', N'转账', '')
INSERT INTO code_stlmode (GID, STLCODE, STLNAME, FINANCESOFTCODE) VALUES ('B0000000-0000-0000-0210-000000000015', '05', N'承兑汇票', '')
GO

-- A template fee's UNIT is the charging unit's name (TEU, 单票...), as both the WebForms and the
-- MVC template screens write it, not a number.
ALTER TABLE [dbo].[code_fee_templatedetail] ALTER COLUMN [UNIT] nvarchar(200) NULL
GO

-- A branch's sea export defaults (PreferencesSet): KGS is the weight the bills show (毛重/净重),
-- and the row is found again by its GID.
ALTER TABLE [dbo].[subcomp_seae_def] ALTER COLUMN [KGS] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[subcomp_seae_def] ADD CONSTRAINT [DF_subcomp_seae_def_GID] DEFAULT (newid()) FOR [GID]
GO

-- The finance settings' DR and CR are account codes, read and written as text (CwDesignDA, the
-- MVC finance settings), not amounts.
ALTER TABLE [dbo].[cw_design] ALTER COLUMN [DR] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[cw_design] ALTER COLUMN [CR] nvarchar(200) NULL
GO

-- The ranges are the users' (user_authority_range), not the modules': UserAuthorityRangeSet joins the
-- modules to a user's ranges and reads VISIBLERANGE/OPERATERANGE from the range side.
ALTER TABLE [dbo].[user_authority_info] DROP COLUMN [VISIBLERANGE]
GO
ALTER TABLE [dbo].[user_authority_info] DROP COLUMN [OPERATERANGE]
GO

-- The fee groups that the fee form's group picker offers by name (FeeGroupAdapter).
ALTER TABLE [dbo].[code_fee_group] ADD [FEEGROUPNAME] nvarchar(200) NULL
GO

-- The seeded user's range over the fee templates (VW_User_Authority: visible and operate range 0 = all)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('B0000000-0000-0000-0031-000000000201', 'modCodeFeeTemplateSet', N'费用模板', '~/ParameterSet/CodeFeeTemplateSet.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('B0000000-0000-0000-0031-000000000301', 'U0000000-0000-0000-0000-000000000001', 'B0000000-0000-0000-0031-000000000201', 0, 0)
GO

-- The company attribute by which the fee forms' exchange rate lookup (CurrencyCodeService) picks
-- the rate type of a bill's currency (account, shipping...); a company without its own value
-- takes the account rates.
INSERT INTO attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE, TYPEID, ISDELETE) VALUES ('B0000000-0000-0000-0210-000000000021', 'refSubCompanyExchangeRate', N'分公司费用汇率类型', 'account', 'Y0000000-0000-0000-0000-000000000003', 0)
GO

-- The terminal's cargo query (FeeCodes/QQCTAdapter) enters a bill's containers without their id:
-- each gets a new one.
ALTER TABLE [dbo].[op_ctn] ADD CONSTRAINT [DF_op_ctn_CTN_ID] DEFAULT (newid()) FOR [CTN_ID]
GO

-- The bill of lading template settings (TSysTemplateSet) list the sea export bill's columns with
-- their descriptions: those of the fields that a template prints.
EXEC sp_addextendedproperty @name = N'MS_Description', @value = N'主提单号', @level0type = N'SCHEMA', @level0name = N'dbo', @level1type = N'TABLE', @level1name = N'op_seae', @level2type = N'COLUMN', @level2name = N'MBLNO'
EXEC sp_addextendedproperty @name = N'MS_Description', @value = N'分提单号', @level0type = N'SCHEMA', @level0name = N'dbo', @level1type = N'TABLE', @level1name = N'op_seae', @level2type = N'COLUMN', @level2name = N'HBLNO'
EXEC sp_addextendedproperty @name = N'MS_Description', @value = N'船名', @level0type = N'SCHEMA', @level0name = N'dbo', @level1type = N'TABLE', @level1name = N'op_seae', @level2type = N'COLUMN', @level2name = N'VESSEL'
EXEC sp_addextendedproperty @name = N'MS_Description', @value = N'唛头 (提单上的标记)', @level0type = N'SCHEMA', @level0name = N'dbo', @level1type = N'TABLE', @level1name = N'op_seae', @level2type = N'COLUMN', @level2name = N'MARKS'
GO

-- The container types' display setting (CodeCtnSet's ten box types shown on the bill forms) is one
-- row that the screen changes in place.
INSERT INTO code_ctn_disp (ID) VALUES ('1')
GO

-- The voyages' grid (CodeVesselSetGridSource_2, handle=save) gives a voyage's bills applied for
-- their order number, issue type and remark: by the voyage's bill number and status.
ALTER TABLE [dbo].[code_voyno] ADD [BLNO] nvarchar(200) NULL, [ISSUETYPE] nvarchar(200) NULL, [BLSTATUS] nvarchar(200) NULL
GO
