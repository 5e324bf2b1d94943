-- Bill types seeded without their lengths: MsSysBillNoSet's list of bill types (GetBillTypeDataList)
-- reads NoLength and PrefixLen as numbers; they are the prefix's, date's and serial's lengths.
UPDATE tSysBillType SET PrefixLen = LEN(PrefixNo) WHERE PrefixLen IS NULL
GO
UPDATE tSysBillType SET NoLength = LEN(PrefixNo) + LEN(DateFmt) + SerialLen WHERE NoLength IS NULL
GO
