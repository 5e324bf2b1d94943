-- Group H (MvcShipping finance: bank, vouchers, ledgers, statements): the procedures and views
-- that its screens call and that the tables of 100_mvcshipping.sql do not make.

-- The exchange rates of a currency for a year (MsCwCurrencyRate): the list calls it when the
-- currency has no rows for the year of the current accounting period, and it gives the currency
-- one row for each month of that year, at the currency's default rate, which the screen then edits.
CREATE PROCEDURE [dbo].[proc_isCwCurrencyRate]
    @strYEAR varchar(7),
    @currency varchar(10),
    @CurrencyGID varchar(36),
    @userid varchar(36),
    @companyid varchar(36)
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO cw_currency_rate (GID, LINKGID, ACCDATE, BEGRATE, ENDRATE, DEFAULTRATE, CORPID, CREATEUSER, CREATETIME, MODIFIEDUSER, MODIFIEDTIME, ISDELETE)
    SELECT NEWID(), @CurrencyGID, @strYEAR + '-' + m.MM, c.DEFAULTRATE, c.DEFAULTRATE, c.DEFAULTRATE, @companyid, @userid, GETDATE(), @userid, GETDATE(), 0
      FROM (SELECT '01' AS MM UNION ALL SELECT '02' UNION ALL SELECT '03' UNION ALL SELECT '04' UNION ALL SELECT '05' UNION ALL SELECT '06'
            UNION ALL SELECT '07' UNION ALL SELECT '08' UNION ALL SELECT '09' UNION ALL SELECT '10' UNION ALL SELECT '11' UNION ALL SELECT '12') m
     CROSS JOIN (SELECT TOP 1 ISNULL(DEFAULTRATE, 1) AS DEFAULTRATE FROM code_currency WHERE GID = @CurrencyGID) c
     WHERE @CurrencyGID <> ''
END
GO

-- The general ledger's settings (one row; no screen of the program makes it): the voucher screens
-- read it before they number a voucher, and with ISFILLSERIALNO off they number each voucher word's
-- vouchers of a month in turn.
INSERT INTO cw_design_gl (GID, ISFILLSERIALNO, ISSETTLEMENTSOPEN, CORPID) VALUES ('H0000000-0000-0000-0270-000000000001', 0, 0, 'C0000000-0000-0000-0000-000000000001')
GO

-- The general ledger's vouchers line by line (MsCwVouchersGl and the ledgers and statements that
-- read it): each entry (cw_vouitems_gl) with its voucher's number, date, period and state
-- (cw_vouchers_gl), its period as yyyy-MM, the names of its department and cost item, and its
-- account's GID in the chart of the voucher's year (the bank journal's import from vouchers reads it).
CREATE VIEW [dbo].[VW_cw_vouchers_vouitems_gl] AS
SELECT i.GID, v.ORDNO, v.VOUNO, v.VKNO, v.VOUDATE, v.ACCYEAR, v.ACCMONTH, v.ACCYEAR + '-' + v.ACCMONTH AS ACCDATE,
       v.ATTACHS, v.FCY, v.QTY, v.VOUPROP, v.PREPARED, v.CHECKED, v.ENTERED, v.ERRMSG, v.ISDELETE, v.DELETEUSER, v.DELETETIME,
       v.VOUALLNO, v.ISEXPORT, v.ISCHECKED, v.CHECKEDTIME, v.CarryOverType,
       i.ITEMNO, i.ACCID, i.PACCID, i.ACCNAME, i.ACCALL, i.PROPERTY, i.GRADE, i.DC, i.AMTDR, i.AMTCR, i.ISFCY, i.FCYNO, i.FCYNAME,
       i.FCYEXRATE, i.FCYDR, i.FCYCR, i.FCYAMT, i.QTYUNIT, i.QTYDR, i.QTYCR, i.EXPLAN, i.ISDEPTACC, i.ISEMPLACC, i.ISCORPACC, i.ISITEMACC,
       i.DEPTID, i.EMPLID, i.CORPID, i.PITEMID, i.ITEMID, i.FIELD1, i.FIELD2, i.FIELD3, i.FIELD4, i.FIELD5, i.FIELD6, i.FIELD7, i.FIELD8,
       i.FIELD9, i.FIELD10, i.ISSYS, i.FSETTLCODE, i.FSETTLENO, i.MODIFIEDUSER, i.MODIFIEDTIME, i.CUSTOMERNAME, i.SALE, i.BLNO,
       i.ITEMGID, i.DEPTGID,
       DEPTNAME = (SELECT TOP 1 d.DEPTNAME FROM sys_dept d WHERE d.GID = i.DEPTGID),
       ITEMNAME = (SELECT TOP 1 c.ITEMNAME FROM cw_item c WHERE c.GID = i.ITEMGID),
       ACCGID = (SELECT TOP 1 a.GID FROM cw_accitems_gl a WHERE a.ACCID = i.ACCID AND a.[YEAR] = v.ACCYEAR)
  FROM cw_vouchers_gl v
  JOIN cw_vouitems_gl i ON i.ORDNO = v.ORDNO
GO

-- The vouchers kept for the outside finance software (MsCwVouchers) line by line: each entry
-- (cw_vouitems) with its voucher's number, date, period and state (cw_vouchers), its period as yyyy-MM,
-- its foreign amount, and the names of its department and cost item.
CREATE VIEW [dbo].[VW_cw_vouchers_vouitems] AS
SELECT i.GID, v.ORDNO, v.VOUNO, v.VKNO, v.VOUDATE, v.ACCYEAR, v.ACCMONTH, v.ACCYEAR + '-' + v.ACCMONTH AS ACCDATE,
       v.ATTACHS, v.FCY, v.QTY, v.VOUPROP, v.PREPARED, v.CHECKED, v.ENTERED, v.ERRMSG, v.ISDELETE, v.DELETEUSER, v.DELETETIME,
       v.VOUALLNO, v.ISEXPORT, v.ISCHECKED, v.CHECKEDTIME, v.CarryOverType,
       i.ITEMNO, i.ACCID, i.PACCID, i.ACCNAME, i.ACCALL, i.PROPERTY, i.GRADE, i.DC, i.AMTDR, i.AMTCR, i.ISFCY, i.FCYNO,
       i.FCYEXRATE, i.FCYDR, i.FCYCR, ISNULL((CASE WHEN i.FCYDR = 0 THEN i.FCYCR ELSE i.FCYDR END), 0) AS FCYAMT, i.QTYUNIT, i.QTYDR, i.QTYCR,
       i.EXPLAN, i.ISDEPTACC, i.ISEMPLACC, i.ISCORPACC, i.ISITEMACC,
       i.DEPTID, i.EMPLID, i.CORPID, i.PITEMID, i.ITEMID, i.FIELD1, i.FIELD2, i.FIELD3, i.FIELD4, i.FIELD5, i.FIELD6, i.FIELD7, i.FIELD8,
       i.FIELD9, i.FIELD10, i.ISSYS, i.FSETTLCODE, i.FSETTLENO, i.MODIFIEDUSER, i.MODIFIEDTIME, i.CUSTOMERNAME, i.SALE, i.BLNO,
       i.ITEMGID, i.DEPTGID,
       DEPTNAME = (SELECT TOP 1 d.DEPTNAME FROM sys_dept d WHERE d.GID = i.DEPTGID),
       ITEMNAME = (SELECT TOP 1 c.ITEMNAME FROM cw_item c WHERE c.GID = i.ITEMGID)
  FROM cw_vouchers v
  JOIN cw_vouitems i ON i.ORDNO = v.ORDNO
GO

-- The general ledger's balances with their accounts (the ledger charts, the cash flow statement,
-- the month's carry-over): each cw_genleg_accitems row with its year as ACCYEAR and its account's
-- code, name, direction, attribute and place in the chart (cw_accitems_gl).
CREATE VIEW [dbo].[VW_cw_genleg_accitems_gl] AS
SELECT g.GID, g.[YEAR], g.[MONTH], g.[YEAR] AS ACCYEAR, g.ACCDATE, g.LINKGID, g.DEPTACC, g.EMPLACC, g.CORPACC, g.ITEMACC, g.CURRENCY,
       g.AMTYEARDR, g.AMTYEARCR, g.AMTYEARBLC, g.AMTDR, g.AMTCR, g.AMTBLC, g.AMTLASTDR, g.AMTLASTCR, g.AMTLASTBLC,
       g.FCYYEARDR, g.FCYYEARCR, g.FCYYEARBLC, g.FCYDR, g.FCYCR, g.FCYBLC, g.FCYLASTDR, g.FCYLASTCR, g.FCYLASTBLC,
       g.QTYYEARDR, g.QTYYEARCR, g.QTYYEARBLC, g.QTYDR, g.QTYCR, g.QTYBLC, g.QTYLASTDR, g.QTYLASTCR, g.QTYLASTBLC,
       g.CORPID, g.ISDELETE, g.DELETEUSER, g.DELETETIME, g.CREATEUSER, g.CREATETIME, g.MODIFIEDUSER, g.MODIFIEDTIME, g.ISENABLE,
       g.PFADR, g.PFACR, g.STARTGID, g.IsInitialEntry,
       a.ACCID, a.ACCNAME, a.DC, a.ACCATTRIBUTE, a.DETAILED, a.PACCGID, a.ISFCY, a.ACCTYPE
  FROM cw_genleg_accitems g
  JOIN cw_accitems_gl a ON a.GID = g.LINKGID
GO

-- An invoice's fees not yet settled (the invoice lists' NOSTL): what its fees (ch_fee_do rows of
-- the invoice's BILLNO) still lack of their amount in settlements.
CREATE FUNCTION [dbo].[GetFeeNoStlByInvNo] (@BILLNO nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM(ISNULL(f.Amount, 0) - ISNULL(f.Settlement, 0)), 0)
              FROM ch_fee f
             WHERE f.GId IN (SELECT d.feeid FROM ch_fee_do d WHERE d.BILLNO = @BILLNO))
END
GO

-- The write-off invoices' fees that a voucher is made from (MsCwVouchersGlInvoiceHeXiao): each fee
-- of a write-off (ch_fee_do rows of its BILLNO) with the write-off's number, invoice number and
-- voucher number, the fee's currency, amount, rate and tax, and its business's bill number, kind,
-- sales and the sales' department.
CREATE VIEW [dbo].[VW_ch_fee_invoicehexiao] AS
SELECT h.BILLNO, h.INVNO AS INVOICENO, h.VOUNO, h.INVDATE, h.CUSTOMERNAME,
       d.bsno AS BSNO, d.feeid AS FEEID, d.feename AS FEENAME, ISNULL(d.CURRENCY, f.Currency) AS CURRENCY,
       ISNULL(d.AMOUNT, 0) AS AMOUNT, ISNULL(d.EXCHANGERATE, ISNULL(f.ExChangerate, 1)) AS EXCHANGERATE, ISNULL(f.TAX, 0) AS TAX,
       b.MBLNO, b.OPLBNAME, b.SALE,
       DEPTGID = (SELECT TOP 1 ub.DEPTGID FROM user_baseinfo ub JOIN [user] u ON u.GID = ub.USERID WHERE u.SHOWNAME = b.SALE)
  FROM ch_fee_invoicehexiao h
  JOIN ch_fee_do d ON d.BILLNO = h.BILLNO
  LEFT JOIN ch_fee f ON f.GId = d.feeid
  LEFT JOIN v_op_bill b ON b.BSNO = d.bsno
GO

-- The tax-free invoices' statement (RptChFeeInvoiceDutyFree): each fee on an invoice (ch_fee_do rows
-- of its BILLNO) with the invoice (GID_i, CUSTOMERNAME_i, INVOICENO, REMARK, COMPANYID), its
-- business's bill of lading, vessel, voyage and ports, and its amount in the statement's columns:
-- international freight (the ocean and air freight) in USD and in RMB, port and terminal charges
-- in RMB, and the other charges in RMB (amounts of other currencies at their rate).
CREATE VIEW [dbo].[vw_ch_fee_invoice_duty_free] AS
SELECT i.GID AS GID_i, i.CUSTOMERNAME AS CUSTOMERNAME_i, i.INVOICENO, i.REMARK, i.COMPANYID,
       b.MBLNO, b.VESSEL, b.VOYNO, b.PORTLOAD, b.PORTDISCHARGE,
       d.feename AS FEENAME, d.CURRENCY, ISNULL(d.AMOUNT, 0) AS AMOUNT,
       gjUSD = CASE WHEN (d.feename LIKE N'%海运费%' OR d.feename LIKE N'%空运费%') AND d.CURRENCY = 'USD' THEN ISNULL(d.AMOUNT, 0) ELSE 0 END,
       gjRMB = CASE WHEN (d.feename LIKE N'%海运费%' OR d.feename LIKE N'%空运费%') AND d.CURRENCY = 'RMB' THEN ISNULL(d.AMOUNT, 0) ELSE 0 END,
       gkRMB = CASE WHEN (d.feename LIKE N'%港%' OR d.feename LIKE N'%码头%' OR d.feename LIKE '%THC%') THEN ISNULL(d.AMOUNT, 0) * ISNULL(d.EXCHANGERATE, 1) ELSE 0 END,
       qtRMB = CASE WHEN d.feename LIKE N'%海运费%' OR d.feename LIKE N'%空运费%' OR d.feename LIKE N'%港%' OR d.feename LIKE N'%码头%' OR d.feename LIKE '%THC%' THEN 0
                    ELSE ISNULL(d.AMOUNT, 0) * ISNULL(d.EXCHANGERATE, 1) END
  FROM ch_fee_invoice i
  JOIN ch_fee_do d ON d.BILLNO = i.BILLNO
  LEFT JOIN v_op_bill b ON b.BSNO = d.bsno
GO

-- The cash flow statement's lines (RptCwCfs): each line of a month (cw_cfs_template) with its
-- scheme's name and default flag (cw_cfs_model) and its item's name, number, level and kind
-- (cw_cfs_model_item).
CREATE VIEW [dbo].[VW_CwCfsTemplate_ModelItem] AS
SELECT t.GID, t.MODELGID, t.ITEMGID, t.ACCDATE, t.QTYLASTBLC, t.QTYBLC, t.QTYLASTBLC_S, t.QTYBLC_S, t.QTYLASTBLC_H, t.QTYBLC_H,
       t.STARTGID, t.CORPID, t.MODIFIEDUSER, t.MODIFIEDTIME,
       m.MODELNAME, m.ISDEFAULT, i.ITEMNAME, i.LINENUM, i.DETAILED, i.ISALTER, i.PACCGID, i.ITEMTYPE
  FROM cw_cfs_template t
  LEFT JOIN cw_cfs_model m ON m.GID = t.MODELGID
  LEFT JOIN cw_cfs_model_item i ON i.GID = t.ITEMGID
GO
