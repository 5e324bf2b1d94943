-- Fee codes that a bill's fee is chosen from (MsChFee/TemplateAddIndex's FeeName picker, GetFeeTypeRefList
-- over code_fee): ordinary (普通) ocean freight and customs clearance, in RMB.
INSERT INTO code_fee (GID, FEECODE, NAME, CODEANDNAME, FEETYPE, DEFAULTCURR, ISSEA, ISAIR) VALUES ('F0000000-0000-0000-0310-000000000001', 'HYF', N'海运费', N'HYF-海运费', N'普通', 'RMB', 1, 1)
INSERT INTO code_fee (GID, FEECODE, NAME, CODEANDNAME, FEETYPE, DEFAULTCURR, ISSEA, ISAIR) VALUES ('F0000000-0000-0000-0310-000000000002', 'BGF', N'报关费', N'BGF-报关费', N'普通', 'RMB', 1, 1)
GO

-- The company settings that the other businesses' entry (MsOpOther's Save) reads when a bill is saved: whether
-- company DEMO takes a master / house bill number that another of its bills already has (false: refused).
INSERT INTO attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE, TYPEID, STATE, SORT, ISDELETE) VALUES ('A0000000-0000-0000-0310-000000000101', 'refSubCompanyOtherMBLNO', N'其他业务允许主提单号重复', 'false', 'Y0000000-0000-0000-0000-000000000002', 0, 3, 0)
INSERT INTO attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE, TYPEID, STATE, SORT, ISDELETE) VALUES ('A0000000-0000-0000-0310-000000000102', 'refSubCompanyOtherHBLNO', N'其他业务允许分提单号重复', 'false', 'Y0000000-0000-0000-0000-000000000002', 0, 4, 0)
INSERT INTO company_attribute (GID, ATTRIBUTEID, COMPANYID, VALUE, ISDELETE) VALUES ('A0000000-0000-0000-0310-000000000111', 'A0000000-0000-0000-0310-000000000101', 'C0000000-0000-0000-0000-000000000001', 'false', 0)
INSERT INTO company_attribute (GID, ATTRIBUTEID, COMPANYID, VALUE, ISDELETE) VALUES ('A0000000-0000-0000-0310-000000000112', 'A0000000-0000-0000-0310-000000000102', 'C0000000-0000-0000-0000-000000000001', 'false', 0)
GO
