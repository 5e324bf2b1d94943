-- MVC Account, OA, RptMng: the data ranges, views, functions and procedures that their
-- screens read and that db/ does not make otherwise.

-- The seeded user's data range (0: all) over the fuel and repair reports (modTruckYl), the
-- tyre report (modTruckPj) and the business and fee locks (modBlockBSSTATUS, modBlockFEESTATUS),
-- which show nothing (1=2) to a user without a range.
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('L0000000-0000-0000-0298-000000000003', 'modBlockBSSTATUS', N'业务锁定', '~/Account/Chfee_lock/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('L0000000-0000-0000-0298-000000000004', 'modBlockFEESTATUS', N'费用锁定', '~/Account/Chfee_lock/FeeLockIndex', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  SELECT NEWID(), 'U0000000-0000-0000-0000-000000000001', GID, 0, 0 FROM user_authority_info WHERE GID LIKE 'L0000000-0000-0000-0298-%'
GO

-- dbo.F_GetFeeGroup: the total of a dispatch's fees (ch_fee by its GId as BsNo) of one kind
-- (1 receivable, 2 payable) whose fee name belongs to the fee group given (code_fee.FEEGROUP).
CREATE FUNCTION [dbo].[F_GetFeeGroup] (@BsNo varchar(100), @FeeType int, @FeeGroup nvarchar(200))
RETURNS decimal(18,2)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM(f.Amount), 0) FROM ch_fee f
             WHERE f.BsNo = @BsNo AND f.FeeType = @FeeType
               AND f.FeeName IN (SELECT c.[NAME] FROM code_fee c WHERE c.FEEGROUP = @FeeGroup))
END
GO

-- vPcFeeSum: each dispatch's (BillNo: its GId) receivable fees, the transport income of the
-- pound-bill report (MsRptDjTrans).
CREATE VIEW [dbo].[vPcFeeSum] AS
SELECT BsNo AS BillNo, SUM(ISNULL(Amount, 0)) AS Amount
  FROM ch_fee WHERE FeeType = 1
 GROUP BY BsNo
GO

-- vValreRelTrans: the dispatches (tValreRelPcHead) with their mileage and fuel, their fixed
-- receivable costs (tValreRelPcFixed, CreditDebit 1), the freight (fee group 运费), the other
-- receivable fees (ExtrasFee) and the payable fees (Charge), for the transport report.
CREATE VIEW [dbo].[vValreRelTrans] AS
SELECT p.BillNo, p.RefBillNo, p.GId, p.TruckNo, p.DrvName, p.CustomerName, p.ExpDate, p.YardName, p.RtnYardName, p.DstArea,
       ISNULL(p.OverLoadMil, 0) AS OverLoadMil, ISNULL(p.NoLoadMil, 0) AS NoLoadMil, ISNULL(p.RatedFuel, 0) AS RatedFuel,
       ISNULL(p.FuelQty, 0) AS FuelQty, p.ContainerType, p.OrgCode, p.BsType,
       ISNULL((SELECT SUM(x.FsTotal) FROM tValreRelPcFixed x WHERE x.BillNo = p.GId AND x.CreditDebit = '1'), 0) AS FixFsTotal,
       ISNULL(fr.Freight, 0) AS Freight,
       ISNULL(fs.Recv, 0) - ISNULL(fr.Freight, 0) AS ExtrasFee,
       ISNULL(fs.Pay, 0) AS Charge
  FROM tValreRelPcHead p
  LEFT JOIN (SELECT BsNo, SUM(CASE WHEN FeeType = 1 THEN ISNULL(Amount, 0) ELSE 0 END) AS Recv,
                    SUM(CASE WHEN FeeType = 2 THEN ISNULL(Amount, 0) ELSE 0 END) AS Pay
               FROM ch_fee GROUP BY BsNo) fs ON fs.BsNo = p.GId
  LEFT JOIN (SELECT f.BsNo, SUM(ISNULL(f.Amount, 0)) AS Freight FROM ch_fee f
              WHERE f.FeeType = 1 AND f.FeeName IN (SELECT c.[NAME] FROM code_fee c WHERE c.FEEGROUP = N'运费')
              GROUP BY f.BsNo) fr ON fr.BsNo = p.GId
GO

-- sp_Test: the report demo (RptMng/Demo): the trucks of the company code given (all when empty).
CREATE PROCEDURE [dbo].[sp_Test]
    @PS_ORGCODE nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON
    SELECT ORGCODE, TRUCKNO, TRUNCCLASS, NATIVEADDR, NSDQDATE FROM TMSWLTRUCK
     WHERE (@PS_ORGCODE = '' OR ORGCODE = @PS_ORGCODE)
     ORDER BY TRUCKNO
END
GO

-- sMsRptKfWxQry: the repair items (tMsKfWxBody) of the repair bills (tMsKfWxHead), by company,
-- truck, repair kind, item and repair date (yyyy-MM-dd; each filter left out when empty).
CREATE PROCEDURE [dbo].[sMsRptKfWxQry]
    @PS_ORGCODE nvarchar(100),
    @PS_TRUCKNO nvarchar(100),
    @PS_WXLXCODE nvarchar(100),
    @PS_PGDATEBGN nvarchar(20),
    @PS_PGDATEEND nvarchar(20),
    @PS_WXITEM nvarchar(200)
AS
BEGIN
    SET NOCOUNT ON
    SELECT h.ORGCODE, h.ORGNAME, h.TRUCKNO, h.BILLNO, CONVERT(varchar(10), h.PGDATE, 120) AS PGDATE,
           b.WXLXCODE, z.WxLxName AS WXLXNAME,
           b.WXITEM, b.QUOTAHOURS, b.REALHOURS, b.KFWXUSER, b.WORKAMOUNT, b.MATERIALAMOUNT, b.TYREAMOUNT, b.REMARK
      FROM tMsKfWxHead h INNER JOIN tMsKfWxBody b ON b.BillNo = h.BillNo
      LEFT JOIN tMsKfBzWx z ON z.WxLxCode = b.WxLxCode
     WHERE (@PS_ORGCODE = '' OR h.OrgCode = @PS_ORGCODE)
       AND (@PS_TRUCKNO = '' OR h.TruckNo = @PS_TRUCKNO)
       AND (@PS_WXLXCODE = '' OR b.WxLxCode = @PS_WXLXCODE)
       AND (@PS_WXITEM = '' OR b.WxItem LIKE '%' + @PS_WXITEM + '%')
       AND (@PS_PGDATEBGN = '' OR CONVERT(varchar(10), h.PgDate, 120) >= @PS_PGDATEBGN)
       AND (@PS_PGDATEEND = '' OR CONVERT(varchar(10), h.PgDate, 120) <= @PS_PGDATEEND)
     ORDER BY h.TruckNo, h.BillNo, b.SerialNo
END
GO

-- sMsRptPcStatQry: the dispatches (tValreRelPcHead) counted and summed a truck, by company,
-- dispatch date, return date and truck (yyyy-MM-dd; each filter left out when empty).
CREATE PROCEDURE [dbo].[sMsRptPcStatQry]
    @PS_ORGCODE nvarchar(100),
    @PS_EXPDATEBGN nvarchar(20),
    @PS_EXPDATEEND nvarchar(20),
    @PS_RETURNDATEBGN nvarchar(20),
    @PS_RETURNDATEEND nvarchar(20),
    @PS_TRUCKNO nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON
    SELECT OrgCode AS ORGCODE, TruckNo AS TRUCKNO, COUNT(*) AS PCCOUNT, SUM(ISNULL(ContainerQty, 0)) AS CONTAINERQTY,
           SUM(ISNULL(OverLoadMil, 0) + ISNULL(NoLoadMil, 0)) AS REALMIL, SUM(ISNULL(RatedFuel, 0)) AS RATEDFUEL, SUM(ISNULL(FuelQty, 0)) AS FUELQTY
      FROM tValreRelPcHead
     WHERE (@PS_ORGCODE = '' OR OrgCode = @PS_ORGCODE)
       AND (@PS_TRUCKNO = '' OR TruckNo = @PS_TRUCKNO)
       AND (@PS_EXPDATEBGN = '' OR CONVERT(varchar(10), ExpDate, 120) >= @PS_EXPDATEBGN)
       AND (@PS_EXPDATEEND = '' OR CONVERT(varchar(10), ExpDate, 120) <= @PS_EXPDATEEND)
       AND (@PS_RETURNDATEBGN = '' OR CONVERT(varchar(10), ReturnDate, 120) >= @PS_RETURNDATEBGN)
       AND (@PS_RETURNDATEEND = '' OR CONVERT(varchar(10), ReturnDate, 120) <= @PS_RETURNDATEEND)
     GROUP BY OrgCode, TruckNo
     ORDER BY OrgCode, TruckNo
END
GO

-- sMsRptPcStatQry_Day: the same, a truck and dispatch day.
CREATE PROCEDURE [dbo].[sMsRptPcStatQry_Day]
    @PS_ORGCODE nvarchar(100),
    @PS_EXPDATEBGN nvarchar(20),
    @PS_EXPDATEEND nvarchar(20),
    @PS_RETURNDATEBGN nvarchar(20),
    @PS_RETURNDATEEND nvarchar(20),
    @PS_TRUCKNO nvarchar(100)
AS
BEGIN
    SET NOCOUNT ON
    SELECT OrgCode AS ORGCODE, CONVERT(varchar(10), ExpDate, 120) AS EXPDATE, TruckNo AS TRUCKNO, COUNT(*) AS PCCOUNT,
           SUM(ISNULL(ContainerQty, 0)) AS CONTAINERQTY, SUM(ISNULL(OverLoadMil, 0) + ISNULL(NoLoadMil, 0)) AS REALMIL,
           SUM(ISNULL(RatedFuel, 0)) AS RATEDFUEL, SUM(ISNULL(FuelQty, 0)) AS FUELQTY
      FROM tValreRelPcHead
     WHERE (@PS_ORGCODE = '' OR OrgCode = @PS_ORGCODE)
       AND (@PS_TRUCKNO = '' OR TruckNo = @PS_TRUCKNO)
       AND (@PS_EXPDATEBGN = '' OR CONVERT(varchar(10), ExpDate, 120) >= @PS_EXPDATEBGN)
       AND (@PS_EXPDATEEND = '' OR CONVERT(varchar(10), ExpDate, 120) <= @PS_EXPDATEEND)
       AND (@PS_RETURNDATEBGN = '' OR CONVERT(varchar(10), ReturnDate, 120) >= @PS_RETURNDATEBGN)
       AND (@PS_RETURNDATEEND = '' OR CONVERT(varchar(10), ReturnDate, 120) <= @PS_RETURNDATEEND)
     GROUP BY OrgCode, CONVERT(varchar(10), ExpDate, 120), TruckNo
     ORDER BY OrgCode, CONVERT(varchar(10), ExpDate, 120), TruckNo
END
GO

-- sMsRptTruckMaterial: the materials drawn for each truck (tMsKfLyHead/tMsKfLyBody) in a month
-- (yyyy-MM), by company and truck (each filter left out when empty).
CREATE PROCEDURE [dbo].[sMsRptTruckMaterial]
    @PS_ORGCODE nvarchar(100),
    @PS_TRUCKNO nvarchar(100),
    @PS_MONTH nvarchar(10)
AS
BEGIN
    SET NOCOUNT ON
    SELECT h.OrgCode AS ORGCODE, h.TruckNo AS TRUCKNO, b.PluCode AS PLUCODE, MIN(b.PluName) AS PLUNAME,
           SUM(ISNULL(b.LyCount, 0)) AS LYCOUNT, SUM(ISNULL(b.LyTotal, 0)) AS LYTOTAL
      FROM tMsKfLyHead h INNER JOIN tMsKfLyBody b ON b.BillNo = h.BillNo
     WHERE (@PS_ORGCODE = '' OR h.OrgCode = @PS_ORGCODE)
       AND (@PS_TRUCKNO = '' OR h.TruckNo = @PS_TRUCKNO)
       AND (@PS_MONTH = '' OR CONVERT(varchar(7), h.LyDate, 120) = @PS_MONTH)
     GROUP BY h.OrgCode, h.TruckNo, b.PluCode
     ORDER BY h.OrgCode, h.TruckNo, b.PluCode
END
GO

-- VW_DeptFundsLimit: every department (sys_dept) with its funds limits (OA_DeptFundsLimit) where
-- it has them (INSERTED not empty: the screen saves the row as a change, else as a new row),
-- keyed by the limits' row, else by the department.
CREATE VIEW [dbo].[VW_DeptFundsLimit] AS
SELECT ISNULL(l.GID, d.GID) AS GID, d.GID AS DEPTID, d.DEPTNAME, d.LINKID AS COMPANYID,
       l.Limit_1, l.Limit_2, l.Limit_3, CASE WHEN l.GID IS NULL THEN '' ELSE '1' END AS INSERTED
  FROM sys_dept d LEFT JOIN OA_DeptFundsLimit l ON l.DEPTID = d.GID
GO

-- VW_CustomerBalance: the customers' opening balances (OA_CustomerBalance, INSERTED not empty),
-- with the customer's fees (ch_fee by its short name) entered since the opening date: payable not
-- yet invoiced (wkp), receivable not yet invoiced (wkys), receivable invoiced and not received
-- (ykws), payable invoiced and not paid (ykwf) and their count. The list adds each customer with no
-- balance after it (a union of 19 columns in this order, the first a NEWID()).
CREATE VIEW [dbo].[VW_CustomerBalance] AS
SELECT b.GID, b.CustomerGID,
       CAST(ISNULL(NULLIF(b.Balance_1, ''), '0') AS decimal(18,2)) AS Balance_1,
       CAST(ISNULL(NULLIF(b.Balance_2, ''), '0') AS decimal(18,2)) AS Balance_2,
       CAST(ISNULL(NULLIF(b.Balance_3, ''), '0') AS decimal(18,2)) AS Balance_3,
       CAST(ISNULL(NULLIF(b.Balance_4, ''), '0') AS decimal(18,2)) AS Balance_4,
       CAST(ISNULL(NULLIF(b.Balance_5, ''), '0') AS decimal(18,2)) AS Balance_5,
       c.SHORTNAME AS CustomerName, CONVERT(varchar(10), b.StartTime, 120) AS StartTime, b.DeptGID, d.DEPTNAME AS DeptName, d.DEPTNO AS DeptNo,
       c.CODENAME AS CodeName,
       ISNULL(f.wkp, 0) AS wkp, ISNULL(f.wkys, 0) AS wkys, ISNULL(f.ykws, 0) AS ykws, ISNULL(f.ykwf, 0) AS ykwf, ISNULL(f.FeeCount, 0) AS FeeCount,
       '1' AS INSERTED
  FROM OA_CustomerBalance b
  LEFT JOIN info_client c ON c.GID = b.CustomerGID
  LEFT JOIN sys_dept d ON d.GID = b.DeptGID
  OUTER APPLY (SELECT SUM(CASE WHEN x.FeeType = 2 THEN ISNULL(x.Amount, 0) - ISNULL(x.Invoice, 0) ELSE 0 END) AS wkp,
                      SUM(CASE WHEN x.FeeType = 1 THEN ISNULL(x.Amount, 0) - ISNULL(x.Invoice, 0) ELSE 0 END) AS wkys,
                      SUM(CASE WHEN x.FeeType = 1 THEN ISNULL(x.Invoice, 0) - ISNULL(x.Settlement, 0) ELSE 0 END) AS ykws,
                      SUM(CASE WHEN x.FeeType = 2 THEN ISNULL(x.Invoice, 0) - ISNULL(x.Settlement, 0) ELSE 0 END) AS ykwf,
                      COUNT(*) AS FeeCount
                 FROM ch_fee x
                WHERE x.CustomerName = c.SHORTNAME AND (b.StartTime IS NULL OR x.EnterDate >= b.StartTime)) f
GO

-- The project list (OA/Project) reads each project's INSERTED, which tells its screen to save the
-- row as a change: a row that the screen saved has it.
ALTER TABLE [dbo].[OA_ProjectInfo] ADD [INSERTED] nvarchar(10) NULL DEFAULT ('1')
GO

-- dbo.f_VOUNO: the voucher a fee was booked in (ch_fee: its full voucher number, else its
-- voucher number), as the fee report lists it.
CREATE FUNCTION [dbo].[f_VOUNO] (@FeeId varchar(36))
RETURNS nvarchar(200)
AS
BEGIN
    RETURN ISNULL((SELECT TOP 1 ISNULL(NULLIF(VOUALLNO, ''), ISNULL(VOUCHERNO, '')) FROM ch_fee WHERE GId = @FeeId), '')
END
GO

-- v_oa_chequecheck: the cheques (ch_fee_cheque) with what each paid: the expense claim
-- (OA_Baoxiao) or loan (OA_Jiekuan) that names its number, whose maker is the cheque's user, and
-- what of the loan the claim leaves unrepaid (JKREMAIN).
CREATE VIEW [dbo].[v_oa_chequecheck] AS
SELECT c.GID, c.CHEQUENO, c.BILLNO, c.CHEQUEMAKETIME, c.PRINTTIME, c.CREATETIME AS ENTERDATE, c.PASSWORD, c.CHEQUECUSTNAME,
       c.CHEQUEAMOUNT, c.CHEQUEAMOUNTUPPER, c.COMPANYID, co.[NAME] AS COMPANYNAME,
       ISNULL(b.CREATEUSER, j.ENTEROPERATOR) AS USERID, u.SHOWNAME, j.DEPTID, ISNULL(b.DEPTNAME, d.DEPTNAME) AS DEPTNAME,
       b.AMOUNT AS BXAMOUNT, b.BXGID, b.BXNO, j.AMOUNT AS JKAMOUNT, ISNULL(j.AMOUNT, 0) - ISNULL(b.AMOUNT, 0) AS JKREMAIN
  FROM ch_fee_cheque c
  LEFT JOIN company co ON co.GID = c.COMPANYID
  LEFT JOIN OA_Baoxiao b ON b.CHEQUENO = c.CHEQUENO AND ISNULL(b.ISDELETE, 0) = 0
  LEFT JOIN OA_Jiekuan j ON j.CHEQUENO = c.CHEQUENO AND ISNULL(j.ISDELETE, 0) = 0
  LEFT JOIN [user] u ON u.GID = ISNULL(b.CREATEUSER, j.ENTEROPERATOR)
  LEFT JOIN sys_dept d ON d.GID = j.DEPTID
GO

-- The numbering of the cheques (Account/Chfee_cheque numbers a new cheque's bill as 0601) and of
-- the receipt and invoice applications, the pay and receipt settlements, the invoices and the
-- foreign-currency pay applications and the invoice write-offs (0307, 0306, 0304, 0305, 0308, 0303,
-- 0302, where no numbering is set for 收费申请, 发票申请, 付费结算, 收费结算, 发票核销).
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('L0000000-0000-0000-0298-000000000601', '0601', N'支票', 1, 4, 1, 'ZP', 1, 'YYYYMM', 0, 'ch_fee_cheque', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('L0000000-0000-0000-0298-000000000307', '0307', N'收费申请', 1, 4, 1, 'SS', 1, 'YYYYMM', 0, 'ch_fee_recvapplication', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('L0000000-0000-0000-0298-000000000306', '0306', N'发票申请', 1, 4, 1, 'FS', 1, 'YYYYMM', 0, 'ch_fee_invoiceapplication', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('L0000000-0000-0000-0298-000000000304', '0304', N'付费结算', 1, 4, 1, 'FJ', 1, 'YYYYMM', 0, 'ch_fee_settlement', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('L0000000-0000-0000-0298-000000000305', '0305', N'收费结算', 1, 4, 1, 'SJ', 1, 'YYYYMM', 0, 'ch_fee_settlement', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('L0000000-0000-0000-0298-000000000308', '0308', N'发票', 1, 4, 1, 'FP', 1, 'YYYYMM', 0, 'ch_fee_invoice', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('L0000000-0000-0000-0298-000000000303', '0303', N'外币付费申请', 1, 4, 1, 'WF', 1, 'YYYYMM', 0, 'ch_fee_payapplication', 12, 2)
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('L0000000-0000-0000-0298-000000000302', '0302', N'发票核销', 1, 4, 1, 'HX', 1, 'YYYYMM', 0, 'ch_fee_invoicehexiao', 12, 2)
GO

-- A receipt application starts at status 1 (未提交): its screen's model leaves BILLSTATUS out of
-- what it saves and reads it back as a number.
ALTER TABLE [dbo].[ch_fee_recvapplication] ADD DEFAULT (1) FOR [BILLSTATUS]
GO

-- dbo.GetFeeNoInvByStlNo: what of the fees that a settlement (ch_fee_do by its BILLNO) settles is
-- not yet invoiced, as the settlement lists show it (NOINVOICE).
CREATE FUNCTION [dbo].[GetFeeNoInvByStlNo] (@BILLNO nvarchar(200))
RETURNS decimal(18,2)
AS
BEGIN
    RETURN ISNULL((SELECT SUM(ISNULL(f.Amount, 0) - ISNULL(f.Invoice, 0)) FROM ch_fee f
                    WHERE f.GId IN (SELECT d.FEEID FROM ch_fee_do d WHERE d.BILLNO = @BILLNO)), 0)
END
GO

-- dbo.f_paySettBillno and dbo.F_PaySett_User: the settlements that a pay application went into
-- (ch_fee_do_payapplication: BILLNO the settlement, PAYBILLNO the application) and who settled
-- them, comma separated, as the foreign-currency pay application list shows them.
CREATE FUNCTION [dbo].[f_paySettBillno] (@BILLNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(s.BILLNO, ',') FROM ch_fee_Settlement s
                    WHERE s.BILLNO IN (SELECT p.BILLNO FROM ch_fee_do_payapplication p WHERE p.PAYBILLNO = @BILLNO)), '')
END
GO

CREATE FUNCTION [dbo].[F_PaySett_User] (@BILLNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(u.SHOWNAME, ',') FROM ch_fee_Settlement s INNER JOIN [user] u ON u.GID = s.SETTLEUSER
                    WHERE s.BILLNO IN (SELECT p.BILLNO FROM ch_fee_do_payapplication p WHERE p.PAYBILLNO = @BILLNO)), '')
END
GO

-- dbo.F_PaySett_Settdate and dbo.F_PaySett_locked: when a pay application was last settled
-- (yyyy-MM-dd) and whether it has been (已结算), for the same list.
CREATE FUNCTION [dbo].[F_PaySett_Settdate] (@BILLNO nvarchar(200))
RETURNS varchar(10)
AS
BEGIN
    RETURN ISNULL((SELECT CONVERT(varchar(10), MAX(s.SETTLETIME), 120) FROM ch_fee_Settlement s
                    WHERE s.BILLNO IN (SELECT p.BILLNO FROM ch_fee_do_payapplication p WHERE p.PAYBILLNO = @BILLNO)), '')
END
GO

CREATE FUNCTION [dbo].[F_PaySett_locked] (@BILLNO nvarchar(200))
RETURNS nvarchar(20)
AS
BEGIN
    RETURN CASE WHEN EXISTS (SELECT 1 FROM ch_fee_do_payapplication p WHERE p.PAYBILLNO = @BILLNO) THEN N'已结算' ELSE '' END
END
GO

-- dbo.F_chfeedo_Client and dbo.F_chfeedo_PORTDISCHARGE: the customers and the ports of discharge of
-- the business bills whose fees a bill (ch_fee_do by its BILLNO) takes, comma separated, that the
-- pay applications and settlements keep in BS_CUSTOMERNAME and PORTDISCHARGE.
CREATE FUNCTION [dbo].[F_chfeedo_Client] (@BILLNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(t.CUSTOMERNAME, ',') FROM (SELECT DISTINCT b.CUSTOMERNAME FROM ch_fee_do d
                    INNER JOIN v_op_bill b ON b.BSNO = d.BSNO WHERE d.BILLNO = @BILLNO AND ISNULL(b.CUSTOMERNAME, '') <> '') t), '')
END
GO

CREATE FUNCTION [dbo].[F_chfeedo_PORTDISCHARGE] (@BILLNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(t.PORTDISCHARGE, ',') FROM (SELECT DISTINCT b.PORTDISCHARGE FROM ch_fee_do d
                    INNER JOIN v_op_bill b ON b.BSNO = d.BSNO WHERE d.BILLNO = @BILLNO AND ISNULL(b.PORTDISCHARGE, '') <> '') t), '')
END
GO

-- vw_Baoxiao: the expense claims (OA_Baoxiao) with their fees (ch_fee by BXGID) summed: the claim's
-- amount in RMB at each fee's rate, and its RMB, USD and other-currency fees apart.
CREATE VIEW [dbo].[vw_Baoxiao] AS
SELECT b.BXGID, b.BSNO, b.COMPANY, b.DEPTNAME, b.CREATEUSER, b.CREATEDATE, b.ISDELETE, b.DELETEUSER, b.DELETETIME,
       b.BXSTATUS, b.REMARK, ISNULL(f.AMOUNT, 0) AS AMOUNT, b.CHEQUENO, b.CHEQUEAMOUNT, b.BXNO, b.CHEQUENUM, b.GID, b.ISVOU, b.VOUCHERNO,
       ISNULL(f.RMBAMOUNT, 0) AS RMBAMOUNT, ISNULL(f.USDAMOUNT, 0) AS USDAMOUNT, ISNULL(f.OTHERAMOUNT, 0) AS OTHERAMOUNT
  FROM OA_Baoxiao b
  LEFT JOIN (SELECT BXGID, SUM(ISNULL(Amount, 0) * ISNULL(ExChangerate, 1)) AS AMOUNT,
                    SUM(CASE WHEN Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBAMOUNT,
                    SUM(CASE WHEN Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDAMOUNT,
                    SUM(CASE WHEN Currency NOT IN ('RMB', 'USD') THEN ISNULL(Amount, 0) ELSE 0 END) AS OTHERAMOUNT
               FROM ch_fee WHERE ISNULL(BXGID, '') <> '' GROUP BY BXGID) f ON f.BXGID = b.BXGID
GO

-- p_op_gain_bybxgid: after a claim's fees change, each business bill that they belong to has its
-- profit totals (fee_gain, p_op_gain) worked out again.
CREATE PROCEDURE [dbo].[p_op_gain_bybxgid]
    @bxgid varchar(36)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @bsno nvarchar(200)
    SET @bsno = (SELECT MIN(BsNo) FROM ch_fee WHERE BXGID = @bxgid AND ISNULL(BsNo, '') <> '')
    WHILE @bsno IS NOT NULL
    BEGIN
        EXEC p_op_gain @bsno, ''
        SET @bsno = (SELECT MIN(BsNo) FROM ch_fee WHERE BXGID = @bxgid AND ISNULL(BsNo, '') <> '' AND BsNo > @bsno)
    END
END
GO

-- dbo.GetPayNoByInvHxNo: the pay settlements that settled an invoice write-off
-- (ch_fee_do_payapplication: BILLNO the settlement, PAYBILLNO the write-off), comma separated.
CREATE FUNCTION [dbo].[GetPayNoByInvHxNo] (@BILLNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    RETURN ISNULL((SELECT STRING_AGG(t.BILLNO, ',') FROM (SELECT DISTINCT p.BILLNO FROM ch_fee_do_payapplication p WHERE p.PAYBILLNO = @BILLNO) t), '')
END
GO

-- The loans (OA_Jiekuan) as the workflow loan list reads them: with a time mark, and their fees
-- (ch_fee by JKGID) summed by currency, what they are and what of them is settled.
ALTER TABLE [dbo].[OA_Jiekuan] ADD [TimeMark] timestamp
GO

CREATE VIEW [dbo].[VW_Jiekuan] AS
SELECT j.GID, j.ENTEROPERATOR, j.ENTERDATE, j.COMPANYID, j.DEPTID, j.AMOUNT, j.ISDELETE, j.DELETEUSER, j.DELETETIME, j.BSNO,
       j.JKSTATUS, j.JKTYPE, j.REMARK, j.CHEQUENO, j.EXREPAYDATE, j.TimeMark,
       ISNULL(f.RMBAMOUNT, 0) AS RMBAMOUNT, ISNULL(f.USDAMOUNT, 0) AS USDAMOUNT, ISNULL(f.OTHERAMOUNT, 0) AS OTHERAMOUNT,
       ISNULL(f.RMBAMOUNT_SETTLEMENT, 0) AS RMBAMOUNT_SETTLEMENT, ISNULL(f.USDAMOUNT_SETTLEMENT, 0) AS USDAMOUNT_SETTLEMENT,
       ISNULL(f.OTHERAMOUNT_SETTLEMENT, 0) AS OTHERAMOUNT_SETTLEMENT
  FROM OA_Jiekuan j
  LEFT JOIN (SELECT JKGID,
                    SUM(CASE WHEN Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END) AS RMBAMOUNT,
                    SUM(CASE WHEN Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END) AS USDAMOUNT,
                    SUM(CASE WHEN Currency NOT IN ('RMB', 'USD') THEN ISNULL(Amount, 0) ELSE 0 END) AS OTHERAMOUNT,
                    SUM(CASE WHEN Currency = 'RMB' THEN ISNULL(Settlement, 0) ELSE 0 END) AS RMBAMOUNT_SETTLEMENT,
                    SUM(CASE WHEN Currency = 'USD' THEN ISNULL(Settlement, 0) ELSE 0 END) AS USDAMOUNT_SETTLEMENT,
                    SUM(CASE WHEN Currency NOT IN ('RMB', 'USD') THEN ISNULL(Settlement, 0) ELSE 0 END) AS OTHERAMOUNT_SETTLEMENT
               FROM ch_fee WHERE ISNULL(JKGID, '') <> '' GROUP BY JKGID) f ON f.JKGID = j.GID
GO

-- dbo.JK_Remark: what the list adds to a loan's remark: the expense claims (OA_Baoxiao) that its
-- fees went into, as " 报销:<claim numbers>"; '' when none.
CREATE FUNCTION [dbo].[JK_Remark] (@GID varchar(36))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @Claims nvarchar(4000)
    SET @Claims = (SELECT STRING_AGG(t.BXGID, ',') FROM (SELECT DISTINCT BXGID FROM ch_fee WHERE JKGID = @GID AND ISNULL(BXGID, '') <> '') t)
    RETURN CASE WHEN ISNULL(@Claims, '') = '' THEN '' ELSE N' 报销:' + @Claims END
END
GO

-- dbo.BX_SETTINFO: how far a loan is repaid: its fees' settled total against their total.
CREATE FUNCTION [dbo].[BX_SETTINFO] (@GID varchar(36))
RETURNS nvarchar(200)
AS
BEGIN
    RETURN ISNULL((SELECT CONVERT(varchar(30), CAST(SUM(ISNULL(Settlement, 0)) AS decimal(18,2))) + '/' + CONVERT(varchar(30), CAST(SUM(ISNULL(Amount, 0)) AS decimal(18,2)))
                     FROM ch_fee WHERE JKGID = @GID), '')
END
GO

-- v_fee_do_payapplication: what each settlement (BILLNO) settles of each application, invoice or
-- write-off (PAYBILLNO) in each currency (ch_fee_do_payapplication summed), as the settlement
-- screens list the bills a settlement settled.
CREATE VIEW [dbo].[v_fee_do_payapplication] AS
SELECT BILLNO, PAYBILLNO, curr AS CURR, SUM(ISNULL(AMOUNT, 0)) AS AMOUNT, SUM(ISNULL(DOAMOUNT, 0)) AS DOAMOUNT, SUM(ISNULL(PAYDOAMOUNT, 0)) AS PAYDOAMOUNT
  FROM ch_fee_do_payapplication
 GROUP BY BILLNO, PAYBILLNO, curr
GO

-- v_fee_do_payinvoice: what of each pay application's fees (ch_fee_do by the application's BILLNO)
-- is not yet invoiced, RMB and the other currencies apart, as the invoice write-off picks the
-- applications that it can still take.
CREATE VIEW [dbo].[v_fee_do_payinvoice] AS
SELECT d.BILLNO,
       SUM(CASE WHEN f.Currency = 'RMB' THEN ISNULL(f.Amount, 0) - ISNULL(f.Invoice, 0) - ISNULL(f.OrderInvoice, 0) ELSE 0 END) AS BALINVRMBAMOUNT,
       SUM(CASE WHEN f.Currency <> 'RMB' THEN ISNULL(f.Amount, 0) - ISNULL(f.Invoice, 0) - ISNULL(f.OrderInvoice, 0) ELSE 0 END) AS BALINVUSDAMOUNT
  FROM ch_fee_do d INNER JOIN ch_fee f ON f.GId = d.FEEID
 GROUP BY d.BILLNO
GO

-- v_BalStlSum: the fees of the invoice write-offs (ch_fee_do_invoice) under each balance application
-- (ch_fee_invoicehexiao.BALBILLNO), with what of each is still to pay, as the pay application picks
-- the balance applications it can take.
CREATE VIEW [dbo].[v_BalStlSum] AS
SELECT h.BALBILLNO, d.BILLNO, d.FEEID, f.FeeType AS FEETYPE, f.Currency AS CURRENCY,
       ISNULL(f.Amount, 0) - ISNULL(f.Settlement, 0) - ISNULL(f.OrderAmount, 0) + ISNULL(f.OrderSettlement, 0) AS balamount, d.ORIGAMOUNT
  FROM ch_fee_do_invoice d
 INNER JOIN ch_fee_invoicehexiao h ON h.BILLNO = d.BILLNO
 INNER JOIN ch_fee f ON f.GId = d.FEEID
 WHERE ISNULL(h.BALBILLNO, '') <> ''
GO

-- v_fee_do_invoicehexiao: what each pay application (ch_fee_do_payapplication.BILLNO) takes from
-- the write-offs (PAYBILLNO) of each balance application, RMB and the other currencies apart.
CREATE VIEW [dbo].[v_fee_do_invoicehexiao] AS
SELECT p.BILLNO, h.BALBILLNO,
       SUM(CASE WHEN d.CURRENCY = 'RMB' THEN ISNULL(p.PAYDOAMOUNT, 0) ELSE 0 END) AS RMBSTLAMOUNT,
       SUM(CASE WHEN d.CURRENCY <> 'RMB' THEN ISNULL(p.PAYDOAMOUNT, 0) ELSE 0 END) AS USDSTLAMOUNT
  FROM ch_fee_do_payapplication p
 INNER JOIN ch_fee_invoicehexiao h ON h.BILLNO = p.PAYBILLNO
  LEFT JOIN ch_fee_do d ON d.GID = p.FEEDOID
 GROUP BY p.BILLNO, h.BALBILLNO
GO

-- The numbering of the balance applications (入账申请, made from invoice write-offs): the write-off
-- screen numbers them only through the company's bill number settings.
INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('L0000000-0000-0000-0298-000000000391', '0391', N'入账申请', 1, 4, 1, 'RZ', 1, 'YYYYMM', 0, 'ch_fee_balapplication', 12, 2)
INSERT INTO sys_billno_set (GID, COMPANYID, OPLBNAME, RULEBLNO, RULEDATETYPE, BILLTYPE, ISEDIT) VALUES ('L0000000-0000-0000-0298-000000000392', 'C0000000-0000-0000-0000-000000000001', N'入账申请', '', N'业务日期', '0391', 0)
GO

-- The bulk haul report (RptMng/MsRptBulkTrans): per truck bill (TMSWLBIL) of the period, the
-- mileage, loads, weight, ton-km, rated fuel and freight taken when it was settled (EAT...), with
-- the fuel of its fuel slips (TMSWLBILSL.LOADS) and of the truck cost runs (RPTTRUCKFUNCCost).
ALTER TABLE [dbo].[TMSWLBIL] ADD [EATREALMIL] decimal(18,2) NULL, [EATOVERLODMIL] decimal(18,2) NULL, [EATNOLOADMIL] decimal(18,2) NULL,
    [EATIN] decimal(18,2) NULL, [EATOUT] decimal(18,2) NULL, [EATNETWEIGHT] decimal(18,2) NULL, [EATTMILE] decimal(18,2) NULL,
    [RATEDFUEL] decimal(18,2) NULL, [TRANSTOTAL] decimal(18,2) NULL
GO

CREATE TABLE [dbo].[TMSWLBILSL] (
    [BID] varchar(36) NOT NULL PRIMARY KEY,
    [BILLNO] nvarchar(200) NULL,
    [TRUCKNO] nvarchar(200) NULL,
    [BILLDATE] datetime NULL,
    [LOADS] decimal(18,2) NULL,
    [DELFLAG] bit NULL DEFAULT (0)
)
GO

CREATE TABLE [dbo].[RPTTRUCKFUNCCost] (
    [GID] varchar(36) NOT NULL PRIMARY KEY,
    [TRUCKNO] nvarchar(200) NULL,
    [WLCNO] nvarchar(200) NULL,
    [CHTIME] datetime NULL,
    [REALMIL] decimal(18,2) NULL,
    [OVERLOADMIL] decimal(18,2) NULL,
    [NOLOADMIL] decimal(18,2) NULL,
    [LOADCOUNT] decimal(18,2) NULL,
    [UNLOADCOUNT] decimal(18,2) NULL,
    [WEIGHT] decimal(18,2) NULL,
    [TONMIL] decimal(18,2) NULL,
    [FUELQTY] decimal(18,2) NULL
)
GO

-- A fee's unit price and quantity are 0 until entered (the fee report, OA/ChfeeList, reads them as numbers).
ALTER TABLE [dbo].[ch_fee] ADD CONSTRAINT [DF_ch_fee_UnitPrice] DEFAULT (0) FOR [UnitPrice]
GO
ALTER TABLE [dbo].[ch_fee] ADD CONSTRAINT [DF_ch_fee_Quantity] DEFAULT (0) FOR [Quantity]
GO

-- A fee's change request is grouped by the request's own GID (Chfee_AuditDAL writes a new Guid
-- as GROUPID when fees are sent back or their changes applied for), so the group is text.
ALTER TABLE [dbo].[ch_fee_modify] ALTER COLUMN [GROUPID] varchar(50) NULL
GO

-- The seeded user's data range (0: all) over the fee audit's bills (modFeeAudit), which show
-- nothing (1=2) to a user without a range.
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('L0000000-0000-0000-0298-000000000005', 'modFeeAudit', N'费用审核', '~/Account/Chfee_Audit/Index', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('L0000000-0000-0000-0298-000000000105', 'U0000000-0000-0000-0000-000000000001', 'L0000000-0000-0000-0298-000000000005', 0, 0)
GO

-- dbo.GetBalNoByPayNo: the balance applications (入账申请, ch_fee_invoicehexiao.BALBILLNO) whose
-- write-offs a pay application (BILLNO) takes, as its audit list shows them (BALBILLNO): their
-- numbers, comma separated; '' when none.
CREATE FUNCTION [dbo].[GetBalNoByPayNo] (@PAYNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @Result nvarchar(4000)
    DECLARE @BalNo nvarchar(200)
    SET @Result = ''
    SELECT @BalNo = MIN(BALBILLNO) FROM v_fee_do_invoicehexiao WHERE BILLNO = @PAYNO
    WHILE @BalNo IS NOT NULL
    BEGIN
        SET @Result = @Result + (CASE WHEN @Result = '' THEN '' ELSE ',' END) + @BalNo
        SELECT @BalNo = MIN(BALBILLNO) FROM v_fee_do_invoicehexiao WHERE BILLNO = @PAYNO AND BALBILLNO > @BalNo
    END
    RETURN @Result
END
GO

