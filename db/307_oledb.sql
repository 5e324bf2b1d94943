-- Issue 38: the finance export's dBASE files (Reports/RptExport, kinds 1-3) write each voucher line's
-- client-account class (FCLSNAME1/FCLSNAME2) from VW_cw_vouchers_vouitems.CORPACC: the voucher lines keep
-- it as cw_genleg_accitems does (CORPACC), and the view shows it.
IF COL_LENGTH('cw_vouitems', 'CORPACC') IS NULL
    ALTER TABLE [dbo].[cw_vouitems] ADD [CORPACC] nvarchar(200) NULL
GO

IF OBJECT_ID('VW_cw_vouchers_vouitems') IS NOT NULL
    DROP VIEW [dbo].[VW_cw_vouchers_vouitems]
GO

CREATE VIEW [dbo].[VW_cw_vouchers_vouitems] AS
SELECT i.GID, v.ORDNO, v.VOUNO, v.VKNO, v.VOUDATE, v.ACCYEAR, v.ACCMONTH, v.ACCYEAR + '-' + v.ACCMONTH AS ACCDATE,
       v.ATTACHS, v.FCY, v.QTY, v.VOUPROP, v.PREPARED, v.CHECKED, v.ENTERED, v.ERRMSG, v.ISDELETE, v.DELETEUSER, v.DELETETIME,
       v.VOUALLNO, v.ISEXPORT, v.ISCHECKED, v.CHECKEDTIME, v.CarryOverType,
       i.ITEMNO, i.ACCID, i.PACCID, i.ACCNAME, i.ACCALL, i.PROPERTY, i.GRADE, i.DC, i.AMTDR, i.AMTCR, i.ISFCY, i.FCYNO,
       i.FCYEXRATE, i.FCYDR, i.FCYCR, ISNULL((CASE WHEN i.FCYDR = 0 THEN i.FCYCR ELSE i.FCYDR END), 0) AS FCYAMT, i.QTYUNIT, i.QTYDR, i.QTYCR,
       i.EXPLAN, i.ISDEPTACC, i.ISEMPLACC, i.ISCORPACC, i.ISITEMACC,
       i.DEPTID, i.EMPLID, i.CORPID, i.PITEMID, i.ITEMID, i.FIELD1, i.FIELD2, i.FIELD3, i.FIELD4, i.FIELD5, i.FIELD6, i.FIELD7, i.FIELD8,
       i.FIELD9, i.FIELD10, i.ISSYS, i.FSETTLCODE, i.FSETTLENO, i.MODIFIEDUSER, i.MODIFIEDTIME, i.CUSTOMERNAME, i.SALE, i.BLNO,
       i.ITEMGID, i.DEPTGID, i.CORPACC,
       DEPTNAME = (SELECT TOP 1 d.DEPTNAME FROM sys_dept d WHERE d.GID = i.DEPTGID),
       ITEMNAME = (SELECT TOP 1 c.ITEMNAME FROM cw_item c WHERE c.GID = i.ITEMGID)
  FROM cw_vouchers v
  JOIN cw_vouitems i ON i.ORDNO = v.ORDNO
GO

-- ValreRel_Port's upload prices each truck by the fuel price of its fuel type: the subquery
-- `(select enumvaluename from tSysEnumValue where EnumTypeID='99034' and EnumValueID=fueltype)` reads the
-- truck's FuelType (tValreRelTruck), which a column fueltype of tSysEnumValue would hide; the enum table
-- has none.
IF COL_LENGTH('tSysEnumValue', 'fueltype') IS NOT NULL
    ALTER TABLE [dbo].[tSysEnumValue] DROP COLUMN [fueltype]
GO
