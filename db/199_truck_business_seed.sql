-- The truck business bills and their dispatches (TruckMng/ValreRelBs, ValreRelPc): the data range
-- that both lists keep to (modTruckBs), the numbering of the bills (0112) and of the dispatches
-- (0111), and a container type and a voyage for the views of 186_truck_views.sql to name.
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('R1000000-0000-0000-0199-000000000001', 'modTruckBs', N'业务托单', '~/TruckMng/ValreRelBs/Index', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('R1000000-0000-0000-0199-000000000002', 'U0000000-0000-0000-0000-000000000001', 'R1000000-0000-0000-0199-000000000001', 0, 0)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('R1000000-0000-0000-0199-000000000112', '0112', N'业务托单', 1, 4, 1, 'TD', 1, 'YYYYMM', 0, 'tValreRelBsHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('R1000000-0000-0000-0199-000000000111', '0111', N'派车单', 1, 4, 1, 'PC', 1, 'YYYYMM', 0, 'tValreRelPcHead', 12, 2)
INSERT INTO code_ctn (CTNID, CTN, CTNSIZE, CTNTYPE, TEU) VALUES ('R1GP', '20GP', '20', 'GP', 1)
INSERT INTO code_voyno (VOID, VESSEL, VOYNO) VALUES ('R1000000-0000-0000-0199-000000000003', 'R1 VESSEL', 'R1V001')
GO
