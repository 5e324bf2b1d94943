-- Functions and views of the Account area that its lists call and no table file holds.

-- dbo.GetStlByPayNo: the settlements that a payment request (ch_fee_payapplication.BILLNO) went
-- into, as the pay application list shows them (BALBILLNO): the settlement bill numbers, comma
-- separated, that ch_fee_do_payapplication links to the request (BILLNO = settlement,
-- PAYBILLNO = request); '' when none.
CREATE FUNCTION [dbo].[GetStlByPayNo] (@PAYNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @Result nvarchar(4000)
    DECLARE @BillNo nvarchar(200)
    SET @Result = ''
    SELECT @BillNo = MIN(p.BILLNO) FROM ch_fee_do_payapplication p
        INNER JOIN ch_fee_Settlement s ON s.BILLNO = p.BILLNO
        WHERE p.PAYBILLNO = @PAYNO AND ISNULL(s.ISDELETE, 0) = 0
    WHILE @BillNo IS NOT NULL
    BEGIN
        SET @Result = @Result + (CASE WHEN @Result = '' THEN '' ELSE ',' END) + @BillNo
        SELECT @BillNo = MIN(p.BILLNO) FROM ch_fee_do_payapplication p
            INNER JOIN ch_fee_Settlement s ON s.BILLNO = p.BILLNO
            WHERE p.PAYBILLNO = @PAYNO AND ISNULL(s.ISDELETE, 0) = 0 AND p.BILLNO > @BillNo
    END
    RETURN @Result
END
GO

-- VW_Settlement: the business bills that fees are settled on, one row a bill of every kind
-- (sea export and import, air export and import, bulk, railway, other), with the columns that its
-- callers read: the bill's number, kind (OPLBNAME), customer, blno's, voyage, ports, the staff
-- that the rights checks match (INPUTBY, OP, SALE, DOC, CUSTSERVICE), company and period.
-- A column a kind of bill lacks is NULL there.
CREATE VIEW [dbo].[VW_Settlement] AS
    SELECT BSNO, CAST(N'海运出口' AS nvarchar(200)) AS OPLBNAME, CUSTOMERNAME, CUSTNO, MBLNO, HBLNO, VESSEL, VOYNO, ETD, ETA, PORTLOAD, PORTDISCHARGE, INPUTBY, OP, SALE, DOC, CUSTSERVICE, CUSTOMNO, CAST(NULL AS nvarchar(200)) AS CUSTOMNO2, CORPID, ACCDATE, BSDATE, BSSTATUS, FEESTATUS, REMARK
    FROM op_seae
    UNION ALL
    SELECT BSNO, CAST(N'海运进口' AS nvarchar(200)) AS OPLBNAME, CUSTOMERNAME, CUSTNO, MBLNO, HBLNO, VESSEL, VOYNO, ETD, ETA, PORTLOAD, PORTDISCHARGE, INPUTBY, OP, SALE, DOC, CUSTSERVICE, CUSTOMNO, CAST(NULL AS nvarchar(200)) AS CUSTOMNO2, CORPID, ACCDATE, BSDATE, BSSTATUS, FEESTATUS, REMARK
    FROM op_zenmerio
    UNION ALL
    SELECT BSNO, CAST(N'空运出口' AS nvarchar(200)) AS OPLBNAME, CUSTOMERNAME, CUSTNO, MBLNO, HBLNO, VESSEL, CAST(NULL AS nvarchar(200)) AS VOYNO, ETD, ETA, PORTLOAD, PORTDISCHARGE, INPUTBY, OP, SALE, CAST(NULL AS nvarchar(200)) AS DOC, CUSTSERVICE, CUSTOMNO, CAST(NULL AS nvarchar(200)) AS CUSTOMNO2, CORPID, ACCDATE, BSDATE, BSSTATUS, FEESTATUS, REMARK
    FROM op_aire
    UNION ALL
    SELECT BSNO, CAST(N'空运进口' AS nvarchar(200)) AS OPLBNAME, CUSTOMERNAME, CUSTNO, MBLNO, HBLNO, VESSEL, CAST(NULL AS nvarchar(200)) AS VOYNO, ETD, ETA, PORTLOAD, PORTDISCHARGE, INPUTBY, OP, SALE, CAST(NULL AS nvarchar(200)) AS DOC, CUSTSERVICE, CUSTOMNO, CAST(NULL AS nvarchar(200)) AS CUSTOMNO2, CORPID, ACCDATE, BSDATE, BSSTATUS, FEESTATUS, REMARK
    FROM op_airi
    UNION ALL
    SELECT BSNO, CAST(N'大宗散货' AS nvarchar(200)) AS OPLBNAME, CUSTOMERNAME, CUSTNO, MBLNO, HBLNO, CAST(NULL AS nvarchar(200)) AS VESSEL, CAST(NULL AS nvarchar(200)) AS VOYNO, ETD, ETA, PORTLOAD, PORTDISCHARGE, INPUTBY, OP, SALE, CAST(NULL AS nvarchar(200)) AS DOC, CAST(NULL AS nvarchar(200)) AS CUSTSERVICE, CAST(NULL AS nvarchar(200)) AS CUSTOMNO, CAST(NULL AS nvarchar(200)) AS CUSTOMNO2, CORPID, ACCDATE, BSDATE, BSSTATUS, FEESTATUS, REMARK
    FROM op_bulk
    UNION ALL
    SELECT BSNO, CAST(N'铁路运输' AS nvarchar(200)) AS OPLBNAME, CUSTOMERNAME, CUSTNO, MBLNO, HBLNO, CAST(NULL AS nvarchar(200)) AS VESSEL, CAST(NULL AS nvarchar(200)) AS VOYNO, CAST(NULL AS datetime) AS ETD, ETA, CAST(NULL AS nvarchar(200)) AS PORTLOAD, CAST(NULL AS nvarchar(200)) AS PORTDISCHARGE, INPUTBY, OP, SALE, DOC, CUSTSERVICE, CAST(NULL AS nvarchar(200)) AS CUSTOMNO, CAST(NULL AS nvarchar(200)) AS CUSTOMNO2, CORPID, ACCDATE, BSDATE, BSSTATUS, FEESTATUS, REMARK
    FROM op_railway
    UNION ALL
    SELECT BSNO, OPLBNAME, CUSTOMERNAME, CUSTNO, MBLNO, HBLNO, VESSEL, VOYNO, ETD, CAST(NULL AS datetime) AS ETA, PORTLOAD, PORTDISCHARGE, CAST(NULL AS nvarchar(200)) AS INPUTBY, OP, SALE, CAST(NULL AS nvarchar(200)) AS DOC, CUSTSERVICE, CAST(NULL AS nvarchar(200)) AS CUSTOMNO, CAST(NULL AS nvarchar(200)) AS CUSTOMNO2, CORPID, ACCDATE, BSDATE, BSSTATUS, FEESTATUS, REMARK
    FROM op_other
GO
