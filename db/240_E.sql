-- Group E (WebForms carrier rates, CRM and reports): the data its screens start from.

-- The seeded user sees every carrier sales rate (the sales lists read their range by this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000001', 'modCrmPriceCarrierSellList', N'销售运价', '~/PriceCarrier/CrmPriceCarrierSellList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000002', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000001', 0, 0)
GO

-- The seeded user sees and edits every client quotation (list, its grid source and the quotation form read this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000003', 'modCRMClientQuotationList', N'客户报价', '~/CRM/CRMClientQuotationList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000004', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000003', 0, 0)
GO

-- The seeded user sees every question of the client FAQ (its grid source and form read this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000005', 'modCRMInfoFaqList', N'询价报价', '~/CRM/CRMInfoFaqInfo.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000006', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000005', 0, 0)
GO

-- The FAQ form writes the shipment it asks about with the question (CRMInfoFAQEntity).
ALTER TABLE crm_info_faq ADD PORTLOAD nvarchar(200) NULL, PORTDISCHARGE nvarchar(200) NULL, ETD datetime NULL, CNTRTOTAL nvarchar(200) NULL, ISTHROUGH bit NULL DEFAULT (0), GOODSNAME nvarchar(200) NULL, KGS decimal(18,4) NULL, PRICE decimal(18,4) NULL, SHORTNAME nvarchar(200) NULL
GO

-- V_OP_BSCARD: one row a business bill with its fees summed (the sales profit report, CRM/SaleProfitReport,
-- reads it by these Chinese column names): the bill from V_OP_BILL, its operator's department, its
-- company (分部名称), and receivable (FeeType 1) and payable (2) in RMB, USD and in all (at each fee's rate)
-- summed from its fees in ch_fee (those not deleted);
-- the profit is what is receivable less what is payable, its rate the profit over all that is receivable.
CREATE VIEW [dbo].[v_op_bscard] AS
    SELECT B.BSNO AS 编号, B.OPLBNAME AS 业务类型, B.CUSTOMERNAME AS 委托单位, B.CUSTNO AS 业务编号, B.MBLNO AS 主提单号, B.HBLNO AS 分提单号
        , B.BSSOURCE AS 业务来源, B.GOODSNAME AS 商品名称, B.CARRIER AS 船公司, B.VESSEL AS 船名, B.VOYNO AS 航次, B.LANE AS 航线, B.ETD AS 开船日期
        , (SELECT TOP 1 UB.DEPTNAME FROM [user] U INNER JOIN user_baseinfo UB ON UB.USERID = U.GID WHERE U.SHOWNAME = B.OP) AS 操作部门, B.OP AS 操作员, B.SALE AS 揽货人
        , B.NETWEIGHT AS 净重, B.KGS AS 重量, B.TEU AS 箱TEU, B.CNTRTOTAL AS 集装箱
        , G.RMBDR AS 应收RMB, G.USDDR AS 应收USD, G.RMBCR AS 应付RMB, G.USDCR AS 应付USD, G.TTLDR AS 合计应收, G.TTLCR AS 合计应付
        , ISNULL(G.RMBDR, 0) - ISNULL(G.RMBCR, 0) AS 利润RMB, ISNULL(G.USDDR, 0) - ISNULL(G.USDCR, 0) AS 利润USD, ISNULL(G.TTLDR, 0) - ISNULL(G.TTLCR, 0) AS 毛利润
        , CONVERT(varchar(20), CONVERT(decimal(18,2), CASE WHEN ISNULL(G.TTLDR, 0) = 0 THEN 0 ELSE (ISNULL(G.TTLDR, 0) - ISNULL(G.TTLCR, 0)) / G.TTLDR * 100 END)) + '%' AS 利润率
        , C.NAME AS 分部名称
    FROM v_op_bill B
    LEFT JOIN (SELECT BsNo AS BSNO,
            SUM(CASE WHEN FeeType = 1 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBDR,
            SUM(CASE WHEN FeeType = 2 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBCR,
            SUM(CASE WHEN FeeType = 1 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDDR,
            SUM(CASE WHEN FeeType = 2 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDCR,
            SUM(CASE WHEN FeeType = 1 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS TTLDR,
            SUM(CASE WHEN FeeType = 2 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END) AS TTLCR
        FROM ch_fee WHERE ISNULL(ISDELETE, 0) = 0 GROUP BY BsNo) G ON G.BSNO = B.BSNO
    LEFT JOIN company C ON C.GID = B.CORPID
GO

-- The seeded user sees every salesman's profit (the report reads this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000007', 'modSaleProfitReport', N'销售利润报表', '~/CRM/SaleProfitReport.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000008', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000007', 0, 0)
GO

-- The seeded user sees every customer's price query (the three query logs read this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000009', 'modEBPricequeryLogList', N'运价查询记录', '~/PriceCarrier/EBPricequeryLogList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000010', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000009', 0, 0)
GO

-- VW_MULTIPLEBUSINESSREPORT: the sea export bills with their fee totals (fee_gain, as the bills' fee
-- screens keep them through p_op_gain), one row a bill, which the multiple business report
-- (Reports/ReportGridSource.aspx) lists and searches by number, customer, operator, vessel, voyage and ETD;
-- its totals (ReportDA) sum the same two tables.
CREATE VIEW [dbo].[VW_MultipleBusinessReport] AS
    SELECT A.BSNO, A.CUSTNO, A.CUSTOMERNAME, A.MBLNO, A.HBLNO, A.ORDERNO, A.VESSEL, A.VOYNO, A.ETD, A.PORTLOAD, A.PORTDISCHARGE
        , A.OP, A.SALE, A.CORPID, A.BSSTATUS, A.FEESTATUS
        , ISNULL(B.RMBDR, 0) AS RMBDR, ISNULL(B.USDDR, 0) AS USDDR, ISNULL(B.DRTTL, 0) AS DRTTL
        , ISNULL(B.RMBCR, 0) AS RMBCR, ISNULL(B.USDCR, 0) AS USDCR, ISNULL(B.CRTTL, 0) AS CRTTL
        , ISNULL(B.DRTTL, 0) - ISNULL(B.CRTTL, 0) AS TTLPROFIT
    FROM op_seae AS A LEFT JOIN fee_gain AS B ON A.BSNO = B.BSNO
GO

-- VW_OP_ZENMERIO: the sea import bills with their lock states in words (as MsOpBillDAL words them) and
-- their latest operation status (op_status), which the sea import export (Reports/RptExport.aspx,
-- MsOpZenmerioIndex) reads.
CREATE VIEW [dbo].[VW_OP_ZENMERIO] AS
    SELECT Z.*
        , (CASE Z.BSSTATUS WHEN 1 THEN N'锁定' ELSE N'未锁定' END) AS BSSTATUSREF
        , (CASE Z.FEESTATUS WHEN 1 THEN N'锁定' ELSE N'未锁定' END) AS FEESTATUSREF
        , (SELECT TOP 1 S.STATUS FROM op_status S WHERE S.BSNO = Z.BSNO ORDER BY S.COMPTIME DESC, S.INPUTTIME DESC) AS OPSTATUS
    FROM op_zenmerio Z
GO

-- VW_WMS_IN: the lines of a warehouse-in bill (WMS_IN, whose ASSOCIATEDNO is the bill's GID in WMS),
-- one row a line with its bill's number, date, client and staff, which the warehouse-in prints
-- (Reports/ReportService.aspx printwmsin, printwmszxininfo, printwmsinfo) read by the bill's GID;
-- a line's own customer, B/L, storage and date stand before its bill's.
CREATE VIEW [dbo].[VW_WMS_IN] AS
    SELECT I.GID, I.ASSOCIATEDNO, W.WMSNO, W.WMSDATE, W.CLIENTBSNO, W.CUSTOMNO, W.ASSOCIATEDNO AS BSNO_BILL
        , ISNULL(I.CUSTOMERNAME, W.CUSTOMERNAME) AS CUSTOMERNAME, I.CLIENTCODE, I.CLIENTNAME, I.CLIENTCODEOLD, I.CLIENTNAMEOLD
        , ISNULL(I.BLNO, W.BLNO) AS BLNO, ISNULL(I.CONTRACTNO, W.CONTRACTNO) AS CONTRACTNO, I.CNTRNO, I.SEALNO, I.CTNALL, I.BSNO
        , ISNULL(I.DODATE, W.WMSDATE) AS DODATE, I.STORAGECODE, ISNULL(I.STORAGENAME, W.STORAGENAME) AS STORAGENAME, I.AREACODE, I.AREANAME, I.STACKLOCATION
        , I.GOODSCODE, I.GOODSNAME, I.GOODSTYPE, I.GOODSMODEL, I.GOODSSTANDARD, I.GOODSGRADE, I.GOODSTHICKNESS, I.GOODSWIDTH, I.GOODSLENGTH, I.GOODSSLICE
        , I.KINDPKGS, I.GOODSPACK, I.GOODSPACKACTUAL, I.GOODSPACKSTOCK, I.CHARGEUNIT, I.GOODSRKSL, I.GOODSRKSLACTUAL, I.GOODSSTOCK, I.GOODSKGS
        , I.FREESTORAGEPERIOD, I.ARFEE, I.APFEE, I.MARKETVALUE, I.BANKVALUE, I.LINENUM, I.REMARK, I.ISCHANGE
        , I.ISLOCK, I.LOCKTIME, I.LOCKUSER, I.CREATEUSER, I.CREATETIME, I.MODIFIEDUSER, I.MODIFIEDTIME
        , W.TRUCKNAME, W.WMSOP, W.STOREMAN, W.ARCLIENT, ISNULL(I.CORPID, W.CORPID) AS CORPID
    FROM WMS_IN I
    INNER JOIN WMS W ON W.GID = I.ASSOCIATEDNO
    WHERE ISNULL(I.ISDELETE, 0) = 0 AND ISNULL(W.ISDELETE, 0) = 0
GO

-- VW_WMS_OUT_DETAIL: the lines of a warehouse-out bill, one row a line (WMS_OUT_Detail, whose OUTBSNO
-- is the bill's number) with its bill (WMS_OUT: gid, the bill's GID that the out print,
-- printwmszxoutinfo, reads it by) and the lot it takes from (WMS): the line's own columns end in _OUT,
-- the lot's keep their names.
CREATE VIEW [dbo].[VW_WMS_OUT_DETAIL] AS
    SELECT O.GID AS gid, O.BSNO, O.CUSTOMERNAME, O.CLIENTBSNO, O.DODATE, O.TRUCKNAME, O.WMSOP, O.STOREMAN, O.ARCLIENT, O.REMARK, O.REMARK2, O.TOTALNO, O.VALIDDATE
        , O.CUSTOMNO, O.INSPECTIONNO, O.ISLOCK, O.CORPID
        , D.GID AS GID_OUT, D.BSNO AS BSNO_OUT, D.INBSNO AS INBSNO_OUT, D.OUTBSNO AS OUTBSNO_OUT, D.CUSTOMERNAME AS CUSTOMERNAME_OUT, D.DODATE AS DODATE_OUT
        , D.STORAGENAME AS STORAGENAME_OUT, D.AREANAME AS AREANAME_OUT, D.GOODSNAME AS GOODSNAME_OUT, D.GOODSMODEL AS GOODSMODEL_OUT, D.GOODSSTANDARD AS GOODSSTANDARD_OUT
        , D.GOODSGRADE AS GOODSGRADE_OUT, D.GOODSSLICE AS GOODSSLICE_OUT, D.CHARGEUNIT AS CHARGEUNIT_OUT, D.GOODSPFSL AS GOODSPFSL_OUT, D.GOODSPACKPFSL AS GOODSPACKPFSL_OUT
        , D.GOODSOUTFEE AS GOODSOUTFEE_OUT, D.GOODSOUTFEEAP AS GOODSOUTFEEAP_OUT, D.ARFEE AS ARFEE_OUT, D.APFEE AS APFEE_OUT, D.TRUCKNO AS TRUCKNO_OUT
        , D.REMARK AS REMARK_OUT, D.CREATEUSER AS CREATEUSER_OUT, D.CREATETIME AS CREATETIME_OUT
        , W.GID AS WMSGID, W.WMSNO, W.WMSDATE, W.BLNO, W.CONTRACTNO, W.STORAGENAME, W.AREANAME, W.GOODSNAME, W.GOODSMODEL, W.GOODSSTANDARD, W.GOODSGRADE
        , W.CHARGEUNIT, W.GOODSRKSL, W.GOODSSTOCK, W.GOODSPACK, W.GOODSPACKSTOCK
    FROM WMS_OUT O
    INNER JOIN WMS_OUT_Detail D ON D.OUTBSNO = O.BSNO
    LEFT JOIN WMS W ON W.GID = D.INBSNO
    WHERE ISNULL(O.ISDELETE, 0) = 0
GO

-- VW_WmsOutList_Print: the outbound list's print and export (printwmsoutlist), one row a line of an
-- outbound bill (GID, the line's; OUTGID and OUTBSNO its bill's; WMS_OUT_Detail.OUTBSNO is the bill's
-- number) with the lot it takes from (WMS: WMSNO, WMSDATE, blno, contract), the bill's remarks,
-- validity and change of ownership, the storage days (from the lot's date to the line's, both
-- counted) and billing period, and the client's particulars from info_client (by its short name; the
-- warehouse's full name likewise). GID is the line's, as the print's columns (出库明细GID) and its rate
-- query (wms_out_detail GID in ...) read it; the print's range filter for a user who sees only their
-- company's, department's or own bills (RangeDA) gives bills' GIDs, which match no line.
CREATE VIEW [dbo].[VW_WmsOutList_Print] AS
    SELECT D.GID, O.GID AS OUTGID, D.OUTBSNO, D.BSNO, ISNULL(D.ASSOCIATEDNO, W.ASSOCIATEDNO) AS ASSOCIATEDNO
        , ISNULL(D.BLNO, W.BLNO) AS blno, W.WMSNO, W.WMSDATE, W.CONTRACTNO, D.CUSTOMERNAME, D.DODATE, D.STORAGENAME
        , (SELECT TOP 1 S.DESCRIPTION FROM info_client S WHERE S.SHORTNAME = D.STORAGENAME) AS STORAGENAME_FULL
        , ISNULL(D.AREANAME, W.AREANAME) AS AREANAME, D.GOODSNAME, ISNULL(D.GOODSTYPE, W.GOODSTYPE) AS GOODSTYPE, D.GOODSMODEL, ISNULL(D.GOODSSTANDARD, W.GOODSSTANDARD) AS GOODSSTANDARD
        , D.GOODSTHICKNESS, D.GOODSWIDTH, D.GOODSLENGTH, ISNULL(D.GOODSGRADE, W.GOODSGRADE) AS GOODSGRADE, ISNULL(D.GOODSSLICE, W.GOODSSLICE) AS GOODSSLICE
        , W.GOODSPACK, D.GOODSPFSL, D.GOODSPACKPFSL, D.GOODSOUTFEE, D.GOODSOUTFEEAP, D.ARFEE, D.APFEE, D.TRUCKNO, D.REMARK
        , (SELECT TOP 1 U.SHOWNAME FROM [user] U WHERE U.GID = D.CREATEUSER) AS CREATEUSER, D.CREATETIME, D.ISLOCK, D.LOCKUSER, D.LOCKTIME
        , O.INSPECTIONNO, O.CUSTOMNO, ISNULL(D.CORPID, O.CORPID) AS CORPID, ISNULL(D.CLIENTNAMEOLD, O.CLIENTNAMEOLD) AS CLIENTNAMEOLD
        , ISNULL(D.OLDCUSTFEEDATE, O.OLDCUSTFEEDATE) AS OLDCUSTFEEDATE, ISNULL(D.STARTBILLINGDATE, W.STARTBILLINGDATE) AS STARTBILLINGDATE
        , ISNULL(D.ENDBILLINGDATE, D.DODATE) AS ENDBILLINGDATE, DATEDIFF(DAY, W.WMSDATE, D.DODATE) + 1 AS wmsdays, D.FEEDAYS, W.FREESTORAGEPERIOD
        , C.DESCRIPTION, C.EnFullName, C.NAME, C.ADDR, C.EMAIL, C.WEB, C.TEL, C.FAX, C.CHIEF
        , O.TOTALNO, O.REMARK2 AS REMARK2_OUT, O.VALIDDATE, O.REMARK AS REMARK_OUT, ISNULL(D.MBLNONEW, O.MBLNONEW) AS MBLNONEW
        , ISNULL(D.BZTCHNO, O.BZTCHNO) AS BZTCHNO, ISNULL(O.ISCHANGE, 0) AS ISCHANGE
    FROM WMS_OUT_Detail D
    INNER JOIN WMS_OUT O ON O.BSNO = D.OUTBSNO
    LEFT JOIN WMS W ON W.GID = D.INBSNO
    LEFT JOIN info_client C ON C.GId = (SELECT TOP 1 X.GId FROM info_client X WHERE X.SHORTNAME = D.CUSTOMERNAME)
    WHERE ISNULL(O.ISDELETE, 0) = 0
GO

-- VW_WmsOutList_Rate_Print: the same lines, one row for each step of the storage rate charged on a line
-- (wms_rate_detail, whose ASSOCIATEDNO is the line's GID, as the out bill writes it): the step's kind
-- (1 receivable, 2 payable), grade, period, scale, unit, price, quantity and fee; GID stays the line's
-- (the list's filters match it), RATEGID is the step's.
CREATE VIEW [dbo].[VW_WmsOutList_Rate_Print] AS
    SELECT P.GID, R.GID AS RATEGID, R.FEETYPE, R.FEEGRADE, R.STARTBILLINGDATE, R.ENDBILLINGDATE, R.FEESCALE, R.FEEUNIT, R.FEEPRICE
        , ISNULL(R.GOODSPFSL, P.GOODSPFSL) AS GOODSPFSL, R.OUTFEE
        , P.OUTGID, P.OUTBSNO, P.BSNO, P.ASSOCIATEDNO, P.blno, P.WMSNO, P.WMSDATE, P.CONTRACTNO, P.CUSTOMERNAME, P.DODATE, P.STORAGENAME, P.STORAGENAME_FULL
        , P.AREANAME, P.GOODSNAME, P.GOODSTYPE, P.GOODSMODEL, P.GOODSSTANDARD, P.GOODSGRADE, P.GOODSSLICE, P.GOODSPACK, P.GOODSPACKPFSL, P.GOODSOUTFEE, P.GOODSOUTFEEAP
        , P.ARFEE, P.APFEE, P.TRUCKNO, P.REMARK, P.CREATEUSER, P.CREATETIME, P.ISLOCK, P.LOCKUSER, P.LOCKTIME, P.INSPECTIONNO, P.CUSTOMNO, P.CORPID
        , P.CLIENTNAMEOLD, P.OLDCUSTFEEDATE, P.wmsdays, P.FEEDAYS, P.FREESTORAGEPERIOD, P.DESCRIPTION, P.EnFullName, P.NAME, P.ADDR, P.EMAIL, P.WEB, P.TEL, P.FAX, P.CHIEF
        , P.TOTALNO, P.REMARK2_OUT, P.VALIDDATE, P.REMARK_OUT, P.MBLNONEW, P.BZTCHNO, P.ISCHANGE
    FROM VW_WmsOutList_Print P
    INNER JOIN WMS_RATE_Detail R ON R.ASSOCIATEDNO = P.GID
GO

-- VW_WmsFeeQuery_Print: the storage fee query's print (printwmsfeequery): the rows that the user's
-- last query (ZenmerioFee/WmsFeeQuery, WmsRateGridSource WmsFeeQuery) left in wms_wmsrate_test for
-- them (CREATEUSER, CORPID2), each lot in stock on the day asked with its days and fee, and the lot's
-- grade, standard and slice (the lot found by its number and client).
CREATE VIEW [dbo].[VW_WmsFeeQuery_Print] AS
    SELECT T.GID, T.CUSTOMERNAME, T.BLNO, T.CUSTOMNO, T.WMSNO, T.ASSOCIATEDNO, T.INDATE, T.OUTDATE, T.STORAGENAME, T.GOODSNAME, T.GOODSMODEL
        , ISNULL(T.GOODSGRADE, (SELECT TOP 1 W.GOODSGRADE FROM WMS W WHERE W.WMSNO = T.WMSNO AND W.CUSTOMERNAME = T.CUSTOMERNAME)) AS GOODSGRADE
        , ISNULL(T.GOODSSTANDARD, (SELECT TOP 1 W.GOODSSTANDARD FROM WMS W WHERE W.WMSNO = T.WMSNO AND W.CUSTOMERNAME = T.CUSTOMERNAME)) AS GOODSSTANDARD
        , ISNULL(T.GOODSSLICE, (SELECT TOP 1 W.GOODSSLICE FROM WMS W WHERE W.WMSNO = T.WMSNO AND W.CUSTOMERNAME = T.CUSTOMERNAME)) AS GOODSSLICE
        , T.CHARGEUNIT, T.GOODSPACK, T.GOODSPACKSTOCK, T.GOODSRKSL, T.GOODSSTOCK, T.WMSDAYS, T.FEEDAYS, T.GOODSOUTFEE, T.ARFEE, T.APFEE
        , T.ISLOCK, T.ISWMSOUT, T.MODIFIEDUSER, T.MODIFIEDTIME, T.CORPID, T.CORPID2, T.CREATEUSER, T.CREATETIME
    FROM wms_wmsrate_test T
GO

-- VW_PrintPayFeeAuditReport2: the supplier statement (printpayfeeauditreport2, printpayfeeauditreport),
-- one row a fee of a payment application (ch_fee_payapplication, GID_A; its fees are the ch_fee_do
-- lines of its BILLNO) with the bill it was charged on (VW_Settlement) and the fee itself (ch_fee).
CREATE VIEW [dbo].[VW_PrintPayFeeAuditReport2] AS
    SELECT A.GID AS GID_A, A.BILLNO, A.BILLSTATUS, A.CUSTOMERNAME, A.CURR, A.AMOUNTRMB AS APPAMOUNTRMB, A.AMOUNTUSD AS APPAMOUNTUSD, A.APPLYTIME, A.PAYABLETIME
        , (SELECT TOP 1 U.SHOWNAME FROM [user] U WHERE U.GID = A.APPLICANT) AS APPLICANT, A.REMARK, A.COMPANYID
        , D.Gid AS GID_DO, D.bsno AS BSNO, D.feeid AS FEEID, ISNULL(D.feename, F.FeeName) AS FEENAME, D.feetype AS FEETYPE, ISNULL(D.CURRENCY, F.Currency) AS CURRENCY
        , D.AMOUNT, D.Doamount AS DOAMOUNT, ISNULL(D.EXCHANGERATE, F.ExChangerate) AS EXCHANGERATE, F.UnitPrice AS UNITPRICE, F.Quantity AS QUANTITY, F.Unit AS UNIT
        , S.OPLBNAME, S.CUSTNO, ISNULL(S.MBLNO, D.MBLNO) AS MBLNO, ISNULL(S.HBLNO, D.HBLNO) AS HBLNO, S.VESSEL, S.VOYNO, S.ETD, S.PORTLOAD, S.PORTDISCHARGE
        , S.CUSTOMERNAME AS BS_CUSTOMERNAME, S.CUSTOMNO
    FROM ch_fee_payapplication A
    INNER JOIN ch_fee_do D ON D.BILLNO = A.BILLNO
    LEFT JOIN ch_fee F ON F.GId = D.feeid
    LEFT JOIN VW_Settlement S ON S.BSNO = D.bsno
GO
