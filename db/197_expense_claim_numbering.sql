-- The numbering of OA's expense claims: the bill number rule that their saves ask for.

INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J4000000-0000-0000-0000-000000000401', '0401', N'报销', 1, 4, 1, 'BX', 1, 'YYYYMM', 0, 'OA_Baoxiao', 12, 2)
GO
