-- The names that the import screens look up for their codes: a contract's storage moves (enum 8,
-- Import_KC.CZState: 1 in, 3 out, as RptImportKc and GARTADOR's 存仓 list read them) and the fee
-- status that MsChFee's Audit gives a fee applied for financing (enum 99024: 10 申请融资); and the
-- countries that a contract's and a license's country (countryid) is chosen from (code_country).
INSERT INTO tSysEnumType (LangID, EnumTypeID, EnumTypeName, VerNo) VALUES (0, 8, N'存仓状态', '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '8', '1', N'入库', 1, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '8', '3', N'出库', 3, '1.00')
INSERT INTO tSysEnumValue (LangID, EnumTypeID, EnumValueID, EnumValueName, DispIndex, VerNo) VALUES (0, '99024', '10', N'申请融资', 10, '1.00')
INSERT INTO code_country (GID, COUNTRYID, COUNTRY, COUNTRYENAME) VALUES ('K4800000-0000-0000-0334-000000000001', 'AU', N'澳大利亚', 'AUSTRALIA')
INSERT INTO code_country (GID, COUNTRYID, COUNTRY, COUNTRYENAME) VALUES ('K4800000-0000-0000-0334-000000000002', 'BR', N'巴西', 'BRAZIL')
GO
