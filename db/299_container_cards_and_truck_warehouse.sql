-- MvcContainer, CommMng: the views and the procedure that the container business card and
-- the truck warehouse's booking read.

-- v_opctn_gain_sum: a container business card's fees summed (op_ctnbscard's GID is its fees' BSNO, as
-- the card's fee entry writes them), which the card's profit list (MsOpCtnBsCard GetDataFeeList)
-- reads: receivable (FeeType 1) and payable (2) in RMB and in USD, and the receivable split into the
-- container usage fee (XSF: 箱使费 and the agent's share of it, 箱使代理费, whose names start 箱使) and
-- every other fee (OT), with the container management fee (GXF: 管箱费, USD) and the D/O fee (HDF: 换单费,
-- RMB) that the list shows apart; fees not deleted.
CREATE VIEW [dbo].[v_opctn_gain_sum] AS
    SELECT F.BsNo AS BSNO
        , SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS RMBDR
        , SUM(CASE WHEN F.FeeType = 2 AND F.Currency = 'RMB' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS RMBCR
        , SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'USD' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS USDDR
        , SUM(CASE WHEN F.FeeType = 2 AND F.Currency = 'USD' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS USDCR
        , SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'USD' AND F.FeeName LIKE N'箱使%' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS XSFUSDDR
        , SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'RMB' AND F.FeeName LIKE N'箱使%' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS XSFRMBDR
        , SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'USD' AND ISNULL(F.FeeName, '') NOT LIKE N'箱使%' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS OTUSDDR
        , SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'RMB' AND ISNULL(F.FeeName, '') NOT LIKE N'箱使%' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS OTRMBDR
        , SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'USD' AND F.FeeName = N'管箱费' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS GXFUSDDR
        , SUM(CASE WHEN F.FeeType = 1 AND F.Currency = 'RMB' AND F.FeeName = N'换单费' THEN ISNULL(F.Amount, 0) ELSE 0 END) AS HDFRMBDR
    FROM ch_fee F
    WHERE ISNULL(F.ISDELETE, 0) = 0
    GROUP BY F.BsNo
GO

-- The seeded user sees every container business card (the card's lists read their range by this name;
-- the profit list asks it by the user's GID where the others give the operator's name, so without a
-- range it shows none).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('K3000000-0000-0000-0297-000000000001', 'modOpCtnBsCard', N'箱业务卡', '~/MvcContainer/MsOpCtnBsCard/Index', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('K3000000-0000-0000-0297-000000000002', 'U0000000-0000-0000-0000-000000000001', 'K3000000-0000-0000-0297-000000000001', 0, 0)
GO

-- V_op_bscard_All: the business bills that carry an insurance number (sea export, sea import, air
-- export), one row a bill with the particulars by the names that the container business card's bill
-- picker (MsOpCtnBsCard GetBsList, which finds a card's bill by its insurance number) reads.
CREATE VIEW [dbo].[V_op_bscard_All] AS
    SELECT BSNO AS 编号, CUSTNO AS 业务编号, CUSTOMERNAME AS 委托单位, ORDERNO AS 委托编号, ETD AS 开船日期, ETA AS 预抵日期, MBLNO AS 主提单号, AGENT AS 代理
        , PORTLOAD AS 装货港, PORTDISCHARGE AS 卸货港, INSURANCENO AS 保险单号, CAST(N'海运出口' AS nvarchar(200)) AS 业务类型, CORPID AS 分部
    FROM op_seae
    UNION ALL
    SELECT BSNO, CUSTNO, CUSTOMERNAME, ORDERNO, ETD, ETA, MBLNO, AGENT, PORTLOAD, PORTDISCHARGE, INSURANCENO, CAST(N'海运进口' AS nvarchar(200)), CORPID
    FROM op_zenmerio
    UNION ALL
    SELECT BSNO, CUSTNO, CUSTOMERNAME, ORDERNO, ETD, ETA, MBLNO, AGENT, PORTLOAD, PORTDISCHARGE, INSURANCENO, CAST(N'空运出口' AS nvarchar(200)), CORPID
    FROM op_aire
GO

-- sMsAccount: books a truck warehouse bill (CommMng/PubSys Account), by the kind the caller names:
-- 0 a parts receipt (tMsKfJhHead) and 1 a parts issue (tMsKfLyHead) get their booking date (JzDate, from
-- which on the stock that the issue screen offers counts them) and their lines go into the parts ledger
-- (tMsLsPluAcc: TzType the kind, JxFsCount the quantity in, or out as a negative, JxJcCount the part's
-- balance in its warehouse after it); 2 and 3 take a receipt's and an issue's booking back (the date
-- cleared, the ledger lines removed); 4 a tyre replacement, 5 a repair, 0115 a bulk dispatch, 0116 an
-- insurance bill and 0117 a short-haul bill get their booking date. A bill that is not there, one
-- already booked, or one taken back that was not booked is refused with a message.
CREATE PROCEDURE [dbo].[sMsAccount]
    @PS_BILLNO nvarchar(50),
    @PS_YWTYPE nvarchar(10),
    @PI_USERID nvarchar(36),
    @PS_USERCODE nvarchar(50),
    @PS_USERNAME nvarchar(50)
AS
BEGIN
    DECLARE @found int, @jzdate datetime
    SET @found = 0
    IF @PS_YWTYPE IN ('0', '2')
        SELECT @found = 1, @jzdate = JzDate FROM tMsKfJhHead WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE IN ('1', '3')
        SELECT @found = 1, @jzdate = JzDate FROM tMsKfLyHead WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE = '4'
        SELECT @found = 1, @jzdate = JzDate FROM tValreRelTyreRepHead WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE = '5'
        SELECT @found = 1, @jzdate = JzDate FROM tMsKfWxHead WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE = '0115'
        SELECT @found = 1, @jzdate = JzDate FROM tValreRelPcHead WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE = '0116'
        SELECT @found = 1, @jzdate = JzDate FROM tValreRelInsureHead WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE = '0117'
        SELECT @found = 1, @jzdate = JzDate FROM tValreRelDjHead WHERE BillNo = @PS_BILLNO
    ELSE
    BEGIN
        RAISERROR(N'未知的记账业务类型', 16, 1)
        RETURN
    END

    IF @found = 0
    BEGIN
        RAISERROR(N'单据不存在', 16, 1)
        RETURN
    END
    IF @PS_YWTYPE IN ('2', '3')
    BEGIN
        IF @jzdate IS NULL
        BEGIN
            RAISERROR(N'单据尚未记账', 16, 1)
            RETURN
        END
        IF @PS_YWTYPE = '2'
            UPDATE tMsKfJhHead SET JzDate = NULL WHERE BillNo = @PS_BILLNO
        ELSE
            UPDATE tMsKfLyHead SET JzDate = NULL WHERE BillNo = @PS_BILLNO
        DELETE FROM tMsLsPluAcc WHERE BillNo = @PS_BILLNO AND TzType = CASE @PS_YWTYPE WHEN '2' THEN '0' ELSE '1' END
        RETURN
    END
    IF @jzdate IS NOT NULL
    BEGIN
        RAISERROR(N'单据已经记账', 16, 1)
        RETURN
    END

    IF @PS_YWTYPE = '0'
    BEGIN
        UPDATE tMsKfJhHead SET JzDate = GETDATE() WHERE BillNo = @PS_BILLNO
        INSERT INTO tMsLsPluAcc (JzDate, UserCode, UserName, TzType, BillNo, OrgCode, PluCode, CkCode, JxFsCount, JxJcCount, Remark)
        SELECT H.JzDate, @PS_USERCODE, @PS_USERNAME, '0', H.BillNo, H.OrgCode, B.PluCode, H.CkCode, ISNULL(B.JhCount, 0)
            , ISNULL((SELECT SUM(A.JxFsCount) FROM tMsLsPluAcc A WHERE A.PluCode = B.PluCode AND ISNULL(A.CkCode, '') = ISNULL(H.CkCode, '')), 0)
              + (SELECT SUM(ISNULL(P.JhCount, 0)) FROM tMsKfJhBody P WHERE P.BillNo = B.BillNo AND P.PluCode = B.PluCode AND P.SerialNo <= B.SerialNo)
            , B.Remark
        FROM tMsKfJhBody B INNER JOIN tMsKfJhHead H ON H.BillNo = B.BillNo
        WHERE B.BillNo = @PS_BILLNO
    END
    ELSE IF @PS_YWTYPE = '1'
    BEGIN
        UPDATE tMsKfLyHead SET JzDate = GETDATE() WHERE BillNo = @PS_BILLNO
        INSERT INTO tMsLsPluAcc (JzDate, UserCode, UserName, TzType, BillNo, OrgCode, PluCode, CkCode, JxFsCount, JxJcCount, Remark)
        SELECT H.JzDate, @PS_USERCODE, @PS_USERNAME, '1', H.BillNo, H.OrgCode, B.PluCode, H.CkCode, -ISNULL(B.LyCount, 0)
            , ISNULL((SELECT SUM(A.JxFsCount) FROM tMsLsPluAcc A WHERE A.PluCode = B.PluCode AND ISNULL(A.CkCode, '') = ISNULL(H.CkCode, '')), 0)
              - (SELECT SUM(ISNULL(P.LyCount, 0)) FROM tMsKfLyBody P WHERE P.BillNo = B.BillNo AND P.PluCode = B.PluCode AND P.SerialNo <= B.SerialNo)
            , B.Remark
        FROM tMsKfLyBody B INNER JOIN tMsKfLyHead H ON H.BillNo = B.BillNo
        WHERE B.BillNo = @PS_BILLNO
    END
    ELSE IF @PS_YWTYPE = '4'
        UPDATE tValreRelTyreRepHead SET JzDate = GETDATE() WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE = '5'
        UPDATE tMsKfWxHead SET JzDate = GETDATE() WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE = '0115'
        UPDATE tValreRelPcHead SET JzDate = GETDATE() WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE = '0116'
        UPDATE tValreRelInsureHead SET JzDate = GETDATE() WHERE BillNo = @PS_BILLNO
    ELSE IF @PS_YWTYPE = '0117'
        UPDATE tValreRelDjHead SET JzDate = GETDATE() WHERE BillNo = @PS_BILLNO
END
GO
