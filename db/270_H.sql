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
