-- Fee codes that a bill's fee is chosen from (MsChFee/TemplateAddIndex's FeeName picker, GetFeeTypeRefList
-- over code_fee): ordinary (普通) ocean freight and customs clearance, in RMB.
INSERT INTO code_fee (GID, FEECODE, NAME, CODEANDNAME, FEETYPE, DEFAULTCURR, ISSEA, ISAIR) VALUES ('F0000000-0000-0000-0310-000000000001', 'HYF', N'海运费', N'HYF-海运费', N'普通', 'RMB', 1, 1)
INSERT INTO code_fee (GID, FEECODE, NAME, CODEANDNAME, FEETYPE, DEFAULTCURR, ISSEA, ISAIR) VALUES ('F0000000-0000-0000-0310-000000000002', 'BGF', N'报关费', N'BGF-报关费', N'普通', 'RMB', 1, 1)
GO
