-- The WebForms import, warehouse and other business screens: the warehouse views that the
-- stock, out-total, settlement and rate lists read. A lot taken into the warehouse is a row of
-- WMS (its GID is what the outbound lines of WMS_OUT_Detail name in INBSNO); an outbound bill is a
-- row of WMS_OUT (its BSNO is what its lines name in OUTBSNO); a month's storage fee of a client
-- is a row of wms_fee.

-- A rate's grade and the days of its step are whole numbers (the rate screens and the fee
-- computations read them with int.Parse); a storage fee trial's row gets its GID when inserted.
ALTER TABLE [dbo].[WMS_RATE] ALTER COLUMN [FEEGRADE] int NULL
GO
ALTER TABLE [dbo].[WMS_RATE] ALTER COLUMN [FEESCALE] int NULL
GO
ALTER TABLE [dbo].[WMS_RATE_Detail] ALTER COLUMN [FEEGRADE] int NULL
GO
ALTER TABLE [dbo].[WMS_RATE_Detail] ALTER COLUMN [FEESCALE] int NULL
GO
ALTER TABLE [dbo].[wms_wmsrate_test] ADD DEFAULT (newid()) FOR [GID]
GO

-- The warehouse in-bills and their lines keep the types that the program reads them in (WmsDA and
-- WmsInDA: free-storage days and line number as int, goods dimensions and values as decimal).
ALTER TABLE [dbo].[WMS_IN] ALTER COLUMN [FREESTORAGEPERIOD] int NULL
GO
ALTER TABLE [dbo].[WMS_IN] ALTER COLUMN [LINENUM] int NULL
GO
ALTER TABLE [dbo].[WMS_IN] ALTER COLUMN [GOODSTHICKNESS] decimal(18,4) NULL
GO
ALTER TABLE [dbo].[WMS_IN] ALTER COLUMN [GOODSWIDTH] decimal(18,4) NULL
GO
ALTER TABLE [dbo].[WMS_IN] ALTER COLUMN [GOODSLENGTH] decimal(18,4) NULL
GO
ALTER TABLE [dbo].[WMS_IN] ALTER COLUMN [MARKETVALUE] decimal(18,4) NULL
GO
ALTER TABLE [dbo].[WMS_IN] ALTER COLUMN [BANKVALUE] decimal(18,4) NULL
GO
ALTER TABLE [dbo].[WMS] ALTER COLUMN [FREESTORAGEPERIOD] int NULL
GO
ALTER TABLE [dbo].[WMS] ALTER COLUMN [FREESTORAGEPERIODAP] int NULL
GO
ALTER TABLE [dbo].[WMS] ALTER COLUMN [MARKETVALUE] decimal(18,4) NULL
GO
ALTER TABLE [dbo].[WMS] ALTER COLUMN [BANKVALUE] decimal(18,4) NULL
GO

-- VW_WMS_STOCKTAKE: the stock of each lot taken in (NID, the lot's GID), with what went out of it
-- and what is left, in packages (hj_GOODSPACK...) and in charged quantity (hj_GOODSRKSL...); the
-- lot's GID again as GID, which the stock take (OA/Wms_StockTake) reads. A lot whose header names
-- no goods (a handling lot of PRITEVIK/PriteVikInfo) has its goods, quantities, storage and area on its lines
-- (wms_in, ASSOCIATEDNO = the lot's GID): one row a line (NID, the line's GID), with what went out
-- of that line (WMS_OUT_Detail.INBSNO = the line's GID).
CREATE VIEW [dbo].[VW_WMS_STOCKTAKE] AS
    SELECT NID, CORPID, ASSOCIATEDNO, CUSTOMERNAME, STORAGENAME, AREANAME, WMSDATE, WMSNO, BLNO, CONTRACTNO, CUSTOMNO, GOODSGRADE, GOODSNAME, GOODSMODEL, GOODSSTANDARD, GOODSSLICE, CHARGEUNIT, REMARK,
        hj_GOODSPACK, hj_GOODSPACKACTUAL, hj_GOODSPACKPFSL, hj_GOODSPACK - hj_GOODSPACKPFSL AS hj_GOODSPACKSTOCK,
        hj_GOODSRKSL, hj_GOODSRKSLACTUAL, hj_GOODSPFSL_OUT, hj_GOODSRKSL - hj_GOODSPFSL_OUT AS hj_GOODSSTOCK, GID
    FROM (SELECT ISNULL(l.LINEGID, w.GID) AS NID, w.CORPID, w.ASSOCIATEDNO, w.CUSTOMERNAME, w.WMSDATE, w.WMSNO, w.BLNO, w.CONTRACTNO, w.CUSTOMNO, w.REMARK, w.GID,
            CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.STORAGENAME ELSE l.STORAGENAME END AS STORAGENAME, CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.AREANAME ELSE l.AREANAME END AS AREANAME,
            CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSGRADE ELSE l.GOODSGRADE END AS GOODSGRADE, CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSNAME ELSE l.GOODSNAME END AS GOODSNAME,
            CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSMODEL ELSE l.GOODSMODEL END AS GOODSMODEL, CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSSTANDARD ELSE l.GOODSSTANDARD END AS GOODSSTANDARD,
            CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSSLICE ELSE l.GOODSSLICE END AS GOODSSLICE, CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.CHARGEUNIT ELSE l.CHARGEUNIT END AS CHARGEUNIT,
            ISNULL(CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSPACK ELSE l.GOODSPACK END, 0) AS hj_GOODSPACK, ISNULL(CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSPACKACTUAL ELSE l.GOODSPACKACTUAL END, 0) AS hj_GOODSPACKACTUAL,
            ISNULL(CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSRKSL ELSE l.GOODSRKSL END, 0) AS hj_GOODSRKSL, ISNULL(CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSRKSLACTUAL ELSE l.GOODSRKSLACTUAL END, 0) AS hj_GOODSRKSLACTUAL,
            ISNULL(o.GOODSPACKPFSL, 0) AS hj_GOODSPACKPFSL, ISNULL(o.GOODSPFSL, 0) AS hj_GOODSPFSL_OUT
        FROM WMS w
        LEFT JOIN (SELECT GID AS LINEGID, ASSOCIATEDNO, STORAGENAME, AREANAME, GOODSGRADE, GOODSNAME, GOODSMODEL, GOODSSTANDARD, GOODSSLICE, CHARGEUNIT, GOODSPACK, GOODSPACKACTUAL, GOODSRKSL, GOODSRKSLACTUAL
            FROM wms_in WHERE ISNULL(ISDELETE, 0) = 0) l ON l.ASSOCIATEDNO = w.GID AND ISNULL(w.GOODSNAME, '') = ''
        LEFT JOIN (SELECT INBSNO, SUM(ISNULL(GOODSPFSL, 0)) AS GOODSPFSL, SUM(ISNULL(GOODSPACKPFSL, 0)) AS GOODSPACKPFSL FROM WMS_OUT_Detail GROUP BY INBSNO) o ON o.INBSNO = ISNULL(l.LINEGID, w.GID)
        WHERE ISNULL(w.ISDELETE, 0) = 0) s
GO

-- VW_WMS_STOCKTAKE_2: the same stock summed by owner (货主（备注）, as the list's header says: the
-- lot's REMARK, or where the form wrote none, its customer), goods, standard, slice and charge
-- unit; NID names the group.
CREATE VIEW [dbo].[VW_WMS_STOCKTAKE_2] AS
    SELECT REMARK + '|' + ISNULL(GOODSNAME, '') + '|' + ISNULL(GOODSSTANDARD, '') + '|' + ISNULL(CONVERT(varchar(30), GOODSSLICE), '') + '|' + ISNULL(CHARGEUNIT, '') AS NID,
        CORPID, REMARK, GOODSNAME, GOODSSTANDARD, GOODSSLICE, CHARGEUNIT,
        SUM(hj_GOODSPACK) AS hj_GOODSPACK, SUM(hj_GOODSPACKACTUAL) AS hj_GOODSPACKACTUAL, SUM(hj_GOODSPACKPFSL) AS hj_GOODSPACKPFSL, SUM(hj_GOODSPACKSTOCK) AS hj_GOODSPACKSTOCK,
        SUM(hj_GOODSRKSL) AS hj_GOODSRKSL, SUM(hj_GOODSRKSLACTUAL) AS hj_GOODSRKSLACTUAL, SUM(hj_GOODSPFSL_OUT) AS hj_GOODSPFSL_OUT, SUM(hj_GOODSSTOCK) AS hj_GOODSSTOCK
    FROM (SELECT CORPID, ISNULL(NULLIF(REMARK, ''), ISNULL(CUSTOMERNAME, '')) AS REMARK, GOODSNAME, GOODSSTANDARD, GOODSSLICE, CHARGEUNIT, hj_GOODSPACK, hj_GOODSPACKACTUAL, hj_GOODSPACKPFSL, hj_GOODSPACKSTOCK,
            hj_GOODSRKSL, hj_GOODSRKSLACTUAL, hj_GOODSPFSL_OUT, hj_GOODSSTOCK FROM VW_WMS_STOCKTAKE) s
    GROUP BY CORPID, REMARK, GOODSNAME, GOODSSTANDARD, GOODSSLICE, CHARGEUNIT
GO

-- VW_WMS_OUT_TOTAL: the outbound lines (one row a line of WMS_OUT_Detail) with the goods'
-- particulars that the out-total list groups by, on the outbound date.
CREATE VIEW [dbo].[VW_WMS_OUT_TOTAL] AS
    SELECT d.GID AS NID, d.CORPID, d.OUTBSNO, d.INBSNO, d.CUSTOMERNAME, d.STORAGENAME, d.GOODSNAME, d.GOODSMODEL,
        ISNULL(d.GOODSSTANDARD, ISNULL(w.GOODSSTANDARD, '')) AS GOODSSTANDARD, ISNULL(d.GOODSGRADE, ISNULL(w.GOODSGRADE, '')) AS GOODSGRADE, ISNULL(d.GOODSSLICE, ISNULL(w.GOODSSLICE, 0)) AS GOODSSLICE,
        ISNULL(d.CHARGEUNIT, ISNULL(w.CHARGEUNIT, '')) AS CHARGEUNIT, d.GOODSPACKPFSL, d.GOODSPFSL, d.DODATE, d.DODATE AS DODATE_OUT
    FROM WMS_OUT_Detail d LEFT JOIN WMS w ON w.GID = d.INBSNO
GO

-- VW_WMS_DETAIL_ZX: each lot taken in with each outbound line taken from it (the lot alone while
-- nothing went out), the in and out bills' handling fees, trucks and staff side by side.
CREATE VIEW [dbo].[VW_WMS_DETAIL_ZX] AS
    SELECT ISNULL(d.GID, w.GID) AS NID, w.GID AS WMSGID, w.CORPID, w.CUSTOMERNAME, w.STORAGENAME, w.AREANAME, w.GOODSNAME, w.GOODSMODEL, w.WMSNO, w.CLIENTBSNO, d.OUTBSNO, o.CLIENTBSNO AS CLIENTBSNO_OUT,
        w.WMSDATE, d.DODATE AS DODATE_OUT, d.CREATETIME AS CREATETIME_OUT, w.GOODSRKSL, d.GOODSPFSL AS GOODSPFSL_OUT, w.GOODSSTOCK, w.GOODSPACK, d.GOODSPACKPFSL AS GOODSPACKPFSL_OUT, w.GOODSPACKSTOCK, w.CHARGEUNIT,
        w.ARFEE, w.APFEE, d.ARFEE AS ARFEE_OUT, d.APFEE AS APFEE_OUT, w.REMARK, d.REMARK AS REMARK_OUT, w.TRUCKNAME, o.TRUCKNAME AS TRUCKNAME_OUT, d.TRUCKNO AS TRUCKNO_OUT,
        w.WMSOP, w.STOREMAN, o.WMSOP AS WMSOP_OUT, o.STOREMAN AS STOREMAN_OUT
    FROM WMS w
    LEFT JOIN WMS_OUT_Detail d ON d.INBSNO = w.GID
    LEFT JOIN WMS_OUT o ON o.BSNO = d.OUTBSNO AND ISNULL(o.ISDELETE, 0) = 0
    WHERE ISNULL(w.ISDELETE, 0) = 0
GO

-- VW_WMS_STOCKTAKE_ZX: the stock of each handling lot's line (a row of VW_WMS_STOCKTAKE whose NID is
-- a line's, not its lot's) by client (CLIENTNAME) and goods, as the handling business's stock list shows it.
CREATE VIEW [dbo].[VW_WMS_STOCKTAKE_ZX] AS
    SELECT NID, CORPID, CUSTOMERNAME AS CLIENTNAME, STORAGENAME, WMSDATE, GOODSNAME, GOODSMODEL,
        hj_GOODSRKSL AS GOODSRKSL, hj_GOODSPFSL_OUT, hj_GOODSSTOCK AS GOODSSTOCK, hj_GOODSPACK AS GOODSPACK, hj_GOODSPACKPFSL, hj_GOODSPACKSTOCK AS GOODSPACKSTOCK
    FROM VW_WMS_STOCKTAKE WHERE NID <> GID
GO

-- Vw_Pritevik_Settlement: what each client is charged and paid for handling, one row a lot taken
-- in (on its date) or an outbound line (on its date): the quantity (SL), the fees and their rate
-- a unit. A handling lot's goods, quantity and fees are on its lines, one row a line (as VW_WMS_STOCKTAKE reads them).
CREATE VIEW [dbo].[Vw_Pritevik_Settlement] AS
    SELECT GID AS NID, CORPID, CUSTOMERNAME, GOODSNAME, WMSDATE AS ENTERDATE, ISNULL(GOODSRKSL, 0) AS SL,
        CASE WHEN ISNULL(GOODSRKSL, 0) = 0 THEN 0 ELSE ROUND(ISNULL(ARFEE, 0) / GOODSRKSL, 2) END AS ARRATE, ISNULL(ARFEE, 0) AS ARFEE,
        CASE WHEN ISNULL(GOODSRKSL, 0) = 0 THEN 0 ELSE ROUND(ISNULL(APFEE, 0) / GOODSRKSL, 2) END AS APRATE, ISNULL(APFEE, 0) AS APFEE
    FROM (SELECT ISNULL(l.LINEGID, w.GID) AS GID, w.CORPID, w.CUSTOMERNAME, w.WMSDATE, CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSNAME ELSE l.GOODSNAME END AS GOODSNAME,
            CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.GOODSRKSL ELSE l.GOODSRKSL END AS GOODSRKSL, CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.ARFEE ELSE l.ARFEE END AS ARFEE,
            CASE WHEN l.ASSOCIATEDNO IS NULL THEN w.APFEE ELSE l.APFEE END AS APFEE
        FROM WMS w
        LEFT JOIN (SELECT GID AS LINEGID, ASSOCIATEDNO, GOODSNAME, GOODSRKSL, ARFEE, APFEE FROM wms_in WHERE ISNULL(ISDELETE, 0) = 0) l
            ON l.ASSOCIATEDNO = w.GID AND ISNULL(w.GOODSNAME, '') = ''
        WHERE ISNULL(w.ISDELETE, 0) = 0) s
    UNION ALL
    SELECT GID AS NID, CORPID, CUSTOMERNAME, GOODSNAME, DODATE AS ENTERDATE, ISNULL(GOODSPFSL, 0) AS SL,
        CASE WHEN ISNULL(GOODSPFSL, 0) = 0 THEN 0 ELSE ROUND(ISNULL(ARFEE, 0) / GOODSPFSL, 2) END AS ARRATE, ISNULL(ARFEE, 0) AS ARFEE,
        CASE WHEN ISNULL(GOODSPFSL, 0) = 0 THEN 0 ELSE ROUND(ISNULL(APFEE, 0) / GOODSPFSL, 2) END AS APRATE, ISNULL(APFEE, 0) AS APFEE
    FROM WMS_OUT_Detail
GO

-- VW_WMS_SUM_ZX_2: each client's income and cost by date (nid, the row it comes from): ccf the month's storage fee (wms_fee, on
-- the month's first day), zxf1 the handling fee charged and zxf2 the handling fee paid on the lots
-- taken in and the outbound lines.
CREATE VIEW [dbo].[VW_WMS_SUM_ZX_2] AS
    SELECT GID AS nid, CLIENTNAME AS CUSTOMERNAME, CONVERT(datetime, CONVERT(varchar(4), FEEYEAR) + '-' + RIGHT('0' + CONVERT(varchar(2), FEEMONTH), 2) + '-01') AS ENTERDATE,
        ISNULL(ARFEE, 0) AS ccf, CONVERT(decimal(18,4), 0) AS zxf1, CONVERT(decimal(18,4), 0) AS zxf2
    FROM wms_fee
    UNION ALL
    SELECT NID AS nid, CUSTOMERNAME, ENTERDATE, CONVERT(decimal(18,4), 0) AS ccf, ARFEE AS zxf1, APFEE AS zxf2
    FROM Vw_Pritevik_Settlement
GO

-- VW_WmsRateList: the warehouse rate contracts, one row a client's contract and goods with its
-- period, as the rate picker lists them.
CREATE VIEW [dbo].[VW_WmsRateList] AS
    SELECT CUSTOMERNAME, CONTRACTNO, MIN(STARTTIME) AS STARTTIME, MAX(ENDTIME) AS ENDTIME, GOODSNAME
    FROM WMS_RATE
    GROUP BY CUSTOMERNAME, CONTRACTNO, GOODSNAME
GO

-- container_business: the container business list filters on the day a business was entered
-- (inputdate), which the batch entry leaves to the default.
ALTER TABLE [dbo].[container_business] ADD [INPUTDATE] datetime NULL DEFAULT (getdate())
GO

-- The seeded user's authority over the outbound and warehouse lists, the LCL import bills and the
-- import fee report (visible and operate range 0 = all), which those lists and their grid sources read before
-- showing any bill.
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('F0000000-0000-0000-0250-000000000001', 'modWmsOutList', N'出库单', '~/ZenmerioFee/WmsOutList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('F0000000-0000-0000-0250-000000000101', 'U0000000-0000-0000-0000-000000000001', 'F0000000-0000-0000-0250-000000000001', 0, 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('F0000000-0000-0000-0250-000000000002', 'modWmsList', N'入库单', '~/ZenmerioInfo/WmsList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('F0000000-0000-0000-0250-000000000102', 'U0000000-0000-0000-0000-000000000001', 'F0000000-0000-0000-0250-000000000002', 0, 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('F0000000-0000-0000-0250-000000000003', 'modSeaImportLCLList', N'海运进口拼箱', '~/ZenmerioInfoLCL/SeaImportLCLList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('F0000000-0000-0000-0250-000000000103', 'U0000000-0000-0000-0000-000000000001', 'F0000000-0000-0000-0250-000000000003', 0, 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('F0000000-0000-0000-0250-000000000004', 'modImportReceiptRange', N'进口费用', '~/ZenmerioFee/FeeReportGridSource.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('F0000000-0000-0000-0250-000000000104', 'U0000000-0000-0000-0000-000000000001', 'F0000000-0000-0000-0250-000000000004', 0, 0)
-- The receivable and payable fee rights that the outbound form's fee grid (WmsOutEdit) and the sea
-- import fee service check (range 0 = all: the fee's bill need only be in VW_Settlement).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('F0000000-0000-0000-0250-000000000005', 'modZenmerioRecvFeeManagement', N'应收费用', '~/ZenmerioFee/ZenmerioFeeService.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('F0000000-0000-0000-0250-000000000105', 'U0000000-0000-0000-0000-000000000001', 'F0000000-0000-0000-0250-000000000005', 0, 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('F0000000-0000-0000-0250-000000000006', 'modZenmerioPayFeeManagement', N'应付费用', '~/ZenmerioFee/ZenmerioFeeService.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('F0000000-0000-0000-0250-000000000106', 'U0000000-0000-0000-0000-000000000001', 'F0000000-0000-0000-0250-000000000006', 0, 0)
GO

-- The warehouse numbering rules that CodeRuleSet offers (type 3, the warehouse): the outbound
-- bill's number and its lines' numbers, counted by calendar year (自然月份) after a prefix.
INSERT INTO code_rule_no (RULETYPE, RULENAME, RULEBLNO, RULEDATETYPE, RULECODE) VALUES (3, N'仓储', N'出库单号', N'自然月份', 'CK')
INSERT INTO code_rule_no (RULETYPE, RULENAME, RULEBLNO, RULEDATETYPE, RULECODE) VALUES (3, N'仓储', N'出库明细单号', N'自然月份', 'CKMX')
GO

-- The warehouse numbering rules in force (code_rule, type 3), as the in and out forms read them
-- by name (入库单号, 出库单号, 出库明细单号): prefix, year, a four-digit count. 入库明细单号 is not
-- in force: the lot form's line numbering looks for the last number in wms_in.WMSNO, which the
-- table has not.
INSERT INTO code_rule (GID, RULENAME, RULECONTENT, RULEDATE, RULEYEAR, RULENOLENGTH, ISSTARTUSING, ISALLOWEDITS, RULETYPE) VALUES ('F0000000-0000-0000-0250-000000000201', N'入库单号', 'RK', N'自然月份', '4', '4', 1, 1, 3)
INSERT INTO code_rule (GID, RULENAME, RULECONTENT, RULEDATE, RULEYEAR, RULENOLENGTH, ISSTARTUSING, ISALLOWEDITS, RULETYPE) VALUES ('F0000000-0000-0000-0250-000000000203', N'出库单号', 'CK', N'自然月份', '4', '4', 1, 1, 3)
INSERT INTO code_rule (GID, RULENAME, RULECONTENT, RULEDATE, RULEYEAR, RULENOLENGTH, ISSTARTUSING, ISALLOWEDITS, RULETYPE) VALUES ('F0000000-0000-0000-0250-000000000204', N'出库明细单号', 'CKMX', N'自然月份', '4', '4', 1, 1, 3)
GO

-- code_bsstatus: the colour of a bill's state by business, which the sea import forms look up by
-- the business's name (BSTYPE = N'海运进口') and the state's text.
ALTER TABLE [dbo].[code_bsstatus] ALTER COLUMN [BSTYPE] nvarchar(50) NULL
GO

-- op_brinolor: a bulk business as its form (BrinolorInfo/Opsean) enters and shows it: the way it came in,
-- shipper and consignee, arrival, goods, weight and measurement with their units, carrier, the
-- loading and delivery addresses, and who changed it last.
ALTER TABLE [dbo].[op_brinolor] ADD [ORDERTYPE] nvarchar(50) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [SHIPPER] nvarchar(500) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [CONSIGNEE] nvarchar(500) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [ETA] datetime NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [GOODSNAME] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [GROSSWEIGHT] decimal(18,4) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [MEASUREMENT] decimal(18,4) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [CARRIER] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [Updatepper] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [Updatetime] datetime NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [Grossweightunit] nvarchar(50) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [Measurementunit] nvarchar(50) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [LOADADDRESS] nvarchar(500) NULL
GO
ALTER TABLE [dbo].[op_brinolor] ADD [DELIVERADDRESS] nvarchar(500) NULL
GO

-- op_ctn_truck: a container's truck on a dispatch letter, with the truck's plate, driver, the
-- driver's identity card and mobile, which the bulk dispatch screen (BrinolorCtnList) enters.
ALTER TABLE [dbo].[op_ctn_truck] ADD [TRUCKNO] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_ctn_truck] ADD [DRIVER] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_ctn_truck] ADD [IDENTITYCARD] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_ctn_truck] ADD [MOBILE] nvarchar(200) NULL
GO

-- PrineTix.asmx's UpdateCustomMainfast stores the manifest's fields as the XML gives them (text):
-- its send time (bound from the function code), the port dates, the package kind code, the contact number
ALTER TABLE [dbo].[op_custom_manifest] ALTER COLUMN [XmlSendTime] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_custom_manifest] ALTER COLUMN [ETADATETIME] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_custom_manifest] ALTER COLUMN [ETDDATETIME] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_custom_manifest] ALTER COLUMN [LOADPORTDATE] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_custom_manifest] ALTER COLUMN [UNLOADPORTDATE] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_custom_manifest] ALTER COLUMN [KINDPKGS] nvarchar(200) NULL
GO
ALTER TABLE [dbo].[op_custom_manifest] ALTER COLUMN [UNDGContactNum] nvarchar(200) NULL
GO
-- LoadCustomMainfastStatus marks a status row sent by its number (CH_ID, bound as an int)
ALTER TABLE [dbo].[op_custom_status] ALTER COLUMN [CH_ID] int NULL
GO
