-- The truck fleet screens (TruckMng): the data ranges their lists keep to (the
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

-- The numbering of the bills that the truck fleet screens make (sSysGetBillNo_new over
-- tSysBillType): stock out 0103 and in 0102 (ValreRelCk, ValreRelRk), parts purchase 0105 (KfCg),
-- parts stock-in 0106 (MsKfJh) and issue 0107 (MsKfLy), bulk cargo bills 0113 (ValreRelBulk),
-- short-haul bills 0117 (ValreRelDj), fuel tickets 0118 (ValreRelBulkPc), port work 0120
-- (ValreRel_Port), LCL haulage 0121 (PcHeadEdit_WFSD) and the fleet fuel imports 0123
-- (ValreRel_ZALDEREN_FuelTruckList).
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000102', '0102', N'入库单', 1, 4, 1, 'RK', 1, 'YYYYMM', 0, 'tValreRelRkHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000103', '0103', N'出库单', 1, 4, 1, 'CK', 1, 'YYYYMM', 0, 'tValreRelCkHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000105', '0105', N'配件采购', 1, 4, 1, 'CG', 1, 'YYYYMM', 0, 'tKfCgHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000106', '0106', N'配件入库', 1, 4, 1, 'JH', 1, 'YYYYMM', 0, 'tMsKfJhHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000107', '0107', N'配件领用', 1, 4, 1, 'LY', 1, 'YYYYMM', 0, 'tMsKfLyHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000113', '0113', N'散货托单', 1, 4, 1, 'SH', 1, 'YYYYMM', 0, 'tValreRelBulkHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000117', '0117', N'短驾托单', 1, 4, 1, 'DJ', 1, 'YYYYMM', 0, 'tValreRelDjHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000118', '0118', N'油票', 1, 4, 1, 'YP', 1, 'YYYYMM', 0, 'tValreRelPcHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000120', '0120', N'港区作业', 1, 4, 1, 'GQ', 1, 'YYYYMM', 0, 'tValreRel_Port', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000121', '0121', N'拼箱运输', 1, 4, 1, 'PX', 1, 'YYYYMM', 0, 'tValreRelPcHead', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('J0000000-0000-0000-0290-000000000123', '0123', N'车队加油导入', 1, 4, 1, 'JY', 1, 'YYYYMM', 0, 'tValreRel_ZALDERENFuel', 12, 2)
GO

-- vValreRelBizBill: the bills whose fees the fee audit (ValreRelBsAudit) checks and locks, one
-- row a bill: the business bills (BillType 0, tValreRelBsHead, their trucks from their dispatches
-- and their containers from tValreRelBsCtn) and the dispatches (BillType 1, tValreRelPcHead, with
-- the business bill they were made for as BsBillNo); UserCode and OrgCode for the data range.
CREATE VIEW [dbo].[vValreRelBizBill] AS
SELECT '0' AS BillType, H.BsType, H.BillNo, H.BillStatus, H.FeeStatus, H.GId, H.CustName, H.DispatchName,
       H.MblNo, H.EtDate, H.CustDate, dbo.f_bs_truckNo(H.BillNo) AS TruckNo, CAST('' AS nvarchar(200)) AS DrvName,
       (SELECT STRING_AGG(C.ContainerNo, ',') FROM tValreRelBsCtn C WHERE C.BillNo = H.BillNo AND ISNULL(C.ContainerNo, '') <> '') AS ContainerNos,
       H.Remark, CAST(0 AS decimal(18,4)) AS FuelQty, H.BillNo AS BsBillNo, H.DstArea, H.YardName, H.FeeOpStatus,
       H.UserCode, H.OrgCode
  FROM tValreRelBsHead H
UNION ALL
SELECT '1', P.BsType, P.BillNo, P.BillStatus, P.FeeStatus, P.gId, P.CustName, P.DispatchName,
       P.MblNo, P.EtDate, P.LrDate, P.TruckNo, P.DrvName, P.ContainerNo,
       P.Remark, ISNULL(P.FuelQty, 0), P.RefBillNo, P.DstArea, P.YardName, P.FeeOpStatus,
       P.UserCode, P.OrgCode
  FROM tValreRelPcHead P
GO

-- vValreRelPcHeadPrint: the dispatches as their print shows them (the truck, the driver, the
-- containers and the business bill RefBillNo they were made for), by their Gid that the fees
-- (ch_fee.BsNo) hang on; the business bill screens (ValreRelBs, ValreRelBs_HT) print a bill only
-- when no fee of it or of its dispatches waits for the audit.
CREATE VIEW [dbo].[vValreRelPcHeadPrint] AS
SELECT P.gId AS Gid, P.BillNo, P.RefBillNo, P.PcBillType, P.TruckNo, P.DrvName, P.Mobile, P.CustName, P.MblNo, P.VoyVeg,
       P.ContainerType, P.ContainerQty, P.ContainerNo, P.SealNo, P.YardName, P.DstArea, P.DetiNation, P.FactoryAddr,
       P.ExpDate, P.Remark, P.OrgCode, P.OrgName, P.UserCode, P.UserName
  FROM tValreRelPcHead P
GO

-- tmswlTruckFee: the trucks' fees as the truck fee screen (ValreRelTruckFee) lists them, over
-- tValreRelTruckFee that the same screen writes (a view, not a table of its own).
CREATE VIEW [dbo].[tmswlTruckFee] AS
SELECT GID, TruckNo, FeeDate, FeeName, Amount, Remark, Inserted
  FROM tValreRelTruckFee
GO

-- tmswlbshead and tmswlpchead: the business bills and the dispatches under the names that the
-- reports and the dispatch actions (RPT_zb_lrbb, ValreRelPc SetEnd/SetPGID/AddSB,
-- ValreRel_Ixridex) read and update, over the tables that the bill screens write; a business
-- bill with its containers' numbers (ContainerNos).
CREATE VIEW [dbo].[tmswlbshead] AS
SELECT H.*, (SELECT STRING_AGG(C.ContainerNo, ',') FROM tValreRelBsCtn C WHERE C.BillNo = H.BillNo AND ISNULL(C.ContainerNo, '') <> '') AS ContainerNos
  FROM tValreRelBsHead H
GO

CREATE VIEW [dbo].[tmswlpchead] AS
SELECT * FROM tValreRelPcHead
GO

-- tmswl_HH_ZY: the forwarding transfers under the name their status and settlement actions
-- (ValreRel_HH_ZY Submit/Repeal/Reject/Audit, SetSettlement; ValreRel_Ixridex) read and update,
-- over tValreRel_HH_ZY that the screen saves. ZY_GetContractNo and ZY_GetMBLNO: the contracts and
-- the bills of lading of one truck's transfers of a day to one destination (the grouped list).
CREATE VIEW [dbo].[tmswl_HH_ZY] AS
SELECT * FROM tValreRel_HH_ZY
GO

CREATE FUNCTION [dbo].[ZY_GetContractNo] (@TruckNo nvarchar(200), @ExpDate datetime, @Destination nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN (SELECT STRING_AGG(ContractNo, ',') FROM tValreRel_HH_ZY
             WHERE TruckNo = @TruckNo AND ExpDate = @ExpDate AND Destination = @Destination AND ISNULL(ContractNo, '') <> '')
END
GO

CREATE FUNCTION [dbo].[ZY_GetMBLNO] (@TruckNo nvarchar(200), @ExpDate datetime, @Destination nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN (SELECT STRING_AGG(MBLNO, ',') FROM tValreRel_HH_ZY
             WHERE TruckNo = @TruckNo AND ExpDate = @ExpDate AND Destination = @Destination AND ISNULL(MBLNO, '') <> '')
END
GO

-- vValreRelCheckAcc: the fleet's check of accounts (ValreRelCheckAcc) per business bill and fee
-- type (receivable 1, payable 2): the land freight (陆运费) and the other fees of the bill and of
-- its dispatches (ch_fee.BsNo is the GId of either), each with what of it is settled, and the
-- bill's 40'/20' containers; OrgCode for the data range. vValreRelCheckAccPc: the same per
-- dispatch, with the client of its business bill (WTDW).
CREATE VIEW [dbo].[vValreRelCheckAcc] AS
SELECT BS.BillNo, BS.CustName AS CustomerName, BS.CustLikeManName AS ContactName, BS.CustDate, BS.MblNo, BS.VoyVeg,
       SUM(CASE WHEN F.FeeName = N'陆运费' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS Freight,
       SUM(CASE WHEN F.FeeName = N'陆运费' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS SettleMent,
       SUM(CASE WHEN F.FeeName <> N'陆运费' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS ExtrasFee,
       SUM(CASE WHEN F.FeeName <> N'陆运费' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS ExSettleMent,
       ISNULL(F.FeeType, 0) AS FeeType, BS.SendYardName, BS.DstArea, BS.DetiNation,
       ISNULL((SELECT SUM(C.ContainerQty) FROM tValreRelBsCtn C WHERE C.BillNo = BS.BillNo AND LEFT(C.ContainerType, 2) IN ('40', '45')), 0) AS Con40Qty,
       ISNULL((SELECT SUM(C.ContainerQty) FROM tValreRelBsCtn C WHERE C.BillNo = BS.BillNo AND LEFT(C.ContainerType, 2) = '20'), 0) AS Con20Qty,
       BS.GId, BS.OrgCode
  FROM tValreRelBsHead BS
 INNER JOIN ch_fee F ON F.BsNo = BS.GId OR F.BsNo IN (SELECT P.gId FROM tValreRelPcHead P WHERE P.RefBillNo = BS.BillNo)
 GROUP BY BS.BillNo, BS.CustName, BS.CustLikeManName, BS.CustDate, BS.MblNo, BS.VoyVeg, F.FeeType,
          BS.SendYardName, BS.DstArea, BS.DetiNation, BS.GId, BS.OrgCode
GO

CREATE VIEW [dbo].[vValreRelCheckAccPc] AS
SELECT BS.CustName AS WTDW, P.BillNo AS PcBillNo, BS.BillNo, P.ContainerNo, P.TruckNo, P.VoyVegSe, P.FactoryAddr,
       P.CustomerName, BS.CustLikeManName AS ContactName, BS.CustDate, P.ExpDate, P.MblNo, P.VoyVeg,
       SUM(CASE WHEN F.FeeName = N'陆运费' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS Freight,
       SUM(CASE WHEN F.FeeName = N'陆运费' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS SettleMent,
       SUM(CASE WHEN F.FeeName <> N'陆运费' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS ExtrasFee,
       SUM(CASE WHEN F.FeeName <> N'陆运费' THEN ISNULL(F.Settlement, 0) ELSE 0 END) AS ExSettleMent,
       ISNULL(F.FeeType, 0) AS FeeType, BS.SendYardName, P.DstArea, P.DetiNation, P.gId AS GId, P.ContainerType, ISNULL(P.ContainerQty, 0) AS ContainerQty,
       P.UserCode, P.OrgCode
  FROM tValreRelPcHead P
  LEFT JOIN tValreRelBsHead BS ON BS.BillNo = P.RefBillNo
 INNER JOIN ch_fee F ON F.BsNo = P.gId
 GROUP BY BS.CustName, P.BillNo, BS.BillNo, P.ContainerNo, P.TruckNo, P.VoyVegSe, P.FactoryAddr, P.CustomerName, BS.CustLikeManName,
          BS.CustDate, P.ExpDate, P.MblNo, P.VoyVeg, F.FeeType, BS.SendYardName, P.DstArea, P.DetiNation, P.gId, P.ContainerType,
          P.ContainerQty, P.UserCode, P.OrgCode
GO

-- vValreRelTruckFuel: a truck's fuel norm per load type (tValreRelTruckFuel of the truck file)
-- with the truck's crane fuel, from which the short-haul and bulk dispatches (GetTruckFuel)
-- reckon a dispatch's fuel.
CREATE VIEW [dbo].[vValreRelTruckFuel] AS
SELECT F.TruckNo, F.SerialNo, F.LoadType, F.Ton1, F.Ton2, ISNULL(F.FuelTotal, 0) AS FuelTotal, ISNULL(F.FuelPrice, 0) AS FuelPrice,
       ISNULL(T.CraneFuel, 0) AS CraneFuel
  FROM tValreRelTruckFuel F
  LEFT JOIN tValreRelTruck T ON T.TruckNo = F.TruckNo
GO

-- TMSWLDRIVER: the drivers under the name that the waybill, port and dispatch screens join
-- them by, over tValreRelDriver that the driver screen (ValreRelDriver) writes.
CREATE VIEW [dbo].[TMSWLDRIVER] AS
SELECT * FROM tValreRelDriver
GO

-- GetDays: the days from @BeginDate to @EndDate, one row a day, into which the port fuel price
-- list (ValreRel_Port_FuelTruckList GetFuelPrice: insert into #t exec GetDays '...','...') lays
-- each company's diesel and petrol price of the day.
CREATE PROCEDURE [dbo].[GetDays] @BeginDate datetime, @EndDate datetime
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @days TABLE ([date] date)
    DECLARE @day date
    SET @day = @BeginDate
    WHILE @day <= @EndDate
    BEGIN
        INSERT INTO @days ([date]) VALUES (@day)
        SET @day = DATEADD(day, 1, @day)
    END
    SELECT [date] FROM @days ORDER BY [date]
END
GO

-- tmswl_port and its bodies: the port work bills (ValreRel_Port: containers, other work, ro-ro,
-- outside hauls, inspections) under the names its lists read, over the tables its saves write;
-- the head with a TimeMark of 0 (the bills have no time stamp of their own).
CREATE VIEW [dbo].[tmswl_port] AS
SELECT P.*, CAST(0 AS bigint) AS TimeMark FROM tValreRel_Port P
GO

CREATE VIEW [dbo].[tmswl_port_ctn] AS
SELECT * FROM tValreRel_Port_Ctn
GO

CREATE VIEW [dbo].[tmswl_port_OTHER] AS
SELECT * FROM tValreRel_Port_OTHER
GO

CREATE VIEW [dbo].[tmswl_port_RO] AS
SELECT * FROM tValreRel_Port_RO
GO

CREATE VIEW [dbo].[tmswl_port_MovCtn] AS
SELECT * FROM tValreRel_Port_MovCtn
GO

CREATE VIEW [dbo].[tmswl_port_GJ] AS
SELECT * FROM tValreRel_Port_GJ
GO

-- The fleet's fuel bills (ValreRel_ZALDEREN_FuelTruckList): tmswl_adlfuel and
-- tmswl_fueldateinput are the bills and the imported fuel-card fills under the names that
-- MakeFuel updates and sums, over the tables that the screen saves and imports into.
-- VW_ZALDERENFuelDate: a bill with its driver's name and the rated fuel and loaded mileage of its
-- truck's dispatches between its first and last day (FUELRATE: rated litres per 100 km).
CREATE VIEW [dbo].[tmswl_adlfuel] AS
SELECT * FROM tValreRel_ZALDERENFuel
GO

CREATE VIEW [dbo].[tmswl_fueldateinput] AS
SELECT * FROM tValreRel_FuelDateInput
GO

CREATE VIEW [dbo].[VW_ZALDERENFuelDate] AS
SELECT Z.GID, Z.TRUCKNO, Z.DRVCODE,
       (SELECT TOP 1 D.DrvName FROM tValreRelDriver D WHERE D.DrvCode = Z.DRVCODE) AS DRVNAME,
       Z.EXPDATE_BGN, Z.EXPDATE_END, ISNULL(Z.REALFUEL, 0) AS REALFUEL, ISNULL(Z.FUELPRICE, 0) AS FUELPRICE,
       ISNULL(Z.FUELPRICE_AGIO, 0) AS FUELPRICE_AGIO, ISNULL(Z.AMOUNT, 0) AS AMOUNT, Z.REMARK,
       ISNULL((SELECT SUM(P.RatedFuel) FROM tValreRelPcHead P WHERE P.TruckNo = Z.TRUCKNO
                  AND CONVERT(varchar(10), P.ExpDate, 23) BETWEEN Z.EXPDATE_BGN AND Z.EXPDATE_END), 0) AS RATEDFUEL,
       ISNULL((SELECT SUM(P.OverLoadMil) FROM tValreRelPcHead P WHERE P.TruckNo = Z.TRUCKNO
                  AND CONVERT(varchar(10), P.ExpDate, 23) BETWEEN Z.EXPDATE_BGN AND Z.EXPDATE_END), 0) AS OVERLOADMIL,
       ISNULL((SELECT CASE WHEN SUM(P.OverLoadMil) > 0 THEN SUM(P.RatedFuel) * 100 / SUM(P.OverLoadMil) END
                 FROM tValreRelPcHead P WHERE P.TruckNo = Z.TRUCKNO
                  AND CONVERT(varchar(10), P.ExpDate, 23) BETWEEN Z.EXPDATE_BGN AND Z.EXPDATE_END), 0) AS FUELRATE,
       CAST(0 AS bigint) AS TimeMark
  FROM tValreRel_ZALDERENFuel Z
GO

-- proc_TMSRPT_MONTH: the monthly fleet report's row per truck of a company (TMSRPT ReMake:
-- insert into TMSRPT_MONTH_TRUCKDETAIL (...) exec proc_TMSRPT_MONTH @GID, @COMPANYID, @FUELPRICE,
-- @ACCDATE, '', @EXPDATEBGN, @EXPDATEEND), from the truck's dispatches between the two days:
-- containers (TEU), rated and loaded mileage, tons, real and rated fuel, the fees received
-- (AMOUNT) and paid (road and bridge LQF, the rest OTHERAMOUNT), the fuel at the month's price,
-- the truck's cost and profit, and its working days against the days of the period.
CREATE PROCEDURE [dbo].[proc_TMSRPT_MONTH]
    @GID varchar(36), @COMPANYID varchar(36), @FUELPRICE decimal(18,4), @ACCDATE varchar(20),
    @TRUCKNO nvarchar(200), @EXPDATEBGN datetime, @EXPDATEEND datetime
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @days decimal(18,4)
    SET @days = DATEDIFF(day, @EXPDATEBGN, @EXPDATEEND) + 1
    SELECT NEWID() AS GID, @GID AS LINKGID, @COMPANYID AS COMPANYID, T.TruckNo AS TRUCKNO,
           ISNULL(P.TEU, 0) AS TEU, ISNULL(P.RATEDMIL, 0) AS RATEDMIL, ISNULL(P.OVERLOADMIL, 0) AS OVERLOADMIL,
           ISNULL(P.TONS, 0) AS TONS, ISNULL(P.REALFUEL, 0) AS REALFUEL, ISNULL(P.RATEDFUEL, 0) AS RATEDFUEL,
           ISNULL(P.RATEDFUEL, 0) - ISNULL(P.REALFUEL, 0) AS REMAINFUEL,
           ISNULL(F.AMOUNT, 0) AS AMOUNT, ISNULL(F.LQF, 0) AS LQF, ISNULL(F.OTHERAMOUNT, 0) AS OTHERAMOUNT,
           0 AS ZJF, 0 AS BXF, @FUELPRICE AS FUELPRICE, ISNULL(P.REALFUEL, 0) * @FUELPRICE AS FUELAMOUNT,
           0 AS REPAIRDAYS, 0 AS REPAIRAMOUNT, 0 AS TYREAMOUNT, 0 AS TAX,
           ISNULL(P.REALFUEL, 0) * @FUELPRICE + ISNULL(F.LQF, 0) + ISNULL(F.OTHERAMOUNT, 0) AS TRUCKCOST,
           ISNULL(F.AMOUNT, 0) - (ISNULL(P.REALFUEL, 0) * @FUELPRICE + ISNULL(F.LQF, 0) + ISNULL(F.OTHERAMOUNT, 0)) AS TRUCKPROFIT_M,
           @days AS CARDAYS, ISNULL(P.WORKDAYS, 0) AS WORKDAYS, @days AS USABLEDAYS,
           CASE WHEN @days > 0 THEN ISNULL(P.WORKDAYS, 0) / @days ELSE 0 END AS USABLERATE,
           CASE WHEN ISNULL(P.WORKDAYS, 0) > 0 THEN ISNULL(P.OVERLOADMIL, 0) / P.WORKDAYS ELSE 0 END AS MILPERDAY,
           '' AS PcBillType
      FROM tValreRelTruck T
      LEFT JOIN (SELECT TruckNo, SUM(ISNULL(ContainerQty, 0)) AS TEU, SUM(ISNULL(RatedMil, 0)) AS RATEDMIL,
                        SUM(ISNULL(OverLoadMil, 0)) AS OVERLOADMIL, SUM(ISNULL(AroundTon, 0)) AS TONS,
                        SUM(ISNULL(RealFuel, 0)) AS REALFUEL, SUM(ISNULL(RatedFuel, 0)) AS RATEDFUEL,
                        COUNT(DISTINCT CONVERT(varchar(10), ExpDate, 23)) AS WORKDAYS
                   FROM tValreRelPcHead
                  WHERE ExpDate >= @EXPDATEBGN AND ExpDate < DATEADD(day, 1, @EXPDATEEND)
                  GROUP BY TruckNo) P ON P.TruckNo = T.TruckNo
      LEFT JOIN (SELECT H.TruckNo,
                        SUM(CASE WHEN C.FeeType = 1 THEN ISNULL(C.Amount, 0) ELSE 0 END) AS AMOUNT,
                        SUM(CASE WHEN C.FeeType = 2 AND C.FeeName LIKE N'路桥费%' THEN ISNULL(C.Amount, 0) ELSE 0 END) AS LQF,
                        SUM(CASE WHEN C.FeeType = 2 AND C.FeeName NOT LIKE N'路桥费%' THEN ISNULL(C.Amount, 0) ELSE 0 END) AS OTHERAMOUNT
                   FROM tValreRelPcHead H INNER JOIN ch_fee C ON C.BsNo = H.gId
                  WHERE H.ExpDate >= @EXPDATEBGN AND H.ExpDate < DATEADD(day, 1, @EXPDATEEND)
                  GROUP BY H.TruckNo) F ON F.TruckNo = T.TruckNo
     WHERE T.OrgCode IN (SELECT CODENAME FROM company WHERE GID = @COMPANYID)
       AND (ISNULL(@TRUCKNO, '') = '' OR T.TruckNo = @TRUCKNO)
     ORDER BY T.TruckNo
END
GO

-- The LTL screens (ValreRel_LK_*): the monitor points, the points of a line, the goods and their
-- pallet moves under the names that the line and point lists and the line's point insert use,
-- over the tables the screens save (a line's point: its GID, line, point, remark, order, mark).
CREATE VIEW [dbo].[tmswl_lk_point] AS
SELECT * FROM tValreRel_LK_Point
GO

CREATE VIEW [dbo].[tmswl_lk_linedetail] AS
SELECT GID, LINE_GID, POINT_GID, REMARK, SEQUENCE, INSERTED FROM tValreRel_LK_LineDetail
GO

CREATE VIEW [dbo].[tmswl_lk_cargoinfo] AS
SELECT * FROM tValreRel_LK_CargoInfo
GO

CREATE VIEW [dbo].[tmswl_lk_cargodo] AS
SELECT * FROM tValreRel_LK_CargoDo
GO

-- V_LK_CargoInfo: the LTL goods (ValreRel_LK_CargoInfo) with the names of the goods they belong
-- to and what of them is left in the yard: the opening count, plus what came back from the
-- points, less what went out (tValreRel_LK_CargoDo).
CREATE VIEW [dbo].[V_LK_CargoInfo] AS
SELECT C.GID, C.PARENT_GID, (SELECT P.CARGONAME FROM tValreRel_LK_CargoInfo P WHERE P.GID = C.PARENT_GID) AS PARENT_NAME,
       C.PARENT_GID2, (SELECT P.CARGONAME FROM tValreRel_LK_CargoInfo P WHERE P.GID = C.PARENT_GID2) AS PARENT_NAME2,
       C.CARGOTYPE, C.CARGONAME, C.SPECIFICATION, C.[WEIGHT], C.BOXCOUNT, C.BOXWEIGHT, C.STARTDATE, C.STARTNUM, C.Remark,
       CAST('' AS nvarchar(200)) AS INSERTED,
       ISNULL(C.STARTNUM, 0) + ISNULL((SELECT SUM(ISNULL(D.INNUM, 0) - ISNULL(D.OUTNUM, 0)) FROM tValreRel_LK_CargoDo D WHERE D.CARGOINFO_GID = C.GID), 0) AS Remain,
       C.AREA
  FROM tValreRel_LK_CargoInfo C
GO

-- VW_JYLK_RPT: the LTL report (ValreRel_LK_RPT) one row a dispatch and point: the day, the point,
-- the truck and driver, and the goods taken in and out there, by kind and area (市内/周边), with
-- the pallets and frames moved.
CREATE VIEW [dbo].[VW_JYLK_RPT] AS
SELECT H.BillNo AS billno, CONVERT(varchar(10), H.ExpDate, 23) AS expdate, PT.NAME, H.TruckNo AS TRUCKNO, H.DrvName AS DRVNAME,
       SUM(CASE WHEN I.CARGONAME = N'崂矿大' AND I.AREA = N'市内' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [崂矿大_市内_入],
       SUM(CASE WHEN I.CARGONAME = N'崂矿大' AND I.AREA = N'市内' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [崂矿大_市内_出],
       SUM(CASE WHEN I.CARGONAME = N'崂矿大' AND I.AREA = N'周边' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [崂矿大_周边_入],
       SUM(CASE WHEN I.CARGONAME = N'崂矿大' AND I.AREA = N'周边' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [崂矿大_周边_出],
       SUM(CASE WHEN I.CARGONAME = N'山泉大' AND I.AREA = N'市内' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [山泉大_市内_入],
       SUM(CASE WHEN I.CARGONAME = N'山泉大' AND I.AREA = N'市内' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [山泉大_市内_出],
       SUM(CASE WHEN I.CARGONAME = N'山泉大' AND I.AREA = N'周边' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [山泉大_周边_入],
       SUM(CASE WHEN I.CARGONAME = N'山泉大' AND I.AREA = N'周边' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [山泉大_周边_出],
       SUM(CASE WHEN I.CARGONAME = N'旧版矿泉' AND I.AREA = N'市内' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [旧版矿泉_市内_入],
       SUM(CASE WHEN I.CARGONAME = N'旧版矿泉' AND I.AREA = N'市内' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [旧版矿泉_市内_出],
       SUM(CASE WHEN I.CARGONAME = N'旧版矿泉' AND I.AREA = N'周边' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [旧版矿泉_周边_入],
       SUM(CASE WHEN I.CARGONAME = N'旧版矿泉' AND I.AREA = N'周边' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [旧版矿泉_周边_出],
       SUM(CASE WHEN I.CARGONAME = N'旧版山泉' AND I.AREA = N'市内' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [旧版山泉_市内_入],
       SUM(CASE WHEN I.CARGONAME = N'旧版山泉' AND I.AREA = N'市内' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [旧版山泉_市内_出],
       SUM(CASE WHEN I.CARGONAME = N'旧版山泉' AND I.AREA = N'周边' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [旧版山泉_周边_入],
       SUM(CASE WHEN I.CARGONAME = N'旧版山泉' AND I.AREA = N'周边' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [旧版山泉_周边_出],
       SUM(CASE WHEN I.CARGONAME = N'VIP矿泉' AND I.AREA = N'市内' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [VIP矿泉_市内_入],
       SUM(CASE WHEN I.CARGONAME = N'VIP矿泉' AND I.AREA = N'市内' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [VIP矿泉_市内_出],
       SUM(CASE WHEN I.CARGONAME = N'VIP矿泉' AND I.AREA = N'周边' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [VIP矿泉_周边_入],
       SUM(CASE WHEN I.CARGONAME = N'VIP矿泉' AND I.AREA = N'周边' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [VIP矿泉_周边_出],
       SUM(CASE WHEN I.CARGONAME = N'VIP山泉' AND I.AREA = N'市内' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [VIP山泉_市内_入],
       SUM(CASE WHEN I.CARGONAME = N'VIP山泉' AND I.AREA = N'市内' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [VIP山泉_市内_出],
       SUM(CASE WHEN I.CARGONAME = N'VIP山泉' AND I.AREA = N'周边' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [VIP山泉_周边_入],
       SUM(CASE WHEN I.CARGONAME = N'VIP山泉' AND I.AREA = N'周边' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [VIP山泉_周边_出],
       SUM(CASE WHEN I.CARGONAME = N'山泉桶' AND I.AREA = N'市内' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [山泉桶_市内_入],
       SUM(CASE WHEN I.CARGONAME = N'山泉桶' AND I.AREA = N'市内' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [山泉桶_市内_出],
       SUM(CASE WHEN I.CARGONAME = N'山泉桶' AND I.AREA = N'周边' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [山泉桶_周边_入],
       SUM(CASE WHEN I.CARGONAME = N'山泉桶' AND I.AREA = N'周边' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [山泉桶_周边_出],
       SUM(CASE WHEN I.CARGONAME = N'矿泉桶' AND I.AREA = N'市内' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [矿泉桶_市内_入],
       SUM(CASE WHEN I.CARGONAME = N'矿泉桶' AND I.AREA = N'市内' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [矿泉桶_市内_出],
       SUM(CASE WHEN I.CARGONAME = N'矿泉桶' AND I.AREA = N'周边' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [矿泉桶_周边_入],
       SUM(CASE WHEN I.CARGONAME = N'矿泉桶' AND I.AREA = N'周边' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [矿泉桶_周边_出],
       SUM(CASE WHEN I.CARGOTYPE = N'托盘' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [交运托盘_入],
       SUM(CASE WHEN I.CARGOTYPE = N'托盘' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [交运托盘_出],
       SUM(CASE WHEN I.CARGOTYPE = N'围架' THEN ISNULL(D.INNUM, 0) ELSE 0 END) AS [交运围架_入],
       SUM(CASE WHEN I.CARGOTYPE = N'围架' THEN ISNULL(D.OUTNUM, 0) ELSE 0 END) AS [交运围架_出]
  FROM tValreRel_LK_CargoDo D
 INNER JOIN tValreRelPcHead H ON H.BillNo = D.PC_BILLNO
  LEFT JOIN tValreRel_LK_CargoInfo I ON I.GID = D.CARGOINFO_GID
  LEFT JOIN tValreRel_LK_Point PT ON PT.GID = D.POINT_GID
 GROUP BY H.BillNo, CONVERT(varchar(10), H.ExpDate, 23), PT.NAME, H.TruckNo, H.DrvName
GO

-- getfeegroup: the account that an expense fee posts to, the fee group of its fee code (code_fee's
-- FEEGROUP, a code of code_fee_group), as the expense claim's voucher (TruckMng/Baoxiao CreateVoucher)
-- takes the debit account of each '费用' fee from it.
CREATE FUNCTION [dbo].[getfeegroup] (@feename nvarchar(200))
RETURNS nvarchar(200)
AS
BEGIN
    RETURN (SELECT TOP 1 FEEGROUP FROM code_fee WHERE [NAME] = @feename)
END
GO

-- sMsTyreJhGd: a repaired tyre taken back into the store (ValreRelTyreWx TyreJhGd, with the
-- repair's @ps_SerialNo and the user's code and name): a tyre return stock-in (tMsKfJhHead of
-- PluType 2, the list of MsKfJh IndexTyreGd), numbered as the stock-in screen numbers its bills
-- (0106), with one row: the repaired tyre's batch, part, size and kind at its repair cost.
-- Answers the new bill's number; no row for a repair that isn't there.
CREATE PROCEDURE [dbo].[sMsTyreJhGd]
    @ps_SerialNo decimal(18,4), @ps_UserCode nvarchar(200), @ps_UserName nvarchar(200)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @BillNo varchar(20), @OrgCode varchar(20), @Today varchar(20)
    SET @OrgCode = (SELECT OrgCode FROM tValreRelTyreWx WHERE SerialNo = @ps_SerialNo)
    IF @OrgCode IS NULL
    BEGIN
        SELECT BillNo FROM tMsKfJhHead WHERE 1 = 0
        RETURN
    END
    SET @Today = CONVERT(varchar(10), GETDATE(), 23)
    EXEC sSysGetBillNo_new '0106', @OrgCode, @ps_UserCode, @Today, @BillNo OUTPUT
    INSERT INTO tMsKfJhHead (BillNo, LrDate, UserCode, UserName, OrgCode, BillType, CkCode, JhDate, JhrCode, JhrName, JhCount, JhTotal, Remark, PluType, TIMEMARK)
    SELECT @BillNo, GETDATE(), @ps_UserCode, @ps_UserName, OrgCode, '0', '*', GETDATE(), @ps_UserCode, @ps_UserName, 1, ISNULL(WxTotal, 0), TruckNo, '2', 0
      FROM tValreRelTyreWx WHERE SerialNo = @ps_SerialNo
    INSERT INTO tMsKfJhBody (BillNo, SerialNo, PluCode, PluName, Spec, Price, JhCount, JhTotal, Remark, PcNo, TyreType, RealMil)
    SELECT @BillNo, 1, PluCode, PLUNAME, Spec, ISNULL(WxTotal, 0), 1, ISNULL(WxTotal, 0), TyrePos, PcNo, TyreType, 0
      FROM tValreRelTyreWx WHERE SerialNo = @ps_SerialNo
    SELECT @BillNo AS BillNo
END
GO
