-- Settlements, invoices, accounts, vouchers and cheques: the functions and the
-- procedures that change a bill's totals after its fees changed (the WebForms lists and the MVC
-- Account screens call the same ones).
--
-- A bill's lines are ch_fee_do rows under its BILLNO, one a fee (FEEID), CATEGORY telling the kind
-- of bill: 4 pay application, 5 receivable application, 6 invoice application, 7 invoice,
-- 8 settlement, 10 invoice write-off (ch_fee_invoicehexiao), 15 receipt process. A line's AMOUNT is
-- in the bill's currency (CURRENCY), ORIGAMOUNT in the fee's; DOAMOUNT is what a later bill (a
-- settlement of an application) took of it. A fee's own amounts (ch_fee.SETTLEMENT, ORDERAMOUNT,
-- INVOICE, ORDERINVOICE) are moved by the code itself; the procedures total the bill's head.

-- dbo.F_JSDH: the settlements that a receivable application (ch_fee_recvapplication.BILLNO) went
-- into, as the application list shows them: the settlement bill numbers, comma separated, that
-- ch_fee_do_payapplication links to the application (BILLNO = settlement, PAYBILLNO =
-- application), then those that ch_fee_settle_link links to it (SETTLEID = the settlement's GID,
-- RELATIONSUBID = the application's, as the WebForms settlements of an application record it),
-- deleted settlements left out; '' when none.
CREATE FUNCTION [dbo].[F_JSDH] (@BILLNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @Result nvarchar(4000)
    DECLARE @StlNo nvarchar(200)
    SET @Result = dbo.GetStlByPayNo(@BILLNO)
    SELECT @StlNo = MIN(s.BILLNO) FROM ch_fee_settle_link l INNER JOIN ch_fee_settlement s ON s.GID = l.SETTLEID
        WHERE l.RELATIONSUBID IN (SELECT GID FROM ch_fee_recvapplication WHERE BILLNO = @BILLNO) AND ISNULL(s.ISDELETE, 0) = 0
    WHILE @StlNo IS NOT NULL
    BEGIN
        SET @Result = @Result + (CASE WHEN @Result = '' THEN '' ELSE ',' END) + @StlNo
        SELECT @StlNo = MIN(s.BILLNO) FROM ch_fee_settle_link l INNER JOIN ch_fee_settlement s ON s.GID = l.SETTLEID
            WHERE l.RELATIONSUBID IN (SELECT GID FROM ch_fee_recvapplication WHERE BILLNO = @BILLNO) AND ISNULL(s.ISDELETE, 0) = 0 AND s.BILLNO > @StlNo
    END
    RETURN @Result
END
GO

-- dbo.F_SQDH: the applications that a settlement (ch_fee_settlement.BILLNO) settled, as the
-- settlement lists show them: the application bill numbers, comma separated, that
-- ch_fee_do_payapplication links to the settlement (BILLNO = settlement, PAYBILLNO = application);
-- '' when none.
CREATE FUNCTION [dbo].[F_SQDH] (@BILLNO nvarchar(200))
RETURNS nvarchar(4000)
AS
BEGIN
    DECLARE @Result nvarchar(4000)
    DECLARE @AppNo nvarchar(200)
    SET @Result = ''
    SELECT @AppNo = MIN(p.PAYBILLNO) FROM ch_fee_do_payapplication p WHERE p.BILLNO = @BILLNO
    WHILE @AppNo IS NOT NULL
    BEGIN
        SET @Result = @Result + (CASE WHEN @Result = '' THEN '' ELSE ',' END) + @AppNo
        SELECT @AppNo = MIN(p.PAYBILLNO) FROM ch_fee_do_payapplication p WHERE p.BILLNO = @BILLNO AND p.PAYBILLNO > @AppNo
    END
    RETURN @Result
END
GO

-- p_update_settlement: a settlement's totals after lines were added to it or taken off
-- (Chfee_settlement and Chfee_Foreignsettlement AddBill/AddDetail/DelBill): AMOUNTRMB and
-- AMOUNTUSD the sums of its RMB and its other-currency lines, AMOUNT their sum; a line of the
-- bill's own side (@billtype 1 receivable: FEETYPE 1; 2 payable: FEETYPE 2) counts plus, of the
-- other side minus.
CREATE PROCEDURE [dbo].[p_update_settlement]
    @con_no varchar(50),
    @billtype int = 1
AS
BEGIN
    SET NOCOUNT ON
    UPDATE ch_fee_Settlement
       SET AMOUNTRMB = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = @billtype THEN d.AMOUNT ELSE -d.AMOUNT END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY = 'RMB'), 0),
           AMOUNTUSD = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = @billtype THEN d.AMOUNT ELSE -d.AMOUNT END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY <> 'RMB'), 0)
     WHERE BILLNO = @con_no
    UPDATE ch_fee_Settlement SET AMOUNT = ISNULL(AMOUNTRMB, 0) + ISNULL(AMOUNTUSD, 0) WHERE BILLNO = @con_no
END
GO

-- p_update_settlement_recv: the same for a receipt process (Chfee_recvprocess, a settlement of
-- SETTLEMODE 5), whose lines are CATEGORY 15: it totals the head as p_update_settlement does.
CREATE PROCEDURE [dbo].[p_update_settlement_recv]
    @con_no varchar(50),
    @billtype int = 1
AS
BEGIN
    SET NOCOUNT ON
    EXEC dbo.p_update_settlement @con_no, @billtype
END
GO

-- p_del_stlfeedo: takes one line (@feedoid) off a settlement (ChsettlementDAL.DelFeeDo): its fee
-- (@feeid) gives back the settled amount in its own currency (ORIGAMOUNT) and its state goes back
-- as the code's cancels put it (9 settled, 8 part settled, else 0); the line goes.
CREATE PROCEDURE [dbo].[p_del_stlfeedo]
    @feedoid varchar(50),
    @feeid varchar(50)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @amount decimal(18,4)
    SELECT @amount = ISNULL(ORIGAMOUNT, AMOUNT) FROM ch_fee_do WHERE GID = @feedoid
    IF @amount IS NOT NULL
    BEGIN
        UPDATE ch_fee SET SETTLEMENT = ISNULL(SETTLEMENT, 0) - @amount WHERE GID = @feeid
        UPDATE ch_fee SET FEESTATUS = (CASE WHEN AMOUNT <> 0 AND AMOUNT = SETTLEMENT THEN 9
                                            WHEN AMOUNT <> 0 AND SETTLEMENT <> 0 THEN 8 ELSE 0 END)
         WHERE GID = @feeid
        DELETE FROM ch_fee_do WHERE GID = @feedoid
    END
END
GO

-- p_update_payapplycation: a pay application's totals (ch_fee_payapplication, by BILLNO) after
-- its lines or their settlements changed: AMOUNTRMB/AMOUNTUSD the sums of its RMB and other
-- lines (payable plus, receivable minus), SETTLERMB/SETTLEUSD what settlements took of them
-- (DOAMOUNT).
CREATE PROCEDURE [dbo].[p_update_payapplycation]
    @con_no varchar(50),
    @billtype int = 2
AS
BEGIN
    SET NOCOUNT ON
    UPDATE ch_fee_payapplication
       SET AMOUNTRMB = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = 1 THEN -d.AMOUNT ELSE d.AMOUNT END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY = 'RMB'), 0),
           AMOUNTUSD = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = 1 THEN -d.AMOUNT ELSE d.AMOUNT END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY <> 'RMB'), 0),
           SETTLERMB = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = 1 THEN -ISNULL(d.DOAMOUNT, 0) ELSE ISNULL(d.DOAMOUNT, 0) END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY = 'RMB'), 0),
           SETTLEUSD = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = 1 THEN -ISNULL(d.DOAMOUNT, 0) ELSE ISNULL(d.DOAMOUNT, 0) END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY <> 'RMB'), 0)
     WHERE BILLNO = @con_no
END
GO

-- p_update_recvapplycation: the same for a receivable application (ch_fee_recvapplication):
-- receivable lines plus, payable minus.
CREATE PROCEDURE [dbo].[p_update_recvapplycation]
    @con_no varchar(50)
AS
BEGIN
    SET NOCOUNT ON
    UPDATE ch_fee_recvapplication
       SET AMOUNTRMB = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = 2 THEN -d.AMOUNT ELSE d.AMOUNT END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY = 'RMB'), 0),
           AMOUNTUSD = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = 2 THEN -d.AMOUNT ELSE d.AMOUNT END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY <> 'RMB'), 0),
           SETTLERMB = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = 2 THEN -ISNULL(d.DOAMOUNT, 0) ELSE ISNULL(d.DOAMOUNT, 0) END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY = 'RMB'), 0),
           SETTLEUSD = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = 2 THEN -ISNULL(d.DOAMOUNT, 0) ELSE ISNULL(d.DOAMOUNT, 0) END) FROM ch_fee_do d
                               WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0 AND d.CURRENCY <> 'RMB'), 0)
     WHERE BILLNO = @con_no
END
GO

-- p_update_invapplycation: an invoice application's amount (ch_fee_invoiceapplication, by GID,
-- else by BILLNO): APPLYAMOUNT and FEEAMOUNT the sum of its lines in the application's currency.
CREATE PROCEDURE [dbo].[p_update_invapplycation]
    @con_no varchar(50),
    @con_gid varchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @amount decimal(18,4)
    SELECT @amount = ISNULL(SUM(d.AMOUNT), 0) FROM ch_fee_do d WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0
    UPDATE ch_fee_invoiceapplication SET APPLYAMOUNT = @amount, FEEAMOUNT = @amount
     WHERE BILLNO = @con_no OR GID = @con_gid
END
GO

-- p_update_invoice: an invoice's amount (ch_fee_invoice, by GID, else by BILLNO): AMOUNT and
-- FEEAMOUNT the sum of its lines in the invoice's currency, a payable fee (FEETYPE 2) taken off, as
-- AddBill's goods line nets them.
CREATE PROCEDURE [dbo].[p_update_invoice]
    @con_no varchar(50),
    @con_gid varchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @amount decimal(18,4)
    SELECT @amount = ISNULL(SUM(CASE WHEN d.FEETYPE = 2 THEN -d.AMOUNT ELSE d.AMOUNT END), 0) FROM ch_fee_do d WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0
    UPDATE ch_fee_invoice SET AMOUNT = @amount, FEEAMOUNT = @amount
     WHERE BILLNO = @con_no OR GID = @con_gid
END
GO

-- p_update_Invoicehexiao: an invoice write-off's amount (ch_fee_invoicehexiao, by BILLNO): the
-- sum of its lines, which ChinvoicehexiaoDAL adds to ch_fee_do_invoice (payable plus, receivable minus).
CREATE PROCEDURE [dbo].[p_update_Invoicehexiao]
    @con_no varchar(50)
AS
BEGIN
    SET NOCOUNT ON
    UPDATE ch_fee_invoicehexiao
       SET AMOUNT = ISNULL((SELECT SUM(CASE WHEN d.FEETYPE = 1 THEN -d.AMOUNT ELSE d.AMOUNT END) FROM ch_fee_do_invoice d
                            WHERE d.BILLNO = @con_no AND ISNULL(d.ISDELETED, 0) = 0), 0)
     WHERE BILLNO = @con_no
END
GO

-- p_update_BalApp: a balance application's totals (ch_fee_balapplication, by BILLNO): the sums of
-- the write-offs under it (ch_fee_invoicehexiao.BALBILLNO), RMB and other currencies apart.
CREATE PROCEDURE [dbo].[p_update_BalApp]
    @con_no varchar(50)
AS
BEGIN
    SET NOCOUNT ON
    UPDATE ch_fee_balapplication
       SET AMOUNTRMB = ISNULL((SELECT SUM(h.AMOUNT) FROM ch_fee_invoicehexiao h WHERE h.BALBILLNO = @con_no AND h.CURR = 'RMB'), 0),
           AMOUNTUSD = ISNULL((SELECT SUM(h.AMOUNT) FROM ch_fee_invoicehexiao h WHERE h.BALBILLNO = @con_no AND h.CURR <> 'RMB'), 0)
     WHERE BILLNO = @con_no
END
GO

-- The client registrations (eb_custreg) that Accounts/ClientSignInAuditing.aspx reads when it
-- makes a registered client a customer: the business licence number, order number and unit price.
ALTER TABLE [dbo].[eb_custreg] ADD [REGISTRATIONNO] nvarchar(200) NULL, [ORDERNO] nvarchar(200) NULL, [UNITPRICE] nvarchar(200) NULL
GO

-- The seeded user's rights over the invoice application, invoice, receivable settlement and cheque
-- screens and the fee choosing of the pay and receivable settlement, the pay application, the
-- invoice application and the direct invoice (ImportFee) (visible and operate range 0 = all, as 050
-- grants the CRM lists), which their delete, void and rights checks and the ticking or changing of
-- a single bill read.
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000001', 'modInvoiceAppList', N'发票申请', '~/Invoice/InvoiceApplicationList.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000002', 'modInvoiceManagement', N'开票', '~/Invoice/InvoiceMakeOutList.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000003', 'modRecvSettleAppList', N'收费申请', '~/Settlements/RecvSettleApplication.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000004', 'modRecvSettleList', N'收费结算', '~/Settlements/Settlement.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000005', 'modChequeManagement', N'支票管理', '~/cheque/ChCheckList.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000006', 'modChequeAppList', N'支票申请', '~/cheque/ChCheckList.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000007', 'modPaySettlementSearch', N'付费结算选择费用', '~/Settlements/CommonSettlement.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000011', 'modInvoiceAppSearch', N'发票申请选择费用', '~/Invoice/CommonInvoiceApplication.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000012', 'modRecvSettleSearch', N'收费结算选择费用', '~/Settlements/CommonSettlement.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000013', 'modPaySettleAppSearch', N'付费申请选择费用', '~/Settlements/CommonPaySettleApplication.aspx', 0)
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0033-000000000014', 'modInvoiceImport', N'直接开票选择费用', '~/Invoice/ImportFee.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  SELECT 'DG' + SUBSTRING(GID, 3, 34), 'U0000000-0000-0000-0000-000000000001', GID, 0, 0 FROM user_authority_info WHERE GID LIKE 'DK000000-0000-0000-0033-%'
GO

-- The receivable application's fee choosing (modRecvSettleAppSearch): operate range 0 = all, which the
-- ticking of a single bill needs (SettlementGridSourceApp; its range check ignores the range itself),
-- and visible range 3, which both readers take as the user's own bills: the WebForms screens
-- (UserAuthorityManage: 0 all, 1 branch, 2 department, 3 own, 4 none) and the Account receipt
-- application (ChrecvapplicationDAL: 0 all, 1 company, 2 department, 3 group = own, 4 own, its
-- default when the right is missing), whose lists range 0 would widen to every user's bills.
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('DK000000-0000-0000-0034-000000000001', 'modRecvSettleAppSearch', N'收费申请选择费用', '~/Settlements/CommonRecvSettleApplication.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE)
  VALUES ('DG000000-0000-0000-0034-000000000001', 'U0000000-0000-0000-0000-000000000001', 'DK000000-0000-0000-0034-000000000001', 3, 0)
GO

-- The voucher screens' sources (CW/): a view a kind of bill that a voucher can be made from, with
-- the columns their callers group and filter by.
-- VW_ch_fee_settlement_do: the lines of the settlements (GID the line, GID_S its settlement), with
-- the settlement's customer, settle type and bank accounts, and the bill each line's fee is on.
CREATE VIEW [dbo].[VW_ch_fee_settlement_do] AS
    SELECT d.GID, s.GID AS GID_S, s.BILLNO, d.FEETYPE, s.SETTLETYPE, s.CUSTOMERNAME, d.EXCHANGERATE, d.CURRENCY, d.AMOUNT,
           s.ACCOUNTRMB, s.ACCOUNTUSD, s.VOUNO, d.BSNO, d.FEEID, d.FEENAME, b.CUSTNO, b.MBLNO, b.VESSEL, b.VOYNO, b.OPLBNAME
    FROM ch_fee_Settlement s
    INNER JOIN ch_fee_do d ON d.BILLNO = s.BILLNO AND ISNULL(d.ISDELETED, 0) = 0
    LEFT JOIN VW_Settlement b ON b.BSNO = d.BSNO
    WHERE ISNULL(s.ISDELETE, 0) = 0
GO

-- VW_ch_fee_op: the fees of the business bills (BSNO), with the bill's particulars.
CREATE VIEW [dbo].[VW_ch_fee_op] AS
    SELECT f.GID, f.BSNO, f.FEETYPE, f.FEENAME, f.CUSTOMERNAME, f.CURRENCY, ISNULL(f.EXCHANGERATE, 1) AS EXCHANGERATE, f.AMOUNT,
           f.ISADVANCEDPAY, f.ISVOU, f.VOUCHERNO, b.CUSTNO, b.MBLNO, b.VESSEL, b.VOYNO, b.OPLBNAME
    FROM ch_fee f
    INNER JOIN VW_Settlement b ON b.BSNO = f.BSNO
    WHERE ISNULL(f.ISDELETE, 0) = 0
GO

-- VW_ch_fee_invoice: the fees of the invoices, each fee of an invoice (ch_fee_do rows of its
-- BILLNO) with the invoice's GID, number and voucher numbers, the customer's financial codes, the
-- fee's currency, amount, rate and tax, and its business's bill number, kind (OPLBNAME, and
-- OPLBNAME_HD as the WebForms voucher page names it), sales and the sales' department (read by the
-- WebForms voucher pages and MsCwVouchersGlInvoice).
CREATE VIEW [dbo].[VW_ch_fee_invoice] AS
SELECT i.GID, i.BILLNO, i.INVOICENO, i.VOUNO, i.VOUCHERNO, i.INVOICEMAKETIME, i.COMPANYID, i.CUSTOMERNAME, i.INVOICECUSTNAME,
       (SELECT TOP 1 c.FAPCODE FROM info_client c WHERE c.SHORTNAME = i.CUSTOMERNAME) AS FAPCODE,
       (SELECT TOP 1 c.FARCODE FROM info_client c WHERE c.SHORTNAME = i.CUSTOMERNAME) AS FARCODE,
       d.bsno AS BSNO, d.feeid AS FEEID, d.feename AS FEENAME, ISNULL(d.CURRENCY, f.Currency) AS CURRENCY,
       ISNULL(d.AMOUNT, 0) AS AMOUNT, ISNULL(d.EXCHANGERATE, ISNULL(f.ExChangerate, 1)) AS EXCHANGERATE, ISNULL(f.TAX, 0) AS TAX,
       b.MBLNO, b.OPLBNAME, b.OPLBNAME AS OPLBNAME_HD, b.SALE,
       DEPTGID = (SELECT TOP 1 ub.DEPTGID FROM user_baseinfo ub JOIN [user] u ON u.GID = ub.USERID WHERE u.SHOWNAME = b.SALE)
  FROM ch_fee_invoice i
  JOIN ch_fee_do d ON d.BILLNO = i.BILLNO AND ISNULL(d.ISDELETED, 0) = 0
  LEFT JOIN ch_fee f ON f.GId = d.feeid
  LEFT JOIN v_op_bill b ON b.BSNO = d.bsno
 WHERE ISNULL(i.ISDELETE, 0) = 0
GO

-- VW_cw_vouchers: the vouchers with their totals, the foreign-currency amounts and the local
-- amounts of the foreign-currency items summed from their items.
CREATE VIEW [dbo].[VW_cw_vouchers] AS
    SELECT v.ORDNO, v.ISEXPORT, v.VOUALLNO, v.VOUDATE, v.ACCYEAR, v.ACCMONTH, v.VOUNO, v.PREPARED, v.VKNO, v.AMTDR, v.AMTCR, v.ISDELETE, v.ISCHECKED, v.VOUPROP,
           ISNULL((SELECT SUM(ISNULL(i.FCYDR, 0)) FROM cw_vouitems i WHERE i.ORDNO = v.ORDNO), 0) AS FCYDR,
           ISNULL((SELECT SUM(ISNULL(i.FCYCR, 0)) FROM cw_vouitems i WHERE i.ORDNO = v.ORDNO), 0) AS FCYCR,
           ISNULL((SELECT SUM(ISNULL(i.AMTDR, 0)) FROM cw_vouitems i WHERE i.ORDNO = v.ORDNO AND i.ISFCY = 1), 0) AS AMTFCYDR,
           ISNULL((SELECT SUM(ISNULL(i.AMTCR, 0)) FROM cw_vouitems i WHERE i.ORDNO = v.ORDNO AND i.ISFCY = 1), 0) AS AMTFCYCR
    FROM cw_vouchers v
GO

-- The fee items (XML) of an invoice application, which the invoice made out from it copies and
-- Invoice/InvoiceMakeOutEdit.aspx lists; an invoice's own list of fee items is as long.
ALTER TABLE [dbo].[ch_fee_invoiceapplication] ADD [FEEITEM] nvarchar(max) NULL
GO
ALTER TABLE [dbo].[ch_fee_invoice] ALTER COLUMN [FEEITEM] nvarchar(max) NULL
GO

-- The accounts that an invoice's voucher (CW/CwVouchersAddingInvoice.aspx) posts to, which it asks
-- for before it makes one: main business income and its foreign-currency account, the tax accounts
-- (AABWI, AMFCI), and the invoiced receivable in local and foreign currency (AMAR, AMARFC, which no
-- screen of the program sets); and the number of attachments a voucher counts.
UPDATE cw_design SET MBINCOME = '6001', TMFCI = '600101', AMAR = '1122', AMARFC = '112201', AABWI = '222101', AMFCI = '222102', AFFIXNO = 1
 WHERE GID = 'W0000000-0000-0000-0023-000000000001'
GO

-- A voucher's quantity flag (cw_vouchers.QTY) is text, as the voucher screens write and read it
-- (CW/CwVouchersAddDo.aspx opened for a voucher, MsCwVouchers).
ALTER TABLE [dbo].[cw_vouchers] ALTER COLUMN [QTY] nvarchar(200) NULL
GO

-- An unsaved pay settlement's kind, status and type (run_fee_settlement) are numbers, as
-- Settlements/DoPaySettlement.aspx writes them and reads them back when it posts the settlement.
ALTER TABLE [dbo].[run_fee_settlement] ALTER COLUMN [BILLSTATUS] int NULL
GO
ALTER TABLE [dbo].[run_fee_settlement] ALTER COLUMN [BILLTYPE] int NULL
GO
ALTER TABLE [dbo].[run_fee_settlement] ALTER COLUMN [TYPE] int NULL
GO
