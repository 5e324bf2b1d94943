-- The domestic air house bills' and carrier quotations' numbering: the rules that their saves ask sSysGetBillNo_new for
-- (国内分单's house bill number 0201: AN + yyyyMM + 4 digits; the carrier quotation's number 0403,
-- which the quotation keeps as its GID: QC + yyyyMM + 4 digits).
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J3000000-0000-0000-0000-000000000201', '0201', N'国内分单', 1, 4, 1, 'AN', 1, 'YYYYMM', 0, 'op_airn', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J3000000-0000-0000-0000-000000000403', '0403', N'船公司报价', 1, 4, 1, 'QC', 1, 'YYYYMM', 0, 'CRM_QUOTATION', 12, 2)
GO
