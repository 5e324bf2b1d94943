-- Functions that the import trade contract list (Import/ImportTrade GetDataList_ALL) and its
-- siblings call. Fees of a contract are the ch_fee rows whose BSNO is the contract number
-- (FEETYPE 1 receivable, 2 payable); its cargo are the Import_Cargo rows of the contract.

-- dbo.trimtime: a datetime to the second (yyyy-MM-dd hh:mi:ss), the sibling of dbo.trimdate
-- that the lists use where the time of day is shown beside the day.
CREATE FUNCTION [dbo].[trimtime] (@date datetime)
RETURNS varchar(19)
AS
BEGIN
    RETURN CONVERT(varchar(19), @date, 120)
END
GO

-- The tax amount of a contract's cargo: the sum that its cargo's shares are divided by.
CREATE FUNCTION [dbo].[F_SumTaxAmount] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM(tax_Amount), 0) FROM Import_Cargo WHERE ContractNo = @ContractNo)
END
GO

-- One cargo's tax amount, and its contract's: the cargo's share of the contract's fees
-- (none where the contract's cargo have no amount, so that the share is none).
CREATE FUNCTION [dbo].[f_cargoamount] (@Cargo_Gid varchar(36))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT TOP 1 ISNULL(tax_Amount, 0) FROM Import_Cargo WHERE GID = @Cargo_Gid)
END
GO

CREATE FUNCTION [dbo].[f_mainamount] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN NULLIF(dbo.F_SumTaxAmount(@ContractNo), 0)
END
GO

-- The same by the amount to pay, which the balance is shared by.
CREATE FUNCTION [dbo].[f_cargoamount2] (@Cargo_Gid varchar(36))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT TOP 1 ISNULL(pay_Amount, 0) FROM Import_Cargo WHERE GID = @Cargo_Gid)
END
GO

CREATE FUNCTION [dbo].[f_mainamount2] (@ContractNo nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT NULLIF(SUM(pay_Amount), 0) FROM Import_Cargo WHERE ContractNo = @ContractNo)
END
GO

-- A contract's fees of one customer, currency and fee name: receivables less payables.
CREATE FUNCTION [dbo].[f_fee] (@BsNo nvarchar(200), @CustomerName nvarchar(200), @Currency nvarchar(200), @FeeName nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM(CASE FeeType WHEN 1 THEN Amount ELSE 0 - Amount END), 0) FROM ch_fee
        WHERE BsNo = @BsNo AND CustomerName = @CustomerName AND Currency = @Currency AND FeeName = @FeeName)
END
GO

-- A contract's fees of one side (1 receivable, 2 payable) and fee name ('*': every fee name).
CREATE FUNCTION [dbo].[F_GetFee] (@BsNo nvarchar(200), @FeeType int, @FeeName nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM(Amount), 0) FROM ch_fee
        WHERE BsNo = @BsNo AND FeeType = @FeeType AND (@FeeName = '*' OR FeeName = @FeeName))
END
GO

CREATE FUNCTION [dbo].[F_GetFee2] (@BsNo nvarchar(200), @FeeType int, @FeeName nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN dbo.F_GetFee(@BsNo, @FeeType, @FeeName)
END
GO

-- What of those fees is settled.
CREATE FUNCTION [dbo].[F_GetFee_sett] (@BsNo nvarchar(200), @FeeType int, @FeeName nvarchar(200))
RETURNS decimal(18,4)
AS
BEGIN
    RETURN (SELECT ISNULL(SUM(Settlement), 0) FROM ch_fee
        WHERE BsNo = @BsNo AND FeeType = @FeeType AND (@FeeName = '*' OR FeeName = @FeeName))
END
GO

-- The customers that a cargo is sold to (sales not cancelled), each once, joined by ','.
CREATE FUNCTION [dbo].[F_ImportTrade_SealInfo] (@Cargo_Gid varchar(36))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @info nvarchar(4000), @name nvarchar(200)
    SET @info = ''
    SET @name = ''
    WHILE 1 = 1
    BEGIN
        SET @name = (SELECT MIN(s.CUSTOMERNAME) FROM Import_Saledetail d JOIN Import_Sales s ON s.SALESNO = d.SALESNO
            WHERE d.CARGO_GID = @Cargo_Gid AND s.MAINSTATE IN (0, 1) AND s.CUSTOMERNAME > @name)
        IF @name IS NULL BREAK
        SET @info = CASE @info WHEN '' THEN @name ELSE @info + ',' + @name END
    END
    RETURN @info
END
GO

-- The delivery notes that take a cargo out, each once, joined by ','.
CREATE FUNCTION [dbo].[F_DeliveryInfo_2] (@Cargo_Gid varchar(36))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @info nvarchar(4000), @no nvarchar(200)
    SET @info = ''
    SET @no = ''
    WHILE 1 = 1
    BEGIN
        SET @no = (SELECT MIN(v.DELIVERYNO) FROM Import_Deliverydetail v JOIN Import_Saledetail d ON d.GID = v.SALEDETAIL_GID
            WHERE d.CARGO_GID = @Cargo_Gid AND v.DELIVERYNO > @no)
        IF @no IS NULL BREAK
        SET @info = CASE @info WHEN '' THEN @no ELSE @info + ',' + @no END
    END
    RETURN @info
END
GO

-- The companies that pay for a contract's goods: the customers of its prepayment, balance
-- and purchase fees, each once, joined by ','.
CREATE FUNCTION [dbo].[F_PayCompany] (@ContractNo nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @info nvarchar(4000), @name nvarchar(200)
    SET @info = ''
    SET @name = ''
    WHILE 1 = 1
    BEGIN
        SET @name = (SELECT MIN(CustomerName) FROM ch_fee
            WHERE BsNo = @ContractNo AND FeeName IN (N'预付款', N'尾款', N'购货款') AND CustomerName > @name)
        IF @name IS NULL BREAK
        SET @info = CASE @info WHEN '' THEN @name ELSE @info + ',' + @name END
    END
    RETURN @info
END
GO
