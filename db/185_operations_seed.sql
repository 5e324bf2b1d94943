-- The business screens' seed: the seeded user's data ranges on the operation lists
-- (VW_User_Authority of 180_data_ranges.sql: 0 all), and the numbering of the sea export bills
-- (company DEMO's rule for 海运出口 → bill type 0101: SE + yyyyMM of the accounting period + 4 digits).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('H0000000-0000-0000-0002-000000000001', 'modOrderManagement', N'海运出口', '~/MvcShipping/MsOpSeae/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('H0000000-0000-0000-0002-000000000002', 'modOpAireList', N'空运出口', '~/MvcShipping/MsOpAire/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('H0000000-0000-0000-0002-000000000003', 'modOpAirnList', N'国内空运', '~/MvcShipping/MsOpAirn/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('H0000000-0000-0000-0002-000000000007', 'modSeaImportList', N'海运进口', '~/MvcShipping/MsOpZenmerio/Index', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('H0000000-0000-0000-0002-000000000004', 'modchfeeSum', N'费用', '~/MvcShipping/MsChFee/Index', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  SELECT NEWID(), 'U0000000-0000-0000-0000-000000000001', GID, 0, 0 FROM user_authority_info WHERE GID LIKE 'H0000000-0000-0000-0002-%'
GO

INSERT INTO tSysBillType (GID, BillCode, BillName, IsRule, SerialLen, IsPrefix, PrefixNo, IsDate, DateFmt, MaxSerial, BillHeadTbl, NoLength, PrefixLen) VALUES ('Y0000000-0000-0000-0000-000000000101', '0101', N'海运出口', 1, 4, 1, 'SE', 1, 'YYYYMM', 0, 'op_seae', 12, 2)
INSERT INTO sys_billno_set (GID, COMPANYID, OPLBNAME, RULEBLNO, RULEDATETYPE, BILLTYPE, ISEDIT) VALUES ('Z0000000-0000-0000-0000-000000000101', 'C0000000-0000-0000-0000-000000000001', N'海运出口', '', N'会计期间', '0101', 0)
GO

-- The fees' ranges on the sea export bill (receivable, payable): all.
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('H0000000-0000-0000-0002-000000000005', 'modRecvFeeManagement', N'海运出口应收费用', '', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('H0000000-0000-0000-0002-000000000006', 'modPayFeeManagement', N'海运出口应付费用', '', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  SELECT NEWID(), 'U0000000-0000-0000-0000-000000000001', GID, 0, 0 FROM user_authority_info WHERE GID IN ('H0000000-0000-0000-0002-000000000005', 'H0000000-0000-0000-0002-000000000006')
GO

-- p_op_gain: after a bill's fees change (MsChFeeDAL.p_op_gain), its row in fee_gain again holds
-- the totals of its receivable (FeeType 1, DR) and payable (2, CR) fees by currency, in RMB at
-- each fee's rate (TTL), and the profits (DR less CR).
CREATE PROCEDURE [dbo].[p_op_gain]
    @con_no nvarchar(200),
    @userid varchar(36)
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM fee_gain WHERE BsNo = @con_no
    INSERT INTO fee_gain (GId, BsNo, RMBDR, USDDR, OTDR, DRTTL, RMBCR, USDCR, OTCR, CRTTL, RMBPROFIT, USDPROFIT, OTPROFIT, TTLPROFIT, CREATEUSER, CREATETIME)
    SELECT NEWID(), @con_no, RMBDR, USDDR, OTDR, DRTTL, RMBCR, USDCR, OTCR, CRTTL, RMBDR - RMBCR, USDDR - USDCR, OTDR - OTCR, DRTTL - CRTTL, @userid, GETDATE()
      FROM (SELECT
            ISNULL(SUM(CASE WHEN FeeType = 1 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END), 0) AS RMBDR,
            ISNULL(SUM(CASE WHEN FeeType = 1 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END), 0) AS USDDR,
            ISNULL(SUM(CASE WHEN FeeType = 1 AND Currency NOT IN ('RMB', 'USD') THEN ISNULL(Amount, 0) ELSE 0 END), 0) AS OTDR,
            ISNULL(SUM(CASE WHEN FeeType = 1 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END), 0) AS DRTTL,
            ISNULL(SUM(CASE WHEN FeeType = 2 AND Currency = 'RMB' THEN ISNULL(Amount, 0) ELSE 0 END), 0) AS RMBCR,
            ISNULL(SUM(CASE WHEN FeeType = 2 AND Currency = 'USD' THEN ISNULL(Amount, 0) ELSE 0 END), 0) AS USDCR,
            ISNULL(SUM(CASE WHEN FeeType = 2 AND Currency NOT IN ('RMB', 'USD') THEN ISNULL(Amount, 0) ELSE 0 END), 0) AS OTCR,
            ISNULL(SUM(CASE WHEN FeeType = 2 THEN ISNULL(Amount, 0) * ISNULL(ExChangerate, 0) ELSE 0 END), 0) AS CRTTL
              FROM ch_fee WHERE BsNo = @con_no) T
END
GO
