-- The truck fleet screens of group J (TruckMng): the data ranges their lists keep to (the
-- VW_User_Authority names their DALs read: spare parts and tyres modTruckPj, repairs modTruckWx,
-- bulk cargo modTruckBulk, short-haul cards modTruckDjCard, fuel modTruckYl, the fee audit
-- modTruckAudit, the fleet check modTruck_dui, LTL dispatch modValreRel_LKPC), all granted to the
-- seeded user with range 0 (all).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('J0000000-0000-0000-0290-000000000001', 'modTruckPj', N'配件管理', '~/TruckMng/MsKfJh/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('J0000000-0000-0000-0290-000000000002', 'modTruckWx', N'车辆维修', '~/TruckMng/MsKfWx/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('J0000000-0000-0000-0290-000000000003', 'modTruckBulk', N'散货托单', '~/TruckMng/ValreRelBulk/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('J0000000-0000-0000-0290-000000000004', 'modTruckDjCard', N'短驾托单', '~/TruckMng/ValreRelDj/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('J0000000-0000-0000-0290-000000000005', 'modTruckYl', N'车辆加油', '~/TruckMng/ValreRel_Port/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('J0000000-0000-0000-0290-000000000006', 'modTruckAudit', N'业务费用审核', '~/TruckMng/ValreRelBsAudit/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('J0000000-0000-0000-0290-000000000007', 'modTruck_dui', N'车队对账', '~/TruckMng/ValreRelCheckAcc/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('J0000000-0000-0000-0290-000000000008', 'modValreRel_LKPC', N'零担派车', '~/TruckMng/ValreRel_LK_Line/Index', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  SELECT NEWID(), 'U0000000-0000-0000-0000-000000000001', GID, 0, 0 FROM user_authority_info WHERE GID LIKE 'J0000000-0000-0000-0290-%'
GO

-- The numbering of the bills that the screens of group J make (sSysGetBillNo_new over
-- tSysBillType): stock out 0103 and in 0102 (ValreRelCk, ValreRelRk), parts purchase 0105 (KfCg),
-- parts stock-in 0106 (MsKfJh) and issue 0107 (MsKfLy), bulk cargo bills 0113 (ValreRelBulk),
-- short-haul bills 0117 (ValreRelDj), fuel tickets 0118 (ValreRelBulkPc), port work 0120
-- (ValreRel_Port) and the fleet fuel imports 0123 (ValreRel_ZALDEREN_FuelTruckList).
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000102', '0102', N'入库单', 1, 4, 1, 'RK', 1, 'YYYYMM', 0, 'tValreRelRkHead')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000103', '0103', N'出库单', 1, 4, 1, 'CK', 1, 'YYYYMM', 0, 'tValreRelCkHead')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000105', '0105', N'配件采购', 1, 4, 1, 'CG', 1, 'YYYYMM', 0, 'tKfCgHead')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000106', '0106', N'配件入库', 1, 4, 1, 'JH', 1, 'YYYYMM', 0, 'tMsKfJhHead')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000107', '0107', N'配件领用', 1, 4, 1, 'LY', 1, 'YYYYMM', 0, 'tMsKfLyHead')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000113', '0113', N'散货托单', 1, 4, 1, 'SH', 1, 'YYYYMM', 0, 'tValreRelBulkHead')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000117', '0117', N'短驾托单', 1, 4, 1, 'DJ', 1, 'YYYYMM', 0, 'tValreRelDjHead')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000118', '0118', N'油票', 1, 4, 1, 'YP', 1, 'YYYYMM', 0, 'tValreRelPcHead')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000120', '0120', N'港区作业', 1, 4, 1, 'GQ', 1, 'YYYYMM', 0, 'tValreRel_Port')
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl) VALUES ('J0000000-0000-0000-0290-000000000123', '0123', N'车队加油导入', 1, 4, 1, 'JY', 1, 'YYYYMM', 0, 'tValreRel_ZALDERENFuel')
GO
