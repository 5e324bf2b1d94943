-- A seed row that the area tables need (loads after them): the numbering rule of the
-- OA loans (bill type 0402, which the loan screens ask sSysGetBillNo_new for; the shape of 197_expense_claim_numbering.sql).
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('R2000000-0000-0000-0000-000000000402', '0402', N'借款', 1, 4, 1, 'JK', 1, 'YYYYMM', 0, 'OA_Jiekuan', 12, 2)
GO
