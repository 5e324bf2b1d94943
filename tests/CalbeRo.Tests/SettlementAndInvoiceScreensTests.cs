/*
 * Drives the finance screens of the running web application (settlements, receivable and pay
 * applications, invoices, received amounts, cheques, vouchers, account and client sign-in pages)
 * through WebSession, and checks both what the pages and grid sources answer and what rows they
 * leave in the database. Each test first seeds the rows it needs with direct SQL through the small
 * Add helpers, then calls pages, grid-source handles or form post-backs in the order a user's
 * browser would. The fee-choosing helpers (ChooseBills, TickABill, ChangeAndUntickAFee) replay a
 * choosing page's script calls against session caches named from one prefix plus a letter, and the
 * next screen is then opened with the posted cache's name. Grid answers are compared as whole
 * strings or prefixes, so their column order, four-decimal amounts and unpadded time format are
 * part of what is checked. Tests that make customers or workflows that other screens would list
 * remove those rows again at the end.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The WebForms settlements, applications, invoices, accounts, vouchers and cheques.</summary>
    public class SettlementAndInvoiceScreensTests
    {
        /// <summary>
        /// The GID every seeded settlement, application, invoice and cheque names as its user; the
        /// grids show it as the admin's display name, which is why the expected rows carry that
        /// name rather than this GID.
        /// </summary>
        private const string Admin = "U0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Grid sources read their filters from one JSON object in the search parameter; escaping
        /// it keeps its quotes, braces and Chinese text intact in the query string, so a filter
        /// such as the bill number or the customer arrives unchanged.
        /// </summary>
        private static string Search(string json)
        {
            return "&search=" + Uri.EscapeDataString(json);
        }

        /// <summary>The file an export answered with, without the page's markup that follows it.</summary>
        private static string File(string response)
        {
            // An export answers with the file's text first and the page's markup after it. IndexOf
            // gives -1 when no markup follows, 0 when the answer is only markup, and the file's
            // length otherwise.
            int page = response.IndexOf("<!DOCTYPE", StringComparison.Ordinal);
            // A 0 here would mean the export put nothing before the page, so the assert fails
            // rather than returning an empty file for the caller's Contains check.
            Assert.NotEqual(0, page);
            // With a positive index only the text before the markup is kept; with -1 the whole
            // answer is the file and comes back as it is.
            return page > 0 ? response.Substring(0, page) : response;
        }

        /// <summary>Opens a screen from the main menu as a user does and returns its page.</summary>
        private static string Open(WebSession web, string screen)
        {
            // Checking the main menu first proves the screen is reachable from it, not only by its
            // address; the same relative path must appear in Default.aspx's markup.
            Assert.Contains(screen, web.Get("Default.aspx"));
            // The caller gets the page's markup, which later post-backs reuse for their view state
            // and which the tests search for the grid-source handles the page's script calls.
            return web.Get(screen);
        }

        /// <summary>
        /// Seeds a settlement at status 1, mode 2 and type 3 with 200 RMB and no USD, settled by
        /// Admin and not deleted; the list tests expect these codes back as the status, mode and
        /// type labels in their rows.
        /// </summary>
        private static string AddSettlement(string billno, string remark)
        {
            // A fresh GID is returned so the caller can match the row's id in the grid answer and
            // pass it to handles that take the settlement's id.
            string gid = Guid.NewGuid().ToString();
            // The remark is the last visible cell of the settlement lists, so the caller passes a
            // text it can look for in the row.
            WebSession.Execute("INSERT INTO ch_fee_settlement (GID, BILLNO, BILLSTATUS, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTUSD, AMOUNTRMB, SETTLEUSER, SETTLETIME, REMARK, ISDELETE) "
                + "VALUES (@p0, @p1, 1, 2, N'青岛船代', 3, 0, 200, @p2, '2026-04-01', @p3, 0)", gid, billno, Admin, remark);
            // Only the GID is returned; the bill number stays with the caller, which chose it.
            return gid;
        }

        /// <summary>
        /// Seeds one fee on a bill: feetype 1 is the receivable side and 2 the payable side in the
        /// totals the tests check, amount is the fee and settled its SETTLEMENT.
        /// </summary>
        private static string AddFee(string bsno, int feetype, decimal amount, decimal settled)
        {
            // The fee's GID is what bill lines point at through FEEID and what the MVC posts send
            // as CH_ID.
            string fee = Guid.NewGuid().ToString();
            // FEESTATUS follows the settled amount: 0 for an open fee, 9 for one already settled,
            // the two states the settlement tests read back; ORDERAMOUNT, INVOICE and ORDERINVOICE
            // are not named, so callers that need them set them themselves.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, FEESTATUS) VALUES (@p0, @p1, @p2, N'海运费', N'青岛船代', 'RMB', @p3, @p4, @p5)",
                fee, bsno, feetype, amount, settled, settled == 0 ? 0 : 9);
            // Returned so the caller can read the fee back after a settlement or a cancel changes
            // its SETTLEMENT and FEESTATUS.
            return fee;
        }

        /// <summary>A sea export bill (op_seae) under its number, with one fee of the kind given on it.</summary>
        private static string AddBillFee(string bsno, int feetype, decimal amount)
        {
            // The bill's MBLNO and HBLNO are "M" and "H" before its number, the values the bill
            // lists and edit pages are expected to show for it.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, N'青岛船代', @p1, @p2)", bsno, "M" + bsno, "H" + bsno);
            // The fee is added open, settled 0, so a later line or settlement is what moves it.
            return AddFee(bsno, feetype, amount, 0);
        }

        /// <summary>A line of a bill (ch_fee_do) of the category given, for the fee given.</summary>
        private static string AddLine(string billno, string bsno, string fee, int feetype, decimal amount, decimal done, int category)
        {
            // Lines carry their own GID; the tests look them up by BILLNO and FEEID rather than by
            // this value, except where a page needs the line's id.
            string gid = Guid.NewGuid().ToString();
            // AMOUNT also fills ORIGAMOUNT, and done goes to DOAMOUNT. In this file category ties
            // the line to a kind of bill: 4 pay applications, 5 receivable applications, 6 invoice
            // applications, 7 invoices and 8 settlements.
            WebSession.Execute("INSERT INTO ch_fee_do (GID, BILLNO, BSNO, FEEID, FEENAME, FEETYPE, CUSTOMERNAME, CURRENCY, AMOUNT, DOAMOUNT, ORIGAMOUNT, CATEGORY, ISDELETED) "
                + "VALUES (@p0, @p1, @p2, @p3, N'海运费', @p4, N'青岛船代', 'RMB', @p5, @p6, @p5, @p7, 0)", gid, billno, bsno, fee, feetype, amount, done, category);
            // Returned for tests that need the line itself, such as a delete that names it.
            return gid;
        }

        // Settlements/PaySettlement.aspx with its grid source RecvSettlementGridSource.aspx
        [Fact]
        public void PaySettlementListFindsABillExportsItAndItsCancelGivesTheFeeBack()
        {
            // The admin session is the one whose rights open every screen checked here.
            var web = WebSession.Admin();
            // The page is kept because the Excel export later posts back on it.
            string page = Open(web, "Settlements/PaySettlement.aspx");
            // The page's script must ask this source for its list, so the handle name is checked
            // in its markup.
            Assert.Contains("RecvSettlementGridSource.aspx?handle=paysettlelist", page);
            // The remark is set to a text the expected row ends with.
            string billno = WebSession.Unique("CRP"), gid = AddSettlement(billno, "付费结算");
            // The fee is seeded fully settled, 200 of 200, so the cancel below has something to
            // give back.
            string fee = AddFee(billno, 2, 200, 200);
            // A settlement line of category 8 ties the fee to the settlement's bill number; AddFee
            // put the fee under the same number as its BSNO.
            WebSession.Execute("INSERT INTO ch_fee_do (GID, BILLNO, FEEID, AMOUNT, DOAMOUNT, CATEGORY) VALUES (@p0, @p1, @p2, 200, 200, 8)", Guid.NewGuid().ToString(), billno, fee);

            // One address is reused for the list before and after the cancel, filtered to this
            // bill's number.
            string grid = "Settlements/RecvSettlementGridSource.aspx?handle=paysettlelist&cur_page=1&show_page=30" + Search("{\"no\":\"" + billno + "\"}");
            // The whole row is compared: the check box's 0, the bill number, status 1, mode 2 and
            // type 3 shown as labels, the two empty cells, USD then RMB with four decimals, the
            // user's display name, the settle time printed without leading zeros, and the remark.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + billno + "\",\"锁定\",\"自由\",\"青岛船代\",\"电汇\",\"\",\"\",\"0.0000\",\"200.0000\",\"管理员\",\"2026-4-1 0:00:00\",\"付费结算\"]}]}", web.Data(grid));
            // The page count for the same bill with an amount range of 100 to 300 is 1, because
            // the settlement's 200 lies inside the range.
            Assert.Equal("1", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=paysettlelistpage&show_page=30" + Search("{\"no\":\"" + billno + "\",\"amount1\":\"100\",\"amount2\":\"300\"}")));
            // With only a lower bound of 300 the count falls to 0: 200 is below it, so amount1
            // works as the minimum.
            Assert.Equal("0", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=paysettlelistpage&show_page=30" + Search("{\"no\":\"" + billno + "\",\"amount1\":\"300\"}")));

            // The excel handle answers with the SQL of the filtered list rather than a file; the
            // page takes that SQL back in hdSQL to build the file.
            string sql = web.Data("Settlements/RecvSettlementGridSource.aspx?handle=paysettlelistexcel" + Search("{\"no\":\"" + billno + "\"}"));
            // The post-back posts the SQL, the columns to export and an image button's click
            // coordinates, which is how a WebForms image button reports that it was pressed.
            string excel = web.PostBack("Settlements/PaySettlement.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "hdSQL", sql }, { "hdNAMES", "BILLNO,BILLSTATUS" }, { "ibExcel.x", "1" }, { "ibExcel.y", "1" } });
            // File cuts the page's markup off, so the bill number must be in the exported part
            // itself.
            Assert.Contains(billno, File(excel));

            // Cancelling answers 1 for a settlement that exists.
            Assert.Equal("1", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=cancelpaysettle&paysettleid=" + gid));
            // The cancel gives the fee its settled amount back: SETTLEMENT goes from 200 to 0.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0", fee)));
            // The cancelled settlement no longer appears in the list it was found in.
            Assert.Equal("{rows:[]}", web.Data(grid));
        }
    
        // Settlements/RecvSettleApplication.aspx with RecvSettlementGridSource.aspx (the list) and
        // RecvSettleApplicationGridSource.aspx (the bills and fees of an application)
        [Fact]
        public void RecvApplicationListShowsAnApplicationWithItsBillsAndFees()
        {
            // The application list's page must ask RecvSettlementGridSource.aspx for the recvapp
            // handle, the list checked below.
            var web = WebSession.Admin();
            Assert.Contains("RecvSettlementGridSource.aspx?handle=recvapp", Open(web, "Settlements/RecvSettleApplication.aspx"));
            // Three values: the application's number, the bill its line is on, and the
            // application's GID that the list row carries as its id.
            string billno = WebSession.Unique("AC"), bsno = WebSession.Unique("BS"), gid = Guid.NewGuid().ToString();
            // A receivable fee of 500 on a new sea export bill.
            string fee = AddBillFee(bsno, 1, 500);
            // A line of category 5, the receivable application kind, puts the fee under the
            // application's number with nothing settled yet.
            AddLine(billno, bsno, fee, 1, 500, 0, 5);
            // BILLSTATUS is written as text here, as in AddRecvApplication, and the amounts are 0
            // USD and 500 RMB, the two amount cells the row shows.
            WebSession.Execute("INSERT INTO ch_fee_recvapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, AMOUNTUSD, AMOUNTRMB, APPLICANT, APPLYTIME, REMARK, ISDELETE) "
                + "VALUES (@p0, @p1, '0', N'青岛船代', 0, 500, @p2, '2026-04-02', N'收费申请', 0)", gid, billno, Admin);

            // Filtered to this application's number, so only its row comes back.
            string list = web.Data("Settlements/RecvSettlementGridSource.aspx?handle=recvapp&cur_page=1&show_page=30" + Search("{\"no\":\"" + billno + "\"}"));
            // The row's start is compared separately from its end because the cells between them
            // are not fixed by this test.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + billno + "\",", list);
            // The row ends with the customer, the amounts, the applicant's display name, the apply
            // time, an empty cell, the remark, and op_seae, the table AddBillFee put the line's
            // bill in.
            Assert.Contains("\"青岛船代\",\"0.0000\",\"500.0000\",\"管理员\",\"2026-4-2 0:00:00\",\"\",\"收费申请\",\"op_seae\"]}]}", list);
            // The count handle agrees with the list: one page for one row.
            Assert.Equal("1", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=recvapppage&show_page=30" + Search("{\"no\":\"" + billno + "\"}")));

            // The application's bills are keyed by BSNO and show customer, MBLNO and HBLNO, as
            // AddBillFee made them.
            Assert.Equal("{rows:[{id:\"" + bsno + "\",data:[\"0\",\"青岛船代\",\"M" + bsno + "\",\"H" + bsno + "\"]}]}",
                web.Data("Settlements/RecvSettleApplicationGridSource.aspx?handle=recvapporderlist&billno=" + billno));
            // The fees of one bill of the application are asked for by both its number and the
            // bill's BSNO; the row is the fee's GID.
            Assert.StartsWith("{rows:[{id:\"" + fee + "\",data:[\"0\",", web.Data("Settlements/RecvSettleApplicationGridSource.aspx?handle=recvappfeelist&billno=" + billno + "&bsno=" + bsno));

            // An application at status 0 answers 0 to issettled; an application that has been
            // settled answers 1, as a later test shows.
            Assert.Equal("0", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=issettled&billno=" + billno));
        }
    
        /// <summary>A user of company DEMO who may sign in, with the password given.</summary>
        private static string AddUser(string code, string password)
        {
            // The new user's GID is used for its base info, its company link and its attribute
            // row.
            string gid = Guid.NewGuid().ToString();
            // USERNAME and CODENAME are both the code the test signs in with, and the password is
            // stored as given, which the change-password tests read back as plain text.
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, @p2, N'结算员')", gid, code, password);
            // The user's base info names a company and a department.
            WebSession.Execute("INSERT INTO user_baseinfo (GID, USERID, COMPANYNAME, DEPTNAME) VALUES (@p0, @p1, N'演示公司', N'操作部')", Guid.NewGuid().ToString(), gid);
            // Links the user to the company whose code the tests sign in with.
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", gid);
            // One attribute row with value true; the summary above counts it among what lets this
            // user sign in.
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, 'A0000000-0000-0000-0000-000000000001', 'true')", Guid.NewGuid().ToString(), gid);
            // Returned so tests can read the user's PASSWORD row back by GID.
            return gid;
        }

        // Accounts/ChangePassWord.aspx with Accounts/AccountService.aspx (the check of the old password)
        [Fact]
        public void ChangePasswordChecksTheOldOneAndSavesTheNewOne()
        {
            // The admin's own session checks the page and its base-info handle; the password
            // change itself runs for a new user so the admin's password stays unchanged.
            var admin = WebSession.Admin();
            // The page is opened from the menu only to prove the admin reaches it.
            Open(admin, "Accounts/ChangePassWord.aspx");
            // getbaseinfo answers a JSON-like object that begins with the signed-in user's name
            // and contact fields.
            Assert.StartsWith("{base:[{uname:\"admin\",\"fax\":\"0532-80000001\",\"office\":\"0532-80000000\",", admin.Data("Accounts/AccountService.aspx?handle=getbaseinfo"));
            // A fresh user with the password old123 is the one whose password changes.
            string code = WebSession.Unique("p", 6), user = AddUser(code, "old123");
            // A new session, so the change runs as that user and not as the admin.
            var web = new WebSession();
            web.LogIn("DEMO", code, "old123");
            // The page's markup is kept for the post-backs below and checked for the handle its
            // script calls on the old password.
            string page = web.Get("Accounts/ChangePassWord.aspx");
            Assert.Contains("AccountService.aspx?handle=validatepwd", page);
            // A wrong old password is answered with -1.
            Assert.Equal("-1", web.Data("Accounts/AccountService.aspx?handle=validatepwd&pwd=wrong"));
            // The right one is answered with 1; the page's script uses this answer before posting.
            Assert.Equal("1", web.Data("Accounts/AccountService.aspx?handle=validatepwd&pwd=old123"));

            // h_post set to 1 marks the post as the form's save; the new password and its
            // confirmation match.
            Assert.Contains("密码更改成功", web.PostBack("Accounts/ChangePassWord.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_post", "1" }, { "txt_origpwd", "old123" }, { "txt_newpwd", "new456" }, { "txt_comfirm", "new456" } }));
            // The stored password is the new one, as typed.
            Assert.Equal("new456", WebSession.Scalar("SELECT PASSWORD FROM [user] WHERE GID = @p0", user));
            // A third session signs in with the new password, which proves the change is what the
            // sign-in reads.
            var again = new WebSession();
            again.LogIn("DEMO", code, "new456");
            // The new session's old-password check accepts the new password.
            Assert.Equal("1", again.Data("Accounts/AccountService.aspx?handle=validatepwd&pwd=new456"));
        }

        // Accounts/ChangePassWord.aspx: a mistyped old password, or a confirmation that differs from the new password, changes nothing
        [Fact]
        public void ChangePasswordRefusesAWrongOldPasswordOrADifferentConfirmation()
        {
            // Each run makes its own user, so the refusals below are checked against a known
            // stored password.
            string code = WebSession.Unique("p", 6), user = AddUser(code, "old123");
            var web = new WebSession();
            web.LogIn("DEMO", code, "old123");
            // One page is reused for both posts; each refusal leaves the form as it was.
            string page = web.Get("Accounts/ChangePassWord.aspx");
            // A mistyped old password is refused with the form's old-password message.
            Assert.Contains("原密码不正确", web.PostBack("Accounts/ChangePassWord.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_post", "1" }, { "txt_origpwd", "old124" }, { "txt_newpwd", "new456" }, { "txt_comfirm", "new456" } }));
            // The refusal leaves the stored password unchanged.
            Assert.Equal("old123", WebSession.Scalar("SELECT PASSWORD FROM [user] WHERE GID = @p0", user));
            // The right old password with a confirmation that differs from the new one is refused
            // with the mismatch message.
            Assert.Contains("两次输入的新密码不一致", web.PostBack("Accounts/ChangePassWord.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_post", "1" }, { "txt_origpwd", "old123" }, { "txt_newpwd", "new456" }, { "txt_comfirm", "new465" } }));
            // This refusal too leaves the stored password untouched, so both checks run before any
            // update.
            Assert.Equal("old123", WebSession.Scalar("SELECT PASSWORD FROM [user] WHERE GID = @p0", user));
        }
    
        /// <summary>
        /// Fills the client registration form as a visitor would and returns the answer page; the
        /// caller passes a new session so no one is signed in.
        /// </summary>
        private static string Register(WebSession web, string login, string email)
        {
            // The form is fetched first so the post-back carries its view state.
            string page = web.Get("Accounts/ClientSignIn.aspx");
            // hdEnter 1 marks the post as the form's submit; the password and its confirmation
            // (tbLPWACK) match, and the three telephone parts are posted separately.
            return web.PostBack("Accounts/ClientSignIn.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "hdEnter", "1" }, { "tbLOGINNAME", login }, { "tbLOGINPASSWORD", "pw1" }, { "tbLPWACK", "pw1" }, { "tbDESCRIPTION", "青岛注册货主有限公司" },
                { "tbEMAIL", email }, { "tbTEL1", "86" }, { "tbTEL2", "532" }, { "tbTEL", "8888" }, { "tbADDR", "青岛" }, { "tbMSN", "" }, { "tbQQ", "123" }, { "tbSALE", "管理员" } });
        }

        // Accounts/ClientSignIn.aspx (a client registers), Accounts/ClientSignInAudit.aspx with its
        // grid source (the registrations to audit) and Accounts/ClientSignInAuditing.aspx (the audit
        // that makes the registration a customer)
        [Fact]
        public void AClientRegistersIsListedForAuditAndBecomesACustomer()
        {
            // The audit list runs as the admin, who must reach it from the menu.
            var web = WebSession.Admin();
            // The audit page's script asks ClientSignInAuditGridSource.aspx for its list.
            Assert.Contains("ClientSignInAuditGridSource.aspx?handle=list", Open(web, "Accounts/ClientSignInAudit.aspx"));
            // The email is built from the login so the list row can be matched on both.
            string login = WebSession.Unique("reg"), email = login + "@example.com";
            // Registration runs in a session of its own, without sign-in.
            Register(new WebSession(), login, email);
            // Casting null to string gives null, so a missing registration reaches the NotNull
            // check below instead of throwing.
            string gid = (string)WebSession.Scalar("SELECT Gid FROM eb_custreg WHERE LOGINNAME = @p0 AND ISAUDIT = 0", login);
            Assert.NotNull(gid);

            // ISAUDIT=0 limits the list to registrations not yet audited, with up to 100 rows on
            // the page.
            string list = web.Data("Accounts/ClientSignInAuditGridSource.aspx?handle=list&cur_page=1&show_page=100&ISAUDIT=0");
            // The row shows login, company name, email, the telephone joined from its three posted
            // parts (86, 532 and 8888 give 86-532-8888), address, QQ, an empty MSN and the sales
            // person.
            Assert.Contains("{id:\"" + gid + "\",data:[\"" + login + "\",\"青岛注册货主有限公司\",\"" + email + "\",\"86-532-8888\",\"青岛\",\"123\",\"\",\"管理员\",", list);

            // The audit page is opened for the registration by its GID in uid.
            string code = WebSession.Unique("K", 8), page = web.Get("Accounts/ClientSignInAuditing.aspx?uid=" + gid);
            // initComboSALE on the page shows it sets up its sales-person box.
            Assert.Contains("initComboSALE", page);
            // Posting with btLogin as the event target presses the audit button, with the customer
            // code and short name the new customer gets.
            web.PostBack("Accounts/ClientSignInAuditing.aspx?uid=" + gid, page, "btLogin", new System.Collections.Generic.Dictionary<string, string> {
                { "tbCODENAME", code }, { "tbSHORTNAME", "注册货主" + code } });
            // The registration is marked audited.
            Assert.Equal(true, WebSession.Scalar("SELECT ISAUDIT FROM eb_custreg WHERE Gid = @p0", gid));
            // The customer made from it carries the registration's login.
            Assert.Equal(login, WebSession.Scalar("SELECT LOGINNAME FROM info_client WHERE CODENAME = @p0", code));
            // Once audited, the registration drops out of the unaudited list.
            Assert.DoesNotContain(gid, web.Data("Accounts/ClientSignInAuditGridSource.aspx?handle=list&cur_page=1&show_page=100&ISAUDIT=0"));
            // The customer made here would show in other screens' customer lists (the warehouse fee list offers it): it goes again.
            WebSession.Execute("DELETE FROM info_client WHERE CODENAME = @p0", code);
        }

        [Fact]
        public void ARegistrationWaitingForAuditOrWithoutEmailIsRefused()
        {
            // One login is registered twice.
            string login = WebSession.Unique("reg");
            // The first registration is stored and waits for audit.
            Register(new WebSession(), login, login + "@example.com");
            // The second with the same login is refused with the message that it waits for audit.
            Assert.Contains("此信息已注册，请等待审核！", Register(new WebSession(), login, login + "@example.com"));
            // A new login with an empty email is refused with the empty-field message.
            Assert.Contains("不能为空", Register(new WebSession(), WebSession.Unique("reg"), ""));
            // Only the first registration of the login is stored.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM eb_custreg WHERE LOGINNAME = @p0", login)));
        }

        [Fact]
        public void ARegistrationWithAnApostropheInItsNameIsStoredAsTyped()
        {
            // The registration is posted without the Register helper because its company name and
            // address differ.
            string login = WebSession.Unique("reg");
            var web = new WebSession();
            // The company name and the address each hold an apostrophe.
            web.PostBack("Accounts/ClientSignIn.aspx", web.Get("Accounts/ClientSignIn.aspx"), "", new System.Collections.Generic.Dictionary<string, string> {
                { "hdEnter", "1" }, { "tbLOGINNAME", login }, { "tbLOGINPASSWORD", "pw1" }, { "tbLPWACK", "pw1" }, { "tbDESCRIPTION", "O'Neil Trading Co." },
                { "tbEMAIL", login + "@example.com" }, { "tbTEL1", "86" }, { "tbTEL2", "532" }, { "tbTEL", "8888" }, { "tbADDR", "1 King's Road" }, { "tbMSN", "" }, { "tbQQ", "123" }, { "tbSALE", "管理员" } });
            // In the SQL literal two quotes stand for one, so the address matches only if it was
            // stored with a single apostrophe, and the name must come back exactly as typed.
            Assert.Equal("O'Neil Trading Co.", WebSession.Scalar("SELECT DESCRIPTION FROM eb_custreg WHERE LOGINNAME = @p0 AND ADDR = '1 King''s Road'", login));
        }

        [Fact]
        public void AuditedRegistrationKeepsItsRegistrationAndOrderNumbers()
        {
            // The audit runs as the admin.
            var web = WebSession.Admin();
            // The registration's GID, login, the customer code the audit gives it and a
            // registration number.
            string gid = Guid.NewGuid().ToString(), login = WebSession.Unique("reg"), code = WebSession.Unique("K", 8), no = WebSession.Unique("RN");
            // Seeded straight into eb_custreg with a registration number, an order number and a
            // unit price, fields the registration form does not post.
            WebSession.Execute("INSERT INTO eb_custreg (Gid, LOGINNAME, LOGINPASSWORD, DESCRIPTION, EMAIL, SALE, ISAUDIT, REGISTRATIONNO, ORDERNO, UNITPRICE) VALUES (@p0, @p1, 'pw1', @p1, '', N'管理员', 0, @p2, 'ORD1', '12')", gid, login, no);
            // The audit page is opened for this registration.
            string url = "Accounts/ClientSignInAuditing.aspx?uid=" + gid;
            // Fetching and posting back on the same page presses the audit button with the code
            // and short name.
            web.PostBack(url, web.Get(url), "btLogin", new System.Collections.Generic.Dictionary<string, string> { { "tbCODENAME", code }, { "tbSHORTNAME", code } });
            // The audit copies the registration number to the new customer.
            Assert.Equal(no, WebSession.Scalar("SELECT REGISTRATIONNO FROM info_client WHERE CODENAME = @p0", code));
            // And the order number too.
            Assert.Equal("ORD1", WebSession.Scalar("SELECT ORDERNO FROM info_client WHERE CODENAME = @p0", code));
            // The customer is removed again, so it shows in no other screen's customer list.
            WebSession.Execute("DELETE FROM info_client WHERE CODENAME = @p0", code);
        }

        [Fact]
        public void SecondPageOfUnauditedRegistrationsFollowsTheFirst()
        {
            // The list runs as the admin.
            var web = WebSession.Admin();
            // Two unaudited registrations and one audited one.
            string older = Guid.NewGuid().ToString(), newer = Guid.NewGuid().ToString(), audited = Guid.NewGuid().ToString();
            // each the newest registration of all, the audited one last
            const string Add = "INSERT INTO eb_custreg (Gid, LOGINNAME, ISAUDIT, CREATETIME) SELECT @p0, @p0, @p1, DATEADD(day, 1, ISNULL(MAX(CREATETIME), GETDATE())) FROM eb_custreg";
            // older is inserted first, so newer is dated one day after it.
            WebSession.Execute(Add, older, 0);
            // newer is dated after older.
            WebSession.Execute(Add, newer, 0);
            // The audited one is the newest row of all, after newer.
            WebSession.Execute(Add, audited, 1);
            // The rows are deleted in finally because they stay dated ahead of every other
            // registration and would otherwise lead later lists.
            try
            {
                // One row a page, so the page number picks the row's place in the unaudited list.
                const string List = "Accounts/ClientSignInAuditGridSource.aspx?handle=list&show_page=1&ISAUDIT=0&cur_page=";
                // Page 1 holds newer: the audited row, though newest, is left out by ISAUDIT=0,
                // and the unaudited list puts the newest first.
                Assert.Contains(newer, web.Data(List + "1"));
                // Page 2 holds older, the row after newer in the same order.
                Assert.Contains(older, web.Data(List + "2"));
            }
            finally
            {
                // Deletes all three by GID whether the asserts passed or not.
                WebSession.Execute("DELETE FROM eb_custreg WHERE Gid IN (@p0, @p1, @p2)", older, newer, audited);
            }
        }
    
        // cheque/ChCheckList.aspx with cheque/ChCheckListGridSource.aspx
        [Fact]
        public void ChequeListFindsACheckAndVoidsItFreeingItsNumber()
        {
            // The cheque list runs as the admin.
            var web = WebSession.Admin();
            // The list page asks ChCheckListGridSource.aspx for its rows.
            Assert.Contains("ChCheckListGridSource.aspx?handle=chchecklist", Open(web, "cheque/ChCheckList.aspx"));
            // The cheque number and the cheque's GID.
            string no = WebSession.Unique("QX"), gid = Guid.NewGuid().ToString();
            // The number is seeded as already made out in the cheque book, so voiding the cheque
            // has something to free.
            WebSession.Execute("INSERT INTO ch_fee_chequeitems (GID, CHEQUENUM, ISMAKEOUT) VALUES (@p0, @p1, 1)", Guid.NewGuid().ToString(), no);
            // A cheque of type 2, 1000 RMB, not printed and not deleted.
            WebSession.Execute("INSERT INTO ch_fee_cheque (GID, CHEQUENO, CUSTOMERNAME, CHEQUECUSTNAME, CHEQUEAMOUNT, CHEQUECURRENCY, CHEQUETYPE, ISPRINT, ISDELETE, MODIFIEDUSER, ModifiedTime) "
                + "VALUES (@p0, @p1, N'青岛船代', N'青岛船代有限公司', 1000, 'RMB', '2', 0, 0, @p2, '2026-04-03')", gid, no, Admin);

            // Filtered to this cheque's number.
            string grid = "cheque/ChCheckListGridSource.aspx?handle=chchecklist&cur_page=1&show_page=30" + Search("{\"no\":\"" + no + "\"}");
            // The row shows the check box's 0, type 2 as its label, the print and delete flags 0
            // and 0, the number, customer, payee, amount, currency, user and time, then two empty
            // cells.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"0\",\"转账支票\",\"0\",\"0\",\"" + no + "\",\"青岛船代\",\"青岛船代有限公司\",\"1000.0000\",\"RMB\",\"管理员\",\"2026-4-3 0:00:00\",\"\",\"\"]}]}", web.Data(grid));

            // The handle prefix for the calls below.
            string source = "cheque/ChCheckListGridSource.aspx?handle=";
            // The print handle answers -1 for this cheque before it is voided.
            Assert.Equal("-1", web.Data(source + "print&Chequeid=" + gid));
            // The admin passes the cheque list's right check.
            Assert.Equal("1", web.Data(source + "validatechcheck"));
            // And the cheque application's.
            Assert.Equal("1", web.Data(source + "validatechequeapp"));
            // Voiding answers 1 for an existing cheque.
            Assert.Equal("1", web.Data("cheque/ChCheckListGridSource.aspx?handle=voidcheque&Chequeid=" + gid));
            // Once voided the print handle answers -2.
            Assert.Equal("-2", web.Data(source + "print&Chequeid=" + gid));
            // For an id with no cheque it answers 0.
            Assert.Equal("0", web.Data(source + "print&Chequeid=" + Guid.NewGuid()));
            // the payee titles of the customer and the company's bank accounts in the cheque's currency
            string customer = WebSession.Unique("支票客户"), bank = WebSession.Unique("银行");
            // The customer's two invoice titles are BILLRISES1 and BILLRISES2.
            WebSession.Execute("INSERT INTO info_client (GID, SHORTNAME, BILLRISES1, BILLRISES2) VALUES (@p0, @p1, N'抬头一', N'抬头二')", Guid.NewGuid().ToString(), customer);
            // cuspayable answers them as pay1 and pay2 at the end of its row.
            Assert.EndsWith("\"pay1\":\"抬头一\",\"pay2\":\"抬头二\"}]}", web.Data(source + "cuspayable&customer=" + Uri.EscapeDataString(customer)));
            // A company bank account in HKD.
            WebSession.Execute("INSERT INTO sys_bank (GID, LINKID, BANKNAME, ACCOUNT, CURRENCY) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001', @p1, '6222', 'HKD')", Guid.NewGuid().ToString(), bank);
            // Asked for in lower case, the bank handle still finds the account stored as HKD and
            // answers bank, account and currency.
            Assert.Contains("\"bank\":\"" + bank + "\",\"account\":\"6222\",\"currency\":\"HKD\"}", web.Data(source + "bankinfo&currency=hkd"));
            // The cheque's delete flag, the fourth cell, is now 1.
            Assert.Contains("\"0\",\"转账支票\",\"0\",\"1\",\"" + no + "\"", web.Data(grid));
            // Voiding frees the cheque book number: ISMAKEOUT is false again.
            Assert.Equal(false, WebSession.Scalar("SELECT ISMAKEOUT FROM ch_fee_chequeitems WHERE CHEQUENUM = @p0", no));
            // Voiding an id with no cheque answers 0.
            Assert.Equal("0", web.Data("cheque/ChCheckListGridSource.aspx?handle=voidcheque&Chequeid=" + Guid.NewGuid()));
        }

        // a user without the cheque management right voids no cheque; a search's second page and two bank accounts in one currency come whole
        [Fact]
        public void ChequeListVoidsOnlyForItsRightAndListsASearchsSecondPageAndTwoBanks()
        {
            // A currency code made upper case, so the two bank accounts added below are the only
            // ones in it.
            string no = WebSession.Unique("QP"), source = "cheque/ChCheckListGridSource.aspx?handle=", currency = WebSession.Unique("Q", 6).ToUpper();
            // Three cheques share the number's prefix and differ by a digit added to it.
            var ids = new string[3];
            for (int i = 0; i < 3; i++)
            {
                ids[i] = Guid.NewGuid().ToString();
                // no + i gives three numbers the no filter below finds together.
                WebSession.Execute("INSERT INTO ch_fee_cheque (GID, CHEQUENO, CHEQUEAMOUNT, CHEQUECURRENCY, CHEQUETYPE, ISPRINT, ISDELETE, MODIFIEDUSER) VALUES (@p0, @p1, 10, 'RMB', '2', 0, 0, @p2)", ids[i], no + i, Admin);
            }
            // A user without the cheque management right, made by the other test class's helper.
            var clerk = BillFormsListsAndViewsTests.UserWithoutDepartment(WebSession.Unique("cq", 6));
            // That user's void is refused with -1.
            Assert.Equal("-1", clerk.Data(source + "voidcheque&Chequeid=" + ids[0]));
            // And the cheque stays undeleted.
            Assert.Equal(false, WebSession.Scalar("SELECT ISDELETE FROM ch_fee_cheque WHERE GID = @p0", ids[0]));

            // The list itself runs as the admin.
            var web = WebSession.Admin();
            // Two rows a page over three matches puts one row on page 2.
            string page2 = web.Data(source + "chchecklist&cur_page=2&show_page=2" + Search("{\"no\":\"" + no + "\"}"));
            // Counting row starts proves page 2 holds exactly one row.
            Assert.Equal(1, Regex.Matches(page2, "\\{id:").Count);
            // That row is the first cheque inserted, so the list's order puts it after the other
            // two.
            Assert.Contains("{id:\"" + ids[0] + "\"", page2);
            for (int i = 0; i < 2; i++)
                WebSession.Execute("INSERT INTO sys_bank (GID, LINKID, BANKNAME, ACCOUNT, CURRENCY) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001', N'银行', @p1, @p2)", Guid.NewGuid().ToString(), "62" + i, currency);
            // Both come back: the first row's currency is followed by a second row.
            Assert.Contains("\"currency\":\"" + currency + "\"},{id:", web.Data(source + "bankinfo&currency=" + currency));
        }
    
        // CW/CwVouchersChFeeSettlementList.aspx with CW/CwVouchersChFeeSettlementListGridSource.aspx
        [Fact]
        public void SettlementVoucherListShowsTheBillsWithoutAVoucherAndChecksThemBeforeOne()
        {
            // The settlement voucher list runs as the admin.
            var web = WebSession.Admin();
            // The list page asks its grid source for settlelist.
            Assert.Contains("CwVouchersChFeeSettlementListGridSource.aspx?handle=settlelist", Open(web, "CW/CwVouchersChFeeSettlementList.aspx"));
            // A settlement without a voucher.
            string billno = WebSession.Unique("ST"), gid = AddSettlement(billno, "待做凭证");
            // The list address; filters are added per call.
            string grid = "CW/CwVouchersChFeeSettlementListGridSource.aspx?handle=settlelist&cur_page=1&show_page=30";
            // The row shows the check box, an empty voucher number, the settlement's side label,
            // the bill number, status, mode, customer, type, USD, RMB, user, time and remark.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"0\",\"\",\"付\",\"" + billno + "\",\"锁定\",\"自由\",\"青岛船代\",\"电汇\",\"0.0000\",\"200.0000\",\"管理员\",\"2026-4-1 0:00:00\",\"待做凭证\"]}]}",
                web.Data(grid + Search("{\"no\":\"" + billno + "\"}")));
            // One page for one match.
            Assert.Equal("1", web.Data("CW/CwVouchersChFeeSettlementListGridSource.aspx?handle=settlelistpage&show_page=30" + Search("{\"no\":\"" + billno + "\"}")));
            // With no fee lines under its number, isvouchers refuses to make a voucher and answers
            // the no-fees message.
            Assert.Equal("没有相关的费用，不能生成凭证！", web.Data("CW/CwVouchersChFeeSettlementListGridSource.aspx?handle=isvouchers&gids=" + gid));

            // Giving the settlement a voucher number takes it out of the default list.
            WebSession.Execute("UPDATE ch_fee_settlement SET VOUNO = 'V-1' WHERE GID = @p0", gid);
            // The default list shows only settlements without a voucher.
            Assert.Equal("{rows:[]}", web.Data(grid + Search("{\"no\":\"" + billno + "\"}")));
            // With cbisv true it comes back, its voucher number in the first text cell.
            Assert.Contains("\"V-1\",\"付\",\"" + billno + "\"", web.Data(grid + Search("{\"no\":\"" + billno + "\",\"cbisv\":\"true\"}")));
            // isvouchers now refuses because a voucher was already made.
            Assert.StartsWith("有已生成的凭证，不能重复生成！", web.Data("CW/CwVouchersChFeeSettlementListGridSource.aspx?handle=isvouchers&gids=" + gid));
            // a searched second page lists the rows after the first page of the same search
            string second = AddSettlement(billno + "2", "待做凭证");
            // One row a page with cbisv true: page 2 starts with the second settlement, after the
            // one that has a voucher.
            Assert.StartsWith("{rows:[{id:\"" + second + "\"", web.Data("CW/CwVouchersChFeeSettlementListGridSource.aspx?handle=settlelist&cur_page=2&show_page=1" + Search("{\"no\":\"" + billno + "\",\"cbisv\":\"true\"}")));
        }
    
        // Invoice/InvoiceApplicationList.aspx with Invoice/InvoiceApplicationGridSource.aspx
        [Fact]
        public void InvoiceApplicationListFindsAnApplicationByItsFeesInvoiceNumber()
        {
            // The invoice application list runs as the admin.
            var web = WebSession.Admin();
            // Its page asks InvoiceApplicationGridSource.aspx for invoiceapplist.
            Assert.Contains("InvoiceApplicationGridSource.aspx?handle=invoiceapplist", Open(web, "Invoice/InvoiceApplicationList.aspx"));
            // The application's number, its bill, its GID and an invoice number.
            string billno = WebSession.Unique("IA"), bsno = WebSession.Unique("BS"), gid = Guid.NewGuid().ToString(), invoice = WebSession.Unique("FP");
            // A receivable fee of 800 on a new bill.
            string fee = AddBillFee(bsno, 1, 800);
            // The invoice number is set on the fee, not on the application.
            WebSession.Execute("UPDATE ch_fee SET INVOICENUM = @p1 WHERE GID = @p0", fee, invoice);
            // A line of category 6, the invoice application kind, ties the fee to the application.
            AddLine(billno, bsno, fee, 1, 800, 0, 6);
            // The application asks 800 RMB for the customer and its invoice payee.
            WebSession.Execute("INSERT INTO ch_fee_invoiceapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, INVOICECUSTNAME, APPLYAMOUNT, CURRENCY, APPLICANT, APPLYTIME, ISDELETE) "
                + "VALUES (@p0, @p1, 1, N'青岛船代', N'青岛船代有限公司', 800, 'RMB', @p2, '2026-04-05', 0)", gid, billno, Admin);

            // The list address; each call adds a different filter.
            string grid = "Invoice/InvoiceApplicationGridSource.aspx?handle=invoiceapplist&cur_page=1&show_page=30";
            // Searched by the invoice number, the application is found through its line's fee.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + billno + "\",", web.Data(grid + Search("{\"invoicenum\":\"" + invoice + "\"}")));
            // Searched by the application's number.
            string row = web.Data(grid + Search("{\"no\":\"" + billno + "\"}"));
            // The row shows the fee's invoice number, customer, payee, amount, currency, user and
            // time.
            Assert.Contains("\"" + invoice + "\",\"青岛船代\",\"青岛船代有限公司\",\"800.0000\",\"RMB\",\"管理员\",\"2026-4-5 0:00:00\"", row);
            // Searched by the bill's MBLNO, the same row comes back exactly.
            Assert.Equal(row, web.Data(grid + Search("{\"mblno\":\"M" + bsno + "\"}")));
            // One page for one match.
            Assert.Equal("1", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=invoiceapplistpage&show_page=30" + Search("{\"no\":\"" + billno + "\"}")));
        }

        [Fact]
        public void AnInvoiceApplicationIsDeletedUntilItIsPosted()
        {
            // Deletes run as the admin.
            var web = WebSession.Admin();
            // One application open at status 1 and one posted at status 2.
            string open = Guid.NewGuid().ToString(), posted = Guid.NewGuid().ToString();
            // Both are seeded with the same fields but their status.
            foreach (var app in new[] { new { Gid = open, Status = 1 }, new { Gid = posted, Status = 2 } })
                WebSession.Execute("INSERT INTO ch_fee_invoiceapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, APPLYAMOUNT, CURRENCY, APPLICANT, APPLYTIME, ISDELETE) "
                    + "VALUES (@p0, @p1, @p3, N'青岛船代', 800, 'RMB', @p2, '2026-04-05', 0)", app.Gid, WebSession.Unique("IA"), Admin, app.Status);
            // An open application is deleted: 1.
            Assert.Equal("1", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=deleteapply&appid=" + open));
            // A posted one is refused with -2.
            Assert.Equal("-2", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=deleteapply&appid=" + posted));
            // An id with no application answers -1.
            Assert.Equal("-1", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=deleteapply&appid=" + Guid.NewGuid()));
            // ISNULL counts a NULL ISDELETE as not deleted; of the two only the posted one is
            // left, so the count is 1.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_invoiceapplication WHERE GID IN (@p0, @p1) AND ISNULL(ISDELETE, 0) = 0", open, posted)));
        }
    
        /// <summary>
        /// Seeds an invoice of type 1 for 800 RMB that needs fees; needPrint fills ISNEEDPRINT,
        /// which decides whether a delete is refused.
        /// </summary>
        private static string AddInvoice(string billno, string invoiceno, bool needPrint)
        {
            // The invoice's GID is what the invoice handles take as invoiceid.
            string gid = Guid.NewGuid().ToString();
            // ISDELETE starts at 0 and BILLSTATUS is left unset; the voucher tests set it to 1
            // themselves.
            WebSession.Execute("INSERT INTO ch_fee_invoice (GID, BILLNO, INVOICENO, INVOICETYPE, ISNEEDFEE, ISNEEDPRINT, ISDELETE, CUSTOMERNAME, INVOICECUSTNAME, AMOUNT, CURRENCY, APPLICANT, APPLYTIME) "
                + "VALUES (@p0, @p1, @p2, 1, 1, @p3, 0, N'青岛船代', N'青岛船代有限公司', 800, 'RMB', @p4, '2026-04-06')", gid, billno, invoiceno, needPrint, Admin);
            // Returned for the handles and for rows keyed by the invoice's GID.
            return gid;
        }

        // Invoice/InvoiceMakeOutList.aspx with Invoice/InvoiceApplicationGridSource.aspx
        [Fact]
        public void InvoiceListFindsAnInvoiceAndItsVoidGivesTheFeesBack()
        {
            // The invoice list runs as the admin.
            var web = WebSession.Admin();
            // Its page asks the grid source for makeoutlist.
            Assert.Contains("InvoiceApplicationGridSource.aspx?handle=makeoutlist", Open(web, "Invoice/InvoiceMakeOutList.aspx"));
            // The invoice's bill number, its bill and its invoice number.
            string billno = WebSession.Unique("IV"), bsno = WebSession.Unique("BS"), invoiceno = WebSession.Unique("FP");
            // A receivable fee of 800 and an invoice of 800 that need not be printed.
            string fee = AddBillFee(bsno, 1, 800), gid = AddInvoice(billno, invoiceno, false);
            // The fee is marked invoiced for its full 800.
            WebSession.Execute("UPDATE ch_fee SET INVOICE = 800 WHERE GID = @p0", fee);
            // A line of category 7, the invoice kind, with DOAMOUNT 800 ties the fee to the
            // invoice.
            AddLine(billno, bsno, fee, 1, 800, 800, 7);

            // Filtered by the invoice number.
            string grid = "Invoice/InvoiceApplicationGridSource.aspx?handle=makeoutlist&cur_page=1&show_page=30" + Search("{\"no\":\"" + invoiceno + "\"}");
            // The row is keyed by the invoice's GID.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",", web.Data(grid));
            // Before the bill number come ISNEEDFEE 1 and ISDELETE 0, in the order the export
            // test's column names give.
            Assert.Contains("\"1\",\"0\",\"" + billno + "\",\"" + invoiceno + "\",\"青岛船代\",\"青岛船代有限公司\",\"800.0000\",\"RMB\",\"管理员\",\"2026-4-6 0:00:00\"", web.Data(grid));
            // One page for one match.
            Assert.Equal("1", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=makeoutlistpage&show_page=30" + Search("{\"no\":\"" + invoiceno + "\"}")));

            // Voiding answers 1.
            Assert.Equal("1", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=voidinvoice&invoiceid=" + gid));
            // The void gives the fee back: INVOICE goes from 800 to 0.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT INVOICE FROM ch_fee WHERE GID = @p0", fee)));
            // The voided invoice stays listed, its ISDELETE cell now 1.
            Assert.Contains("\"1\",\"1\",\"" + billno + "\"", web.Data(grid));
            // A second void of the same invoice answers -2.
            Assert.Equal("-2", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=voidinvoice&invoiceid=" + gid));
        }

        [Fact]
        public void APrintedInvoiceIsNotDeletedAnUnprintedOneIs()
        {
            // Deletes and prints run as the admin.
            var web = WebSession.Admin();
            // One invoice that must be printed and one that need not be.
            string printed = AddInvoice(WebSession.Unique("IV"), WebSession.Unique("FP"), true), fresh = AddInvoice(WebSession.Unique("IV"), WebSession.Unique("FP"), false);
            // A third that need not be printed, printed below from the list.
            string source = "Invoice/InvoiceApplicationGridSource.aspx?handle=", printedLater = AddInvoice(WebSession.Unique("IV"), WebSession.Unique("FP"), false);
            // An invoice that needs printing is not deleted: -1.
            Assert.Equal("-1", web.Data(source + "deleteinvoice&invoiceid=" + printed));
            // The other one is: 1.
            Assert.Equal("1", web.Data(source + "deleteinvoice&invoiceid=" + fresh));
            // Of the two only the printed one is left.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_invoice WHERE GID IN (@p0, @p1)", printed, fresh)));
            // printed from the invoice list, an invoice is kept; a voided one is not printed
            Assert.Equal("1", web.Data(source + "print&invoiceid=" + printedLater));
            // Once printed, its delete is refused like the first's.
            Assert.Equal("-1", web.Data(source + "deleteinvoice&invoiceid=" + printedLater));
            // Marking the first deleted by SQL.
            WebSession.Execute("UPDATE ch_fee_invoice SET ISDELETE = 1 WHERE GID = @p0", printed);
            // Printing a deleted invoice answers -2.
            Assert.Equal("-2", web.Data(source + "print&invoiceid=" + printed));
        }
    
        /// <summary>
        /// Seeds a received amount of 1500 RMB with nothing yet settled against it (DOAMOUNT 0) and
        /// no client; the caller passes its number.
        /// </summary>
        private static string AddReceipt(string no)
        {
            // The GID is what the verification handles take as recvamountid.
            string gid = Guid.NewGuid().ToString();
            // The description and remark come back as the row's first text cell and its last cell.
            WebSession.Execute("INSERT INTO ch_fee_recvamount (GID, NO, DESCRIPTION, RECVAMOUNT, DOAMOUNT, CURRENCY, CREATEUSER, CREATETIME, COMPANYID, ISDELETE, ISFINISH, REMARK) "
                + "VALUES (@p0, @p1, N'到账', 1500, 0, 'RMB', @p2, '2026-04-07', 'C0000000-0000-0000-0000-000000000001', 0, 0, N'电汇到账')", gid, no, Admin);
            // Returned for grid ids and handles.
            return gid;
        }

        // Settlements/ReceiveAmountVerifyList.aspx with Settlements/SettlementGridSource.aspx
        [Fact]
        public void ReceivedAmountListShowsAnAmountByItsNumberAndCustomer()
        {
            // The received amount list runs as the admin.
            var web = WebSession.Admin();
            // Its page asks SettlementGridSource.aspx for getrecvamount.
            Assert.Contains("SettlementGridSource.aspx?handle=getrecvamount", Open(web, "Settlements/ReceiveAmountVerifyList.aspx"));
            // A received amount under a number of its own.
            string no = WebSession.Unique("DZ"), gid = AddReceipt(no);
            // Filtered by that number.
            string grid = "Settlements/SettlementGridSource.aspx?handle=getrecvamount&cur_page=1&show_page=30" + Search("{\"no\":\"" + no + "\"}");
            // The row shows description, number, 1500, an empty customer (no client), user, time
            // and currency, then 0 and 1500, matching DOAMOUNT 0 and the amount less it, then two
            // empty cells and the remark.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"0\",\"到账\",\"" + no + "\",\"1500.0000\",\"\",\"管理员\",\"2026-4-7 0:00:00\",\"RMB\",\"0.0000\",\"1500.0000\",\"\",\"\",\"电汇到账\"]}]}", web.Data(grid));
            // One page for one match.
            Assert.Equal("1", web.Data("Settlements/SettlementGridSource.aspx?handle=getrecvamountpage&show_page=30" + Search("{\"no\":\"" + no + "\"}")));
            // Adding a customer filter that matches nothing gives no pages.
            Assert.Equal("0", web.Data("Settlements/SettlementGridSource.aspx?handle=getrecvamountpage&show_page=30" + Search("{\"no\":\"" + no + "\",\"cus\":\"无此客户\"}")));
        }
    
        /// <summary>The fees as the MVC Account screens post them (BillChfeeDetail), one a fee.</summary>
        private static string Details(string bsno, params object[] feeTypeAmount)
        {
            // One JSON object is built for each fee.
            var items = new System.Collections.Generic.List<string>();
            // The values come in threes, fee GID, fee type and amount, and a trailing group of
            // fewer than three is skipped; (recv, 1, 900, pay, 2, 100) gives two items.
            for (int i = 0; i + 2 < feeTypeAmount.Length; i += 3)
                items.Add("{\"BSNO\":\"" + bsno + "\",\"FeeObjName\":\"青岛船代\",\"CH_ID\":\"" + feeTypeAmount[i] + "\",\"FeeName\":\"海运费\",\"DoAmount\":" + feeTypeAmount[i + 2]
                    + ",\"FeeType\":" + feeTypeAmount[i + 1] + ",\"EXRATE\":1,\"Currency\":\"RMB\",\"StlAmount\":" + feeTypeAmount[i + 2] + "}");
            // Joined with commas inside brackets, as the screens post the fees' array.
            return "[" + string.Join(",", items) + "]";
        }

        // The procedures that total a bill after its lines changed (db/230_bill_totals.sql), as the MVC
        // Account settlement screen calls them: p_update_settlement after lines are added and
        // p_del_stlfeedo for each line taken off
        [Fact]
        public void SettlingFeesTotalsTheSettlementAndTakingALineOffGivesTheFeeBack()
        {
            // The MVC posts run as the admin.
            var web = WebSession.Admin();
            // The bill number is BSNO prefixed with topseae, as in every MVC AddDetail test here.
            string billno = WebSession.Unique("ST"), bsno = "topseae" + WebSession.Unique("D");
            // An empty settlement at status 1 under its own number.
            WebSession.Execute("INSERT INTO ch_fee_Settlement (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, ISDELETE) VALUES (@p0, @p1, 1, N'青岛船代', 0)", Guid.NewGuid().ToString(), billno);
            // A receivable fee of 500 and a payable one of 120 on the same bill.
            string recv = AddFee(bsno, 1, 500, 0), pay = AddFee(bsno, 2, 120, 0);
            // Two items as the screen posts them, each settling its fee in full.
            string data = "[{\"BSNO\":\"" + bsno + "\",\"FeeObjName\":\"青岛船代\",\"CH_ID\":\"" + recv + "\",\"FeeName\":\"海运费\",\"DoAmount\":500,\"FeeType\":1,\"EXRATE\":1,\"Currency\":\"RMB\",\"StlAmount\":500},"
                + "{\"BSNO\":\"" + bsno + "\",\"FeeObjName\":\"青岛船代\",\"CH_ID\":\"" + pay + "\",\"FeeName\":\"海运费\",\"DoAmount\":120,\"FeeType\":2,\"EXRATE\":1,\"Currency\":\"RMB\",\"StlAmount\":120}]";
            // AddDetail adds the lines under the settlement's number and then totals it.
            Assert.Contains("\"Success\": true", web.Post("Account/Chfee_settlement/AddDetail", new System.Collections.Generic.Dictionary<string, string> {
                { "bill", billno }, { "data", data }, { "curr", "RMB" }, { "billtype", "1" } }));
            // The total is receivables less payables: 500 - 120 = 380.
            Assert.Equal(380m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTRMB FROM ch_fee_Settlement WHERE BILLNO = @p0", billno)));
            // The fully settled receivable is marked settled, 9.
            Assert.Equal(9, Convert.ToInt32(WebSession.Scalar("SELECT FEESTATUS FROM ch_fee WHERE GID = @p0", recv)));

            // The payable's line, found by bill number and fee.
            string line = (string)WebSession.Scalar("SELECT GID FROM ch_fee_do WHERE BILLNO = @p0 AND FEEID = @p1", billno, pay);
            // DelBill takes that line off, naming both its line GID and its fee.
            Assert.Contains("\"Success\": true", web.Post("Account/Chfee_settlement/DelBill", new System.Collections.Generic.Dictionary<string, string> {
                { "data", "[{\"FEEDOID\":\"" + line + "\",\"FEEID\":\"" + pay + "\"}]" }, { "billno", billno }, { "billtype", "1" } }));
            // The settlement is totalled again without the payable: 500.
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTRMB FROM ch_fee_Settlement WHERE BILLNO = @p0", billno)));
            // The payable's settled amount is given back.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0", pay)));
            // And its status goes back to open, 0.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT FEESTATUS FROM ch_fee WHERE GID = @p0", pay)));
            // Only the receivable's line is left.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_do WHERE BILLNO = @p0", billno)));
        }
    
        // a fee whose settled amount is still empty (NULL) is marked settled by its first settlement
        [Fact]
        public void AFeeWithoutASettledAmountIsMarkedSettledByItsFirstSettlement()
        {
            // The MVC post runs as the admin.
            var web = WebSession.Admin();
            // A receivable fee of 300.
            string billno = WebSession.Unique("ST"), bsno = "topseae" + WebSession.Unique("D"), fee = AddFee(bsno, 1, 300, 0);
            // An empty settlement under its own number.
            WebSession.Execute("INSERT INTO ch_fee_Settlement (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, ISDELETE) VALUES (@p0, @p1, 1, N'青岛船代', 0)", Guid.NewGuid().ToString(), billno);
            // SETTLEMENT is set to NULL so the fee has no settled amount yet.
            WebSession.Execute("UPDATE ch_fee SET SETTLEMENT = NULL WHERE GID = @p0", fee);
            // The fee is settled in full through Details.
            Assert.Contains("\"Success\": true", web.Post("Account/Chfee_settlement/AddDetail", new System.Collections.Generic.Dictionary<string, string> {
                { "bill", billno }, { "data", Details(bsno, fee, 1, 300) }, { "curr", "RMB" }, { "billtype", "1" } }));
            // Even with a NULL starting amount, settling 300 of 300 marks the fee settled, 9.
            Assert.Equal(9, Convert.ToInt32(WebSession.Scalar("SELECT FEESTATUS FROM ch_fee WHERE GID = @p0", fee)));
        }
    
        // p_update_recvapplycation, as the MVC receivable application screen calls it after lines
        // are added: the application's totals are those of its lines, receivable plus, payable minus
        [Fact]
        public void AddingFeesToAReceivableApplicationTotalsIt()
        {
            // The MVC post runs as the admin.
            var web = WebSession.Admin();
            // The application's number and its bill.
            string billno = WebSession.Unique("AC"), bsno = "topseae" + WebSession.Unique("D");
            // An empty application with both totals at 0.
            WebSession.Execute("INSERT INTO ch_fee_recvapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, AMOUNTRMB, AMOUNTUSD, ISDELETE) VALUES (@p0, @p1, '0', N'青岛船代', 0, 0, 0)", Guid.NewGuid().ToString(), billno);
            // A receivable fee of 700 and a payable one of 200.
            string recv = AddFee(bsno, 1, 700, 0), pay = AddFee(bsno, 2, 200, 0);
            // Two items, each at its full amount.
            string data = "[{\"BSNO\":\"" + bsno + "\",\"FeeObjName\":\"青岛船代\",\"CH_ID\":\"" + recv + "\",\"FeeName\":\"海运费\",\"DoAmount\":700,\"FeeType\":1,\"EXRATE\":1,\"Currency\":\"RMB\",\"StlAmount\":700},"
                + "{\"BSNO\":\"" + bsno + "\",\"FeeObjName\":\"青岛船代\",\"CH_ID\":\"" + pay + "\",\"FeeName\":\"海运费\",\"DoAmount\":200,\"FeeType\":2,\"EXRATE\":1,\"Currency\":\"RMB\",\"StlAmount\":200}]";
            // This AddDetail takes no billtype, unlike the settlement's.
            Assert.Contains("\"Success\": true", web.Post("Account/Chfee_recvapplication/AddDetail", new System.Collections.Generic.Dictionary<string, string> {
                { "bill", billno }, { "data", data }, { "curr", "RMB" } }));
            // The total is receivables less payables: 700 - 200 = 500.
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTRMB FROM ch_fee_recvapplication WHERE BILLNO = @p0", billno)));
            // Adding lines leaves the settled part at 0.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLERMB FROM ch_fee_recvapplication WHERE BILLNO = @p0", billno)));
        }
    
        /// <summary>
        /// A receivable application of one fee at status status, with nothing settled, rate 1 and
        /// the company set; status is text, as the column's other inserts write it.
        /// </summary>
        private static string AddRecvApplication(string billno, string bsno, decimal amount, string status)
        {
            // A receivable fee of amount on a new bill.
            string gid = Guid.NewGuid().ToString(), fee = AddBillFee(bsno, 1, amount);
            // A line of category 5 ties the fee to the application with nothing done.
            AddLine(billno, bsno, fee, 1, amount, 0, 5);
            // AMOUNTRMB is the fee's amount and SETTLERMB 0, so the amount left to settle starts
            // as the whole amount.
            WebSession.Execute("INSERT INTO ch_fee_recvapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, CURR, SETTLETYPE, AMOUNTUSD, AMOUNTRMB, SETTLERMB, SETTLEUSD, RATE, APPLICANT, APPLYTIME, REMARK, ISDELETE, COMPANYID) "
                + "VALUES (@p0, @p1, @p3, N'青岛船代', 'RMB', 3, 0, @p2, 0, 0, 1, @p4, '2026-04-02', N'收费申请', 0, 'C0000000-0000-0000-0000-000000000001')", gid, billno, amount, status, Admin);
            // Returned for ids and handles; callers that need the fee read it back from the line.
            return gid;
        }

        // Settlements/RecvApplicationSettlement.aspx (the applications to settle) and
        // Settlements/DoRecvApplicationSettlement.aspx, which it opens with the chosen applications
        [Fact]
        public void ChosenReceivableApplicationsOpenTheSettlementWithTheirTotal()
        {
            // The settling runs as the admin.
            var web = WebSession.Admin();
            // The page is kept for the merge post-back below.
            string page = Open(web, "Settlements/RecvApplicationSettlement.aspx");
            // Its list comes from the recvappsettlelist handle.
            Assert.Contains("RecvSettlementGridSource.aspx?handle=recvappsettlelist", page);
            // An application of 650 at status 2, the status this list shows.
            string billno = WebSession.Unique("AC"), gid = AddRecvApplication(billno, WebSession.Unique("BS"), 650, "2");
            // Filtered by the application's number.
            string row = web.Data("Settlements/RecvSettlementGridSource.aspx?handle=recvappsettlelist" + Search("{\"no\":\"" + billno + "\"}"));
            // The row is keyed by the application's GID.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + billno + "\",", row);
            // The row ends with customer, type, USD, RMB 650, user, time, remark and op_seae.
            Assert.Contains("\"青岛船代\",\"电汇\",\"0.0000\",\"650.0000\",\"管理员\",\"2026-4-2 0:00:00\",\"收费申请\",\"op_seae\"]}]}", row);

            // h_enter 1 and h_merge with the chosen GIDs stores the chosen applications and
            // answers a script that opens the settlement.
            string merged = web.PostBack("Settlements/RecvApplicationSettlement.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> { { "h_enter", "1" }, { "h_merge", gid } });
            // The script's call carries the cache name the settlement page is opened with.
            string cache = Regex.Match(merged, "redirectSettle\\(2,'([^']+)'\\)").Groups[1].Value;
            // An empty name means the script call was not in the answer.
            Assert.NotEqual("", cache);
            // The settlement page is opened with type 2 and that cache name.
            string settle = web.Get("Settlements/DoRecvApplicationSettlement.aspx?type=2&mergecachename=" + cache);
            // Its JSON, HTML-encoded in the markup, totals the application's 650.
            Assert.Contains("&quot;totalrmb&quot;:650.0000", settle);
            // The customer field is filled from the chosen application.
            Assert.Contains("value=\"青岛船代\"", settle);
        }
    
        /// <summary>
        /// A pay application of one fee: a line of category 4 whose DOAMOUNT is settled, and the
        /// application with SETTLERMB settled, status 0.
        /// </summary>
        private static string AddPayApplication(string billno, string bsno, string fee, decimal amount, decimal settled)
        {
            // The application's GID.
            string gid = Guid.NewGuid().ToString();
            // The line carries the already settled part.
            AddLine(billno, bsno, fee, 2, amount, settled, 4);
            // AMOUNTRMB is the whole amount and SETTLERMB the settled part.
            WebSession.Execute("INSERT INTO ch_fee_payapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, CURR, AMOUNTRMB, AMOUNTUSD, SETTLERMB, SETTLEUSD, APPLICANT, APPLYTIME) "
                + "VALUES (@p0, @p1, 0, N'青岛船代', 'RMB', @p2, 0, @p3, 0, @p4, '2026-04-08')", gid, billno, amount, settled, Admin);
            // Returned for the grid handles and edit pages.
            return gid;
        }

        // Settlements/PayApplicationGridSource.aspx: the bills and fees of a pay application
        [Fact]
        public void PayApplicationSourceListsTheBillsAndFeesOfAnApplication()
        {
            // The source runs as the admin.
            var web = WebSession.Admin();
            // A payable fee of 300.
            string billno = WebSession.Unique("PA"), bsno = WebSession.Unique("BS"), fee = AddBillFee(bsno, 2, 300);
            // An application of that fee with nothing settled.
            string gid = AddPayApplication(billno, bsno, fee, 300, 0);
            // The handle prefix.
            string grid = "Settlements/PayApplicationGridSource.aspx?handle=";
            // By the application's number, its bills come keyed by BSNO with customer, an empty
            // cell, MBLNO and HBLNO.
            Assert.Equal("{rows:[{id:\"" + bsno + "\",data:[\"0\",\"青岛船代\",\"\",\"M" + bsno + "\",\"H" + bsno + "\"]}]}", web.Data(grid + "payapporderlist&billno=" + billno));
            // The fees of one bill by number and BSNO: the fee's side, customer, fee name,
            // currency and amount.
            Assert.StartsWith("{rows:[{id:\"" + fee + "\",data:[\"0\",\"付\",\"青岛船代\",\"海运费\",\"RMB\",\"300.0000\",", web.Data(grid + "payappfeelist&billno=" + billno + "&bsno=" + bsno));
            // The same bills by the application's GID.
            Assert.StartsWith("{rows:[{id:\"" + bsno + "\",data:[\"0\",\"青岛船代\",", web.Data(grid + "payappopseaelist&paysettleappid=" + gid));
            // And the same fee by GID and BSNO, its cells in another order.
            Assert.StartsWith("{rows:[{id:\"" + fee + "\",data:[\"0\",\"付\",\"海运费\",\"青岛船代\",", web.Data(grid + "payappfeelist&paysettleappid=" + gid + "&bsno=" + bsno));
        }

        // Settlements/PayAppAuditGridSource.aspx: what is left to settle of a pay application
        [Fact]
        public void PayApplicationAuditSourceGivesTheAmountLeftToSettle()
        {
            // A pay application of 300 with 100 already settled.
            string bsno = WebSession.Unique("BS"), gid = AddPayApplication(WebSession.Unique("PA"), bsno, AddBillFee(bsno, 2, 300), 300, 100);
            // payapptotal answers the amounts and what is left: 300 - 100 = 200 RMB, 0 USD.
            Assert.Equal("{total:[{id:\"" + gid + "\",\"rmb\":\"300.0000\",\"usd\":\"0.0000\",\"rmbsettle\":\"200.0000\",\"usdsettle\":\"0.0000\"}]}",
                WebSession.Admin().Data("Settlements/PayAppAuditGridSource.aspx?handle=payapptotal&payappid=" + gid));
        }

        // Settlements/RecvAppAuditGridSource.aspx: what is left to settle of a receivable application
        [Fact]
        public void RecvApplicationAuditSourceGivesTheAmountLeftToSettle()
        {
            // A receivable application of 650 at status 1.
            string gid = AddRecvApplication(WebSession.Unique("AC"), WebSession.Unique("BS"), 650, "1");
            // 150 of it marked settled.
            WebSession.Execute("UPDATE ch_fee_recvapplication SET SETTLERMB = 150 WHERE GID = @p0", gid);
            // recvapptotal answers 650 and what is left: 650 - 150 = 500.
            Assert.Equal("{total:[{id:\"" + gid + "\",\"rmb\":\"650.0000\",\"usd\":\"0.0000\",\"rmbsettle\":\"500.0000\",\"usdsettle\":\"0.0000\"}]}",
                WebSession.Admin().Data("Settlements/RecvAppAuditGridSource.aspx?handle=recvapptotal&recvappid=" + gid));
        }
    
        /// <summary>
        /// Posts the client password form in a new session without sign-in and returns the answer
        /// page.
        /// </summary>
        private static string ChangeClientPassword(string login, string old, string next, string again)
        {
            // Clients change their password without signing in, so a bare session is enough.
            var web = new WebSession();
            // The form is fetched for its view state.
            string page = web.Get("Accounts/ClientChangePassword.aspx");
            // btLogin as the event target presses the form's button with login, old password, new
            // password and its confirmation.
            return web.PostBack("Accounts/ClientChangePassword.aspx", page, "btLogin", new System.Collections.Generic.Dictionary<string, string> {
                { "tbLOGINNAME", login }, { "tbLOGINPASSWORD", old }, { "tbLPWNEW", next }, { "tbLPWACK", again } });
        }

        // Accounts/ClientChangePassword.aspx: a client changes its own password
        [Fact]
        public void AClientChangesItsPassword()
        {
            // A client login and its GID.
            string login = WebSession.Unique("cli"), gid = Guid.NewGuid().ToString();
            // A client with a login and the password old1, not stopped.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, LOGINNAME, LOGINPASSWORD, ISSTOP) VALUES (@p0, @p1, @p1, @p1, 'old1', 0)", gid, login);
            // The change succeeds with the success message.
            Assert.Contains("操作成功！", ChangeClientPassword(login, "old1", "new2", "new2"));
            // The new password is stored as typed.
            Assert.Equal("new2", WebSession.Scalar("SELECT LOGINPASSWORD FROM info_client WHERE GID = @p0", gid));
        }

        [Fact]
        public void AClientPasswordChangeNeedsTheRightPasswordAndTheSameNewOneTwice()
        {
            // A client login for the refusals.
            string login = WebSession.Unique("cli");
            // A client with the password old1.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, LOGINNAME, LOGINPASSWORD, ISSTOP) VALUES (@p0, @p1, @p1, @p1, 'old1', 0)", Guid.NewGuid().ToString(), login);
            // Different new passwords are refused with the mismatch message.
            Assert.Contains("两次输入的新密码不一致", ChangeClientPassword(login, "old1", "new2", "new3"));
            // An empty old password is refused with the empty-field message.
            Assert.Contains("不能为空", ChangeClientPassword(login, "", "new2", "new2"));
            // A wrong old password is answered with the unknown-login message.
            Assert.Contains("用户名不存在", ChangeClientPassword(login, "wrong", "new2", "new2"));
            // None of the three changed the stored password.
            Assert.Equal("old1", WebSession.Scalar("SELECT LOGINPASSWORD FROM info_client WHERE LOGINNAME = @p0", login));
        }
    
        /// <summary>
        /// Posts the forgotten-password form with a company's full name in a new session and
        /// returns the answer page.
        /// </summary>
        private static string ForgetPassword(string company)
        {
            // No sign-in is needed for this form.
            var web = new WebSession();
            // The form is fetched for its view state.
            string page = web.Get("Accounts/ForgetPassWord.aspx");
            // Button1 is both the event target and a posted field, the way its button post reaches
            // the page.
            return web.PostBack("Accounts/ForgetPassWord.aspx", page, "Button1", new System.Collections.Generic.Dictionary<string, string> { { "tbDESCRIPTION", company }, { "Button1", "Button1" } });
        }

        // Accounts/ForgetPassWord.aspx: a client asks for its login by its company's full name (the
        // mail that carries it goes to an outside host, not tried here)
        [Fact]
        public void AForgottenPasswordIsLookedUpByTheCompanysFullName()
        {
            // A login and two company full names made from it.
            string login = WebSession.Unique("cli"), company = "忘记密码公司" + login, nologin = "无账号公司" + login;
            // A client with the full name, a login, a password and an email.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, DESCRIPTION, LOGINNAME, LOGINPASSWORD, EMAIL, ISSTOP) VALUES (@p0, @p1, @p1, @p2, @p1, 'pw', 'nobody@example.com', 0)", Guid.NewGuid().ToString(), login, company);
            // A client with a full name but an empty login.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, DESCRIPTION, LOGINNAME, ISSTOP) VALUES (@p0, @p1, @p1, @p2, '', 0)", Guid.NewGuid().ToString(), login + "n", nologin);
            // A client with a login gets no alert in the answer.
            Assert.DoesNotContain("alert(", ForgetPassword(company));
            // A client without a login gets the no-account message.
            Assert.Contains("此用户无登陆系统的账号", ForgetPassword(nologin));
            // A name no client has gets the account-does-not-exist message.
            Assert.Contains("账号不存在，请重新注册！", ForgetPassword("没有这家公司" + login));
            // An empty name gets the enter-full-name message.
            Assert.Contains("请输入公司全称！", ForgetPassword(""));
        }
    
        // CW/CwInvoiceApplicationGridSource.aspx: the invoices to make vouchers of
        [Fact]
        public void InvoiceVoucherSourceListsTheInvoicesWithoutAVoucherAndChecksThem()
        {
            // The voucher source runs as the admin.
            var web = WebSession.Admin();
            // An invoice under its own bill number.
            string billno = WebSession.Unique("IV"), invoiceno = WebSession.Unique("FP"), gid = AddInvoice(billno, invoiceno, false);
            // BILLSTATUS 1 is set here, since AddInvoice leaves it unset.
            WebSession.Execute("UPDATE ch_fee_invoice SET BILLSTATUS = 1 WHERE GID = @p0", gid);
            // The list address.
            string grid = "CW/CwInvoiceApplicationGridSource.aspx?handle=makeoutlist&cur_page=1&show_page=30";
            // The row's first text cell, the voucher number, is empty.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"\",", web.Data(grid + Search("{\"no\":\"" + billno + "\"}")));
            // Further on come bill number, invoice number, customer, payee, amount, currency and
            // user.
            Assert.Contains("\"" + billno + "\",\"" + invoiceno + "\",\"青岛船代\",\"青岛船代有限公司\",\"800.0000\",\"RMB\",\"管理员\"", web.Data(grid + Search("{\"no\":\"" + billno + "\"}")));
            // One page for one match.
            Assert.Equal("1", web.Data("CW/CwInvoiceApplicationGridSource.aspx?handle=makeoutlistpage&show_page=30" + Search("{\"no\":\"" + billno + "\"}")));

            // Giving the invoice a voucher number.
            WebSession.Execute("UPDATE ch_fee_invoice SET VOUCHERNO = 'V-2' WHERE GID = @p0", gid);
            // The default list leaves it out.
            Assert.Equal("{rows:[]}", web.Data(grid + Search("{\"no\":\"" + billno + "\"}")));
            // With cbisv true it comes back with its voucher number.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"V-2\",", web.Data(grid + Search("{\"no\":\"" + billno + "\",\"cbisv\":\"true\"}")));
            // isvouchers refuses a second voucher.
            Assert.StartsWith("有已生成的凭证，不能重复生成！", web.Data("CW/CwInvoiceApplicationGridSource.aspx?handle=isvouchers&gids=" + gid));
        }

        // CW/CwInvoiceApplicationGridSource.aspx: an invoice found by its invoice number is counted too
        [Fact]
        public void InvoiceVoucherSourceCountsTheInvoicesFoundByTheirInvoiceNumber()
        {
            // The source runs as the admin.
            var web = WebSession.Admin();
            // An invoice whose invoice number is searched for below.
            string invoiceno = WebSession.Unique("FP"), gid = AddInvoice(WebSession.Unique("IV"), invoiceno, false);
            // BILLSTATUS 1, as the list needs.
            WebSession.Execute("UPDATE ch_fee_invoice SET BILLSTATUS = 1 WHERE GID = @p0", gid);
            // The no filter finds the invoice by its invoice number as well as by its bill number.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\"", web.Data("CW/CwInvoiceApplicationGridSource.aspx?handle=makeoutlist&cur_page=1&show_page=30" + Search("{\"no\":\"" + invoiceno + "\"}")));
            // The count handle agrees: one page.
            Assert.Equal("1", web.Data("CW/CwInvoiceApplicationGridSource.aspx?handle=makeoutlistpage&show_page=30" + Search("{\"no\":\"" + invoiceno + "\"}")));
        }
    
        // Invoice/RecvSettleInvoiceVerification.aspx with Invoice/InvoiceApplicationGridSource.aspx:
        // the invoices whose fees are not yet settled against them
        [Fact]
        public void UnverifiedInvoiceListShowsAnInvoiceWithFees()
        {
            // The unverified list runs as the admin.
            var web = WebSession.Admin();
            // Its page asks for unverifyinvoice.
            Assert.Contains("InvoiceApplicationGridSource.aspx?handle=unverifyinvoice", Open(web, "Invoice/RecvSettleInvoiceVerification.aspx"));
            // The invoice's bill number, its bill and its invoice number.
            string billno = WebSession.Unique("IV"), bsno = WebSession.Unique("BS"), invoiceno = WebSession.Unique("FP");
            // An invoice of 800.
            string gid = AddInvoice(billno, invoiceno, false);
            // A line of category 7 ties a receivable fee of 800 to the invoice.
            AddLine(billno, bsno, AddBillFee(bsno, 1, 800), 1, 800, 800, 7);
            // Filtered by the invoice number.
            string grid = "Invoice/InvoiceApplicationGridSource.aspx?handle=unverifyinvoice&cur_page=1&show_page=30" + Search("{\"no\":\"" + invoiceno + "\"}");
            // The row shows type 1's label, ISNEEDFEE 1, ISDELETE 0, the invoice number, an empty
            // cell, customer, payee, amount, currency, user, time and two empty cells.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"0\",\"申请发票\",\"1\",\"0\",\"" + invoiceno + "\",\"\",\"青岛船代\",\"青岛船代有限公司\",\"800.0000\",\"RMB\",\"管理员\",\"2026-4-6 0:00:00\",\"\",\"\"]}]}", web.Data(grid));
            // One page for one match.
            Assert.Equal("1", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=unverifyinvoicepage&show_page=30" + Search("{\"no\":\"" + invoiceno + "\"}")));
        }
    
        /// <summary>A settlement of one payable fee of 500 on a sea export bill, with all its accounts.</summary>
        private static string AddFullSettlement(string billno, string bsno, out string fee)
        {
            // The settlement's GID.
            string gid = Guid.NewGuid().ToString();
            // Every account's currency, rate and money is set: accounts 500, prepay 0, AHSR 500,
            // financial 0, advance 0, so the edit pages have a full settlement to show.
            WebSession.Execute("INSERT INTO ch_fee_Settlement (GID, BILLNO, BILLSTATUS, SETTLEMODE, SETTLETYPE, CUSTOMERNAME, AMOUNTRMB, AMOUNTUSD, REMARK, VOUCHERNO, ACCOUNTRMB, ACCOUNTUSD, SETTLEUSER, ISDELETE, "
                + "ACCOUNTS_CURRENCY, ACCOUNTS_RATE, ACCOUNTS_MONEY, PREPAY_CURRENCY, PREPAY_RATE, PREPAY_MONEY, AHSR_CURRENCY, AHSR_RATE, AHSR_MONEY, FINANCIAL_CURRENCY, FINANCIAL_RATE, FINANCIAL_MONEY, ADVANCE_CURRENCY, ADVANCE_RATE, ADVANCE_MONEY) "
                + "VALUES (@p0, @p1, 1, 1, 3, N'青岛船代', 500, 0, N'付费结算', '', '', '', @p2, 0, 'RMB', 1, 500, 'RMB', 1, 0, 'RMB', 1, 500, 'RMB', 1, 0, 'RMB', 1, 0)", gid, billno, Admin);
            // The payable fee of 500 goes to the caller through out.
            fee = AddBillFee(bsno, 2, 500);
            // A line of category 8 under the settlement with DOAMOUNT 0.
            AddLine(billno, bsno, fee, 2, 500, 0, 8);
            // Returned for the edit pages and sources.
            return gid;
        }

        // Settlements/SettlementEdit.aspx: a settlement opened from its list, with the bills its
        // lines are on
        [Fact]
        public void SettlementEditShowsTheSettlementAndItsBills()
        {
            // A full settlement with its fee.
            string billno = WebSession.Unique("DR"), bsno = WebSession.Unique("BS"), fee, gid = AddFullSettlement(billno, bsno, out fee);

            // The edit page runs as the admin.
            var web = WebSession.Admin();
            // Opened by the settlement's GID.
            string page = web.Get("Settlements/SettlementEdit.aspx?id=" + gid);
            // The bill number text box holds its number.
            Assert.Contains("id=\"txt_billno\" type=\"text\" value=\"" + billno + "\"", page);
            // The RMB text box holds 500 with four decimals.
            Assert.Contains("id=\"txt_rmb\" type=\"text\" value=\"500.0000\"", page);
            // Status 1 shows as its label in the status text box.
            Assert.Contains("id=\"txt_billstatus\" type=\"text\" value=\"锁定\"", page);
            // The bills of the settlement's lines come as HTML-encoded JSON in the page; the bill
            // has no status of its own, so the unlocked label shows.
            Assert.Contains("{opinfo:[{bsno:&quot;" + bsno + "&quot;,&quot;bsstatus&quot;:&quot;未锁定&quot;,&quot;mblno&quot;:&quot;M" + bsno + "&quot;", page);
            // The page asks SettlementGridSource.aspx for settleeditfee.
            Assert.Contains("SettlementGridSource.aspx?handle=settleeditfee", page);
            // That handle lists the fee for the settlement's GID and BSNO.
            Assert.StartsWith("{rows:[{id:\"" + fee + "\"", web.Data("Settlements/SettlementGridSource.aspx?handle=settleeditfee&settlementid=" + gid + "&bsno=" + bsno));
        }
    
        // Settlements/PaySettlementEdit.aspx: a pay settlement opened from its list, its bills and
        // fees from PayApplicationGridSource.aspx
        [Fact]
        public void PaySettlementEditShowsTheSettlementWithItsBillsAndFees()
        {
            // The edit page runs as the admin.
            var web = WebSession.Admin();
            // A full settlement with its fee.
            string billno = WebSession.Unique("DR"), bsno = WebSession.Unique("BS"), fee, gid = AddFullSettlement(billno, bsno, out fee);
            // Opened by GID.
            string page = web.Get("Settlements/PaySettlementEdit.aspx?id=" + gid);
            // The bill number text box holds its number.
            Assert.Contains("id=\"txt_billno\" type=\"text\" value=\"" + billno + "\"", page);
            // Its bills come from the payasettleopseaelist handle.
            Assert.Contains("PayApplicationGridSource.aspx?handle=payasettleopseaelist", page);
            // The bills by the settlement's id: customer, an empty cell, MBLNO.
            Assert.StartsWith("{rows:[{id:\"" + bsno + "\",data:[\"0\",\"青岛船代\",\"\",\"M" + bsno + "\"", web.Data("Settlements/PayApplicationGridSource.aspx?handle=payasettleopseaelist&paysettleid=" + gid));
            // The fees of one bill: side, fee name, customer.
            Assert.StartsWith("{rows:[{id:\"" + fee + "\",data:[\"0\",\"付\",\"海运费\",\"青岛船代\",", web.Data("Settlements/PayApplicationGridSource.aspx?handle=paysettlefeelist&paysettleid=" + gid + "&bsno=" + bsno));
        }
    
        // Invoice/InvoiceApplicationEdit.aspx: an invoice application opened from its list, with the
        // bills and fees it applies for
        [Fact]
        public void InvoiceApplicationEditShowsTheApplicationWithItsBillsAndFees()
        {
            // The edit page runs as the admin.
            var web = WebSession.Admin();
            // A receivable fee of 800 on a new bill.
            string billno = WebSession.Unique("IA"), bsno = WebSession.Unique("BS"), gid = Guid.NewGuid().ToString(), fee = AddBillFee(bsno, 1, 800);
            // A line of category 6 ties it to the application.
            AddLine(billno, bsno, fee, 1, 800, 0, 6);
            // An application of 800 with an empty invoice number.
            WebSession.Execute("INSERT INTO ch_fee_invoiceapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, INVOICENO, APPLYAMOUNT, CURRENCY, APPLICANT, APPLYTIME, REMARK, ISDELETE) "
                + "VALUES (@p0, @p1, 1, N'青岛船代', '', 800, 'RMB', @p2, '2026-04-05', N'开票申请', 0)", gid, billno, Admin);
            // Opened by GID.
            string page = web.Get("Invoice/InvoiceApplicationEdit.aspx?id=" + gid);
            // The RMB text box holds 800.
            Assert.Contains("id=\"txt_rmb\" type=\"text\" value=\"800.0000\"", page);
            // The bill comes as HTML-encoded JSON with its unlocked label and MBLNO.
            Assert.Contains("{opinfo:[{bsno:&quot;" + bsno + "&quot;,&quot;bsstatus&quot;:&quot;未锁定&quot;,&quot;mblno&quot;:&quot;M" + bsno + "&quot;", page);
            // invoiceappeditfee lists the fee with its receivable side, name and customer.
            Assert.StartsWith("{rows:[{id:\"" + fee + "\",data:[\"0\",\"收\",\"海运费\",\"青岛船代\",", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=invoiceappeditfee&invoiceappid=" + gid + "&bsno=" + bsno));
        }
    
        // Settlements/LaborTimeEdit.aspx (the received amount form): an amount received from a
        // customer is entered and then listed for verification
        [Fact]
        public void AReceivedAmountEnteredOnItsFormIsListedForVerification()
        {
            // The form runs as the admin.
            var web = WebSession.Admin();
            // A client GID and a short name of its own.
            string client = Guid.NewGuid().ToString(), name = WebSession.Unique("到账客户");
            // The client the amount is received from.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, ISSTOP) VALUES (@p0, @p1, @p1, 0)", client, name);
            // The form is opened for a new amount.
            string page = web.Get("Settlements/LaborTimeEdit.aspx?handle=add");
            // The admin's display name is on the form.
            Assert.Contains("管理员", page);
            // h_post 1 saves; the client is named by its GID, with amount, currency, type 3,
            // voucher, time and remark.
            string saved = web.PostBack("Settlements/LaborTimeEdit.aspx?handle=add", page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_post", "1" }, { "h_clientid", client }, { "txt_name", "到账一" }, { "txt_recvamount", "1234.5" }, { "sel_currency", "RMB" }, { "sel_settletype", "3" },
                { "txt_voucher", "PZ1" }, { "txt_recvtime", "2026-04-09 10:00:00" }, { "txt_remark", "电汇到账" } });
            // The save answers its success message.
            Assert.Contains("保存成功！", saved);
            // The number the save gave the amount is read from the page's number div.
            string no = Regex.Match(saved, "id=\"dvRecvAmountNoVal\">([^<]+)<").Groups[1].Value;
            // The amount is stored for the client under that number with type 3.
            Assert.Equal(1234.5m, Convert.ToDecimal(WebSession.Scalar("SELECT RECVAMOUNT FROM ch_fee_recvamount WHERE CLIENTID = @p0 AND NO = @p1 AND SETTLETYPE = 3", client, no)));

            // Searched by customer, the list shows description, number, amount, customer name,
            // user, time and currency.
            Assert.Contains("\"到账一\",\"" + no + "\",\"1234.5000\",\"" + name + "\",\"管理员\",\"2026-4-9 10:00:00\",\"RMB\",",
                web.Data("Settlements/SettlementGridSource.aspx?handle=getrecvamount&cur_page=1&show_page=30" + Search("{\"cus\":\"" + name + "\"}")));

            // unverified, it is listed as such
            string gid = (string)WebSession.Scalar("SELECT GID FROM ch_fee_recvamount WHERE CLIENTID = @p0", client);
            // The unverified list shows the amount with nothing verified against it.
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"到账一\",\"1234.5000\",\"" + name + "\"", web.Data("Settlements/SettlementGridSource.aspx?handle=getunverfiyrecvamount&cur_page=1&show_page=30"));
        }
    
        // Settlements/CommonPaySettlement.aspx (fees chosen for settling) and Settlements/DoSettlement.aspx,
        // which it opens with them: settling makes the settlement and settles the fee
        [Fact]
        public void FeesChosenForSettlingAreSettledOnTheSettlementScreen()
        {
            // The settling runs as the admin.
            var web = WebSession.Admin();
            // A payable fee of 300.
            string bsno = WebSession.Unique("BS"), fee = AddBillFee(bsno, 2, 300);
            // ORDERAMOUNT is given 0, since AddFee's insert leaves it unset.
            WebSession.Execute("UPDATE ch_fee SET ORDERAMOUNT = 0 WHERE GID = @p0", fee);
            // The choosing page is kept for its post-back.
            string page = Open(web, "Settlements/CommonPaySettlement.aspx");
            // Its order search comes from SettlementGridSource.aspx.
            Assert.Contains("SettlementGridSource.aspx?handle=ordersearch", page);
            // The bill is found with its business type label and customer.
            Assert.Contains("{id:\"" + bsno + "\",data:[\"0\",\"海运出口\",\"青岛船代\"", web.Data("Settlements/SettlementGridSource.aspx?handle=ordersearch&do=paysettle" + Search("{\"bno\":\"" + bsno + "\"}")));
            // The fee list shows the fee with its side, customer, name, currency and 300 in three
            // amount cells.
            Assert.Equal("{rows:[{id:\"" + fee + "\",data:[\"0\",\"付\",\"青岛船代\",\"海运费\",\"RMB\",\"300.0000\",\"300.0000\",\"300.0000\",\"\"]}]}", web.Data("Settlements/SettlementGridSource.aspx?handle=feelist&bsno=" + bsno));

            // The chosen fees as the page's script caches them: id, side, currency, the amounts to
            // settle, a customer code, a fee name and the bill; the customer code is what the
            // settlement is stored under.
            string cache = "{\"fees\":[{\"id\":\"" + fee + "\",\"type\":\"2\",\"cur\":\"RMB\",\"stl\":\"300\",\"cstl\":\"300\",\"ustl\":\"300\",\"cus\":\"QDCD\",\"fname\":\"OF\",\"bsno\":\"" + bsno + "\",\"ocstl\":\"300\"}]}";
            // Posting the cache answers a script that opens the settlement dialog.
            Assert.Contains("openDialog();", web.PostBack("Settlements/CommonPaySettlement.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> { { "h_feecache", cache } }));
            // The settlement page reads the chosen fees from paysettlesession; the rates come in
            // the address.
            string url = "Settlements/DoSettlement.aspx?obj=paysettlesession&currency=RMB&uex=0.15&rex=6.8", settle = web.Get(url);
            // The page carries the cache back, HTML-encoded.
            Assert.Contains(System.Net.WebUtility.HtmlEncode(cache), settle);
            // h_enter 1 settles with mode 3 and one RMB payment of 300.
            string done = web.PostBack(url, settle, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "1" }, { "sel_settlemode", "3" }, { "h_settleinfo", "{\"settles\":[{\"id\":\"RMB\",\"cur\":\"RMB\",\"amount\":\"300\",\"account\":\"\",\"bank\":\"\"}]}" } });
            // The settlement's number comes back in its text box.
            string billno = Regex.Match(done, "id=\"txt_billNO\" type=\"text\" value=\"([^\"]+)\"").Groups[1].Value;
            // Pay settlement numbers start with DR.
            Assert.StartsWith("DR", billno);
            // The settlement of 300 is stored under the cache's customer code with BILLTYPE 2 and
            // type 3.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTRMB FROM ch_fee_settlement WHERE BILLNO = @p0 AND CUSTOMERNAME = 'QDCD' AND BILLTYPE = 2 AND SETTLETYPE = 3", billno)));
            // The fee is settled in full: 300 and status 9.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 9", fee)));
            // A settled fee drops out of the fee list.
            Assert.Equal("{rows:[]}", web.Data("Settlements/SettlementGridSource.aspx?handle=feelist&bsno=" + bsno));
        }
    
        // Settlements/DoSettlement.aspx: a credit fee (a negative amount) settled in part is partly settled (8)
        [Fact]
        public void ACreditFeeSettledInPartIsPartlySettled()
        {
            // The settling runs as the admin.
            var web = WebSession.Admin();
            // A payable credit fee of -300.
            string bsno = WebSession.Unique("BS"), fee = AddBillFee(bsno, 2, -300);
            // ORDERAMOUNT is given 0, as in the previous test.
            WebSession.Execute("UPDATE ch_fee SET ORDERAMOUNT = 0 WHERE GID = @p0", fee);
            // The choosing page for its post-back.
            string page = Open(web, "Settlements/CommonPaySettlement.aspx");
            // Only -100 of the -300 is chosen.
            string cache = "{\"fees\":[{\"id\":\"" + fee + "\",\"type\":\"2\",\"cur\":\"RMB\",\"stl\":\"-100\",\"cstl\":\"-100\",\"ustl\":\"-100\",\"cus\":\"QDCD\",\"fname\":\"OF\",\"bsno\":\"" + bsno + "\",\"ocstl\":\"-100\"}]}";
            // Posting the cache opens the dialog.
            Assert.Contains("openDialog();", web.PostBack("Settlements/CommonPaySettlement.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> { { "h_feecache", cache } }));
            // The same settlement page as the previous test.
            string url = "Settlements/DoSettlement.aspx?obj=paysettlesession&currency=RMB&uex=0.15&rex=6.8";
            // One RMB payment of -100.
            web.PostBack(url, web.Get(url), "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "1" }, { "sel_settlemode", "3" }, { "h_settleinfo", "{\"settles\":[{\"id\":\"RMB\",\"cur\":\"RMB\",\"amount\":\"-100\",\"account\":\"\",\"bank\":\"\"}]}" } });
            // -100 settled of -300 is part of the fee, so its status is 8, not 9.
            Assert.Equal(-100m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 8", fee)));
        }
    
        // Invoice/InvoiceMakeOut.aspx (the invoice query): the list by amount and its Excel export
        [Fact]
        public void InvoiceQueryListsByAmountAndExportsTheListToExcel()
        {
            // The query runs as the admin.
            var web = WebSession.Admin();
            // The page is kept for the export post-back.
            string page = Open(web, "Invoice/InvoiceMakeOut.aspx");
            // An invoice of 800.
            string billno = WebSession.Unique("IV"), invoiceno = WebSession.Unique("FP"), gid = AddInvoice(billno, invoiceno, false);
            // A lower bound of 700 keeps the 800 invoice.
            string search = Search("{\"no\":\"" + invoiceno + "\",\"amount1\":\"700\"}");
            // Found with that bound.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=makeoutlist&cur_page=1&show_page=30" + search));
            // With a bound of 900 it is not, since 800 is below it.
            Assert.Equal("{rows:[]}", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=makeoutlist&cur_page=1&show_page=30" + Search("{\"no\":\"" + invoiceno + "\",\"amount1\":\"900\"}")));

            // The excel handle answers the list's SQL.
            string sql = web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=makeoutlistexcel" + search);
            // The SQL starts by turning INVOICETYPE into its label.
            Assert.StartsWith("SELECT CASE WHEN A.INVOICETYPE = 1", sql);
            // Posted back with the columns to export and the image button's coordinates.
            string excel = web.PostBack("Invoice/InvoiceMakeOut.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "hdSQL", sql }, { "hdNAMES", "INVOICETYPE,ISNEEDFEE,ISDELETE,BILLNO,INVOICENO" }, { "ibExcel.x", "1" }, { "ibExcel.y", "1" } });
            // The invoice number is in the file before the page's markup.
            Assert.Contains(invoiceno, File(excel));
        }
    
        // Settlements/DoPayApplicationSettlement.aspx with its grid source: the prepayments of the
        // customer that a settlement can use, and what settlements used of one
        [Fact]
        public void PaySettlementOffersTheCustomersPrepaymentsAndShowsTheirUse()
        {
            // The page and source run as the admin.
            var web = WebSession.Admin();
            // The page names its grid source.
            Assert.Contains("DoPayApplicationSettlementGridSource.aspx", web.Get("Settlements/DoPayApplicationSettlement.aspx"));
            // A customer, a prepayment number and its GID.
            string customer = WebSession.Unique("预付客户"), billno = WebSession.Unique("YF"), gid = Guid.NewGuid().ToString();
            // A payable prepayment of 1000 of which 200 is used.
            WebSession.Execute("INSERT INTO ch_fee_advance_payment (GID, LINKGID, BILLNO, FEETYPE, CUSTOMERNAME, CURRENCY, AMOUNT, DOAMOUNT, EXCHANGERATE, CREATETIME, ISDELETE, COMPANYID) "
                + "VALUES (@p0, '', @p1, '2', @p2, 'RMB', 1000, 200, 1, '2026-04-10', 0, 'C0000000-0000-0000-0000-000000000001')", gid, billno, customer);
            // The settlement that used 200 of it, under its own settlement number.
            WebSession.Execute("INSERT INTO ch_fee_advance_payment_detail (GID, BILLNO, SETTLEBILLNO, FEETYPE, CUSTOMERNAME, CURRENCY, DOAMOUNT, SETTLEUSER, SETTLETIME, LINKGID, ISDELETE, COMPANYID) "
                + "VALUES (@p0, @p1, 'DR-USED', '2', @p2, 'RMB', 200, @p3, '2026-04-11', @p4, 0, 'C0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), billno, customer, Admin, gid);
            // The source's address prefix.
            string grid = "Settlements/DoPayApplicationSettlementGridSource.aspx?";
            // The init read answers XML: customer, number, time, currency, rate 1, the 1000
            // prepaid and 800 left, 1000 less the 200 used.
            Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + gid + "\"><cell>0</cell><cell>" + customer + "</cell><cell>" + billno + "</cell><cell>2026-4-10 0:00:00</cell><cell>RMB</cell><cell>1.0000</cell><cell>1000.0000</cell><cell>800.0000</cell></row></rows>",
                web.Data(grid + "read=init&handle=add&feetype=2&customername=" + Uri.EscapeDataString(customer)));
            // getshow answers JSON keyed by the settlement number, with customer, currency, the
            // 200 used, user and time.
            Assert.Equal("{rows:[{id:\"DR-USED\",data:[\"DR-USED\",\"" + customer + "\",\"RMB\",\"200.0000\",\"管理员\",\"2026-4-11 0:00:00\"]}]}", web.Data(grid + "read=getshow&feetype=2&billno=" + billno));
        }
    
        // Invoice/InvoiceVerificationEdit.aspx (opened from the unverified invoice list): the fees of
        // an invoice chosen in the verification cache, their amounts changed there, are settled against
        // the invoice, which stays on the unverified list while part of it is open
        [Fact]
        public void AnInvoicesFeesAreSettledAgainstIt()
        {
            // The verification runs as the admin.
            var web = WebSession.Admin();
            // A receivable fee of 800 on a new bill.
            string billno = WebSession.Unique("IV"), bsno = WebSession.Unique("BS"), invoiceno = WebSession.Unique("FP"), fee = AddBillFee(bsno, 1, 800);
            // An invoice of 800 and a cache name for the chosen fees.
            string gid = AddInvoice(billno, invoiceno, false), cache = WebSession.Unique("verify");
            // A line of category 7 ties the fee to the invoice at 800.
            AddLine(billno, bsno, fee, 1, 800, 800, 7);
            // unverificationfee lists the fee with MBLNO, HBLNO, customer, name, side and 800.
            Assert.StartsWith("{rows:[{id:\"" + fee + "\",data:[\"0\",\"\",\"M" + bsno + "\",\"H" + bsno + "\",\"青岛船代\",\"海运费\",\"收\",\"800.0000\",",
                web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=unverificationfee&invoiceid=" + gid + "&cur_page=1&show_page=30"));
            // checkverifyfee with checktype 1 puts the fee in the cache.
            Assert.StartsWith("{\"verify\":[{", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=checkverifyfee&invoiceid=" + gid + "&verifyfee=" + fee + "&checktype=1&cachename=" + cache));
            // the amount settled against the invoice changed to 500 in the chosen fees
            Assert.StartsWith("{\"verify\":[{", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=editverifyfee&invoiceid=" + gid + "&verifyfee=" + fee + "&doamount=500&unamount=300&cachename=" + cache));

            // The verification page, opened by the invoice's GID.
            string page = web.Get("Invoice/InvoiceVerificationEdit.aspx?id=" + gid);
            // Its fees come from unverificationfee.
            Assert.Contains("handle=unverificationfee", page);
            // h_post 1 settles the cache with RMB ticked and a total of 500.
            Assert.Contains("操作成功", web.PostBack("Invoice/InvoiceVerificationEdit.aspx?id=" + gid, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_post", "1" }, { "h_cacheid", cache }, { "ck_rmb", "on" }, { "h_rmbtotal", "500" }, { "h_usdtotal", "0" }, { "h_customer", "青岛船代" },
                { "h_settlemode", "3" }, { "h_remark", "发票核销" }, { "txt_settleTime", "2026-04-12 09:00:00" } }));
            // 500 of 800 settled leaves the fee partly settled, 8.
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 8", fee)));
            // The settlement of 500 is found through the line whose INVOICESETTLENO is the
            // invoice's bill number, with mode 3.
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT s.AMOUNTRMB FROM ch_fee_settlement s INNER JOIN ch_fee_do d ON d.BILLNO = s.BILLNO WHERE d.FEEID = @p0 AND d.INVOICESETTLENO = @p1 AND s.SETTLEMODE = 3", fee, billno)));
            // 300 is still open, so the invoice stays on the unverified list.
            Assert.DoesNotContain("{rows:[]}", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=unverifyinvoice&cur_page=1&show_page=30" + Search("{\"no\":\"" + invoiceno + "\"}")));
        }
    
        // Settlements/SettlementGridSourceApp.aspx: the pay settlements with the applications each
        // settled (F_SQDH)
        [Fact]
        public void PaySettlementSourceListsASettlementWithTheApplicationsItSettled()
        {
            // The source runs as the admin.
            var web = WebSession.Admin();
            // A full settlement and a pay application number.
            string billno = WebSession.Unique("DR"), bsno = WebSession.Unique("BS"), fee, gid = AddFullSettlement(billno, bsno, out fee), app = WebSession.Unique("PA");
            // Links the settlement's number to the application at 500.
            WebSession.Execute("INSERT INTO ch_fee_do_payapplication (GID, BILLNO, PAYBILLNO, PAYDOAMOUNT) VALUES (@p0, @p1, @p2, 500)", Guid.NewGuid().ToString(), billno, app);
            // The handle prefix.
            string grid = "Settlements/SettlementGridSourceApp.aspx?handle=";
            // Filtered by the settlement's number.
            string list = web.Data(grid + "settlelist&cur_page=1&show_page=30" + Search("{\"no\":\"" + billno + "\"}"));
            // The row shows status, the application label, customer, type, an empty cell, USD, RMB
            // 500 and 500 again, then the user.
            Assert.StartsWith("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + billno + "\",\"锁定\",\"申请\",\"青岛船代\",\"电汇\",\"\",\"0.0000\",\"500.0000\",\"500.0000\",\"管理员\",", list);
            // The row ends with the application's number and the remark.
            Assert.EndsWith("\"" + app + "\",\"付费结算\"]}]}", list);
            // One page for one match.
            Assert.Equal("1", web.Data(grid + "settlelistpage&show_page=30" + Search("{\"no\":\"" + billno + "\"}")));
        }
    
        // Settlements/FeePayAuditService.aspx: whether a pay application was settled, rejected or
        // is still open (its audit passes go through the audit workflow, which is not set up here)
        [Fact]
        public void PayApplicationAuditServiceTellsWhetherAnApplicationWasSettled()
        {
            // The service runs as the admin.
            var web = WebSession.Admin();
            // Three applications.
            string settled = WebSession.Unique("PA"), open = WebSession.Unique("PA"), rejected = WebSession.Unique("PA");
            // Status 4, 0 and 3.
            foreach (var app in new[] { new { No = settled, Status = 4 }, new { No = open, Status = 0 }, new { No = rejected, Status = 3 } })
                WebSession.Execute("INSERT INTO ch_fee_payapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, COMPANYID) VALUES (@p0, @p1, @p2, N'青岛船代', 'C0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), app.No, app.Status);
            // The handle address; the number is added per call.
            string service = "Settlements/FeePayAuditService.aspx?handle=issettled&billno=";
            // Status 4 answers 1.
            Assert.Equal("1", web.Data(service + settled));
            // Status 0 answers 0.
            Assert.Equal("0", web.Data(service + open));
            // Status 3 answers -2.
            Assert.Equal("-2", web.Data(service + rejected));
            // A number with no application answers -1.
            Assert.Equal("-1", web.Data(service + WebSession.Unique("PA")));
        }
    
        // Invoice/InvoiceModifyGridSource.aspx: the fees of a direct invoice kept in its cache while
        // they are added and taken off, with the invoice's total
        [Fact]
        public void DirectInvoiceFeesAreAddedListedAndTakenOffWithTheTotal()
        {
            // The source runs as the admin.
            var web = WebSession.Admin();
            // A cache of its own for the direct invoice's fees.
            string grid = "Invoice/InvoiceModifyGridSource.aspx?settlectype=1&cachename=" + WebSession.Unique("direct") + "&handle=";
            // The first fee gives a total of 120.
            Assert.Equal("{total:[{\"finaltotal\":120,\"currency\":\"RMB\"}]}", web.Data(grid + "addfee&directfeeid=f1&directfeename=OF&directfeeamount=120"));
            // The second adds 30: 120 + 30 = 150.
            Assert.Equal("{total:[{\"finaltotal\":150,\"currency\":\"RMB\"}]}", web.Data(grid + "addfee&directfeeid=f2&directfeename=THC&directfeeamount=30"));
            // getdirectfee lists both with their amounts and side 1.
            Assert.Equal("{invoice:[{id:\"f1\",feename:\"OF\",currency:\"RMB\",doamount:\"120\",origamount:\"120\",ftype:\"1\",origname:\"OF\"},"
                + "{id:\"f2\",feename:\"THC\",currency:\"RMB\",doamount:\"30\",origamount:\"30\",ftype:\"1\",origname:\"THC\"}]}", web.Data(grid + "getdirectfee"));
            // Taking f1 off leaves 150 - 120 = 30.
            Assert.Equal("{total:[{\"finaltotal\":30,\"currency\":\"RMB\"}]}", web.Data(grid + "deletefee&directfeeid=f1"));
            // Only f2 is left.
            Assert.Equal("{invoice:[{id:\"f2\",feename:\"THC\",currency:\"RMB\",doamount:\"30\",origamount:\"30\",ftype:\"1\",origname:\"THC\"}]}", web.Data(grid + "getdirectfee"));
        }
    
        // Settlements/DoRecvApplicationSettlement.aspx opened for one receivable application that was
        // settled in part: settling it settles what is left of it and of its fee
        [Fact]
        public void WhatIsLeftOfAReceivableApplicationIsSettled()
        {
            // The settling runs as the admin.
            var web = WebSession.Admin();
            // An application of 650 at status 5.
            string billno = WebSession.Unique("AC"), gid = AddRecvApplication(billno, WebSession.Unique("BS"), 650, "5");
            // The application's fee, read from its line.
            string fee = (string)WebSession.Scalar("SELECT FEEID FROM ch_fee_do WHERE BILLNO = @p0", billno);
            // 150 marked settled on the application.
            WebSession.Execute("UPDATE ch_fee_recvapplication SET SETTLERMB = 150 WHERE GID = @p0", gid);
            // And on its line.
            WebSession.Execute("UPDATE ch_fee_do SET DOAMOUNT = 150 WHERE BILLNO = @p0", billno);
            // And on the fee, partly settled.
            WebSession.Execute("UPDATE ch_fee SET SETTLEMENT = 150, FEESTATUS = 8 WHERE GID = @p0", fee);
            // The page opens for the application by its number.
            string url = "Settlements/DoRecvApplicationSettlement.aspx?billno=" + billno, page = web.Get(url);
            // It shows 650 applied and 500 left, 650 - 150.
            Assert.Contains("&quot;cur&quot;:&quot;RMB&quot;,&quot;applyamount&quot;:&quot;650.0000&quot;,&quot;amount&quot;:&quot;500.0000&quot;", page);

            // h_enter 1 with mode 3 settles what is left.
            Assert.Contains("收费结算成功", web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> { { "h_enter", "1" }, { "sel_settlemode", "3" } }));
            // The application is settled in full, 650, at status 4.
            Assert.Equal(650m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLERMB FROM ch_fee_recvapplication WHERE GID = @p0 AND BILLSTATUS = '4'", gid)));
            // And its fee, 650, at status 9.
            Assert.Equal(650m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 9", fee)));
            // issettled now answers 1.
            Assert.Equal("1", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=issettled&billno=" + billno));
        }
    
        // Settlements/PaySettleApplicationEdit.aspx: a pay application opened from its list, with its
        // bills and fees from PayApplicationGridSource.aspx
        [Fact]
        public void PayApplicationEditShowsTheApplicationWithItsBills()
        {
            // The edit page runs as the admin.
            var web = WebSession.Admin();
            // A pay application of 300.
            string billno = WebSession.Unique("PA"), bsno = WebSession.Unique("BS"), gid = AddPayApplication(billno, bsno, AddBillFee(bsno, 2, 300), 300, 0);
            // Opened by GID.
            string page = web.Get("Settlements/PaySettleApplicationEdit.aspx?id=" + gid);
            // The bill number text box.
            Assert.Contains("id=\"txt_billno\" type=\"text\" value=\"" + billno + "\"", page);
            // The RMB text box holds 300.
            Assert.Contains("id=\"txt_rmb\" type=\"text\" value=\"300.0000\"", page);
            // Its bills come from payappopseaelist.
            Assert.Contains("PayApplicationGridSource.aspx?handle=payappopseaelist", page);
        }
    
        // p_update_invapplycation, as the MVC invoice application screen calls it after fees are
        // added: the application's amount is the sum of its lines
        [Fact]
        public void AddingFeesToAnInvoiceApplicationTotalsIt()
        {
            // The MVC post runs as the admin.
            var web = WebSession.Admin();
            // The application's number, its bill and its GID.
            string billno = WebSession.Unique("IA"), bsno = "topseae" + WebSession.Unique("D"), gid = Guid.NewGuid().ToString();
            // An empty application.
            WebSession.Execute("INSERT INTO ch_fee_invoiceapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, APPLYAMOUNT, CURRENCY, ISDELETE) VALUES (@p0, @p1, 1, N'青岛船代', 0, 'RMB', 0)", gid, billno);
            // A receivable fee of 500.
            string fee = AddFee(bsno, 1, 500, 0);
            // One item at 500.
            string data = "[{\"BSNO\":\"" + bsno + "\",\"FeeObjName\":\"青岛船代\",\"CH_ID\":\"" + fee + "\",\"FeeName\":\"海运费\",\"DoAmount\":500,\"FeeType\":1,\"EXRATE\":1,\"Currency\":\"RMB\",\"StlAmount\":500}]";
            // islist false and the application's GID go with the fees.
            Assert.Contains("\"Success\": true", web.Post("Account/chfee_invoiceapplication/AddDetail", new System.Collections.Generic.Dictionary<string, string> {
                { "bill", billno }, { "data", data }, { "curr", "RMB" }, { "islist", "false" }, { "GID", gid } }));
            // The application's amount is its line's 500.
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT APPLYAMOUNT FROM ch_fee_invoiceapplication WHERE GID = @p0", gid)));
            // The fee's ORDERINVOICE is set to 500.
            Assert.Equal(500m, Convert.ToDecimal(WebSession.Scalar("SELECT ORDERINVOICE FROM ch_fee WHERE GID = @p0", fee)));
        }
    
        // p_update_payapplycation and p_update_invoice, as the MVC pay application and invoice screens
        // call them after fees are added: the bill's amount is the sum of its lines
        [Fact]
        public void AddingFeesToAPayApplicationOrAnInvoiceTotalsIt()
        {
            // The MVC posts run as the admin.
            var web = WebSession.Admin();
            // A pay application, an invoice and its GID.
            string app = WebSession.Unique("PA"), invoice = WebSession.Unique("IV"), invoiceGid = Guid.NewGuid().ToString(), bsno = "topseae" + WebSession.Unique("D");
            // An empty pay application.
            WebSession.Execute("INSERT INTO ch_fee_payapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, CURR) VALUES (@p0, @p1, 0, N'青岛船代', 'RMB')", Guid.NewGuid().ToString(), app);
            // An empty invoice of type 2.
            WebSession.Execute("INSERT INTO ch_fee_invoice (GID, BILLNO, CUSTOMERNAME, CURRENCY, AMOUNT, ISDELETE, INVOICETYPE) VALUES (@p0, @p1, N'青岛船代', 'RMB', 0, 0, 2)", invoiceGid, invoice);
            // A payable fee of 300 and a receivable one of 700.
            string pay = AddFee(bsno, 2, 300, 0), recv = AddFee(bsno, 1, 700, 0);
            // The payable fee to the application.
            Assert.Contains("\"Success\": true", web.Post("Account/Chfee_payapplication/AddDetail", new System.Collections.Generic.Dictionary<string, string> {
                { "bill", app }, { "data", Details(bsno, pay, 2, 300) }, { "curr", "RMB" } }));
            // Its amount is 300.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTRMB FROM ch_fee_payapplication WHERE BILLNO = @p0", app)));
            // The receivable fee to the invoice, with its GID and an invoice number.
            Assert.Contains("\"Success\": true", web.Post("Account/Chfee_invoice/AddDetail", new System.Collections.Generic.Dictionary<string, string> {
                { "bill", invoice }, { "data", Details(bsno, recv, 1, 700) }, { "curr", "RMB" }, { "islist", "false" }, { "GID", invoiceGid }, { "invoiceno", WebSession.Unique("FP") } }));
            // Its amount is 700.
            Assert.Equal(700m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee_invoice WHERE GID = @p0", invoiceGid)));
        }
    
        // p_update_settlement_recv, as the MVC receipt process screen calls it after fees are added
        [Fact]
        public void AddingFeesToAReceiptProcessTotalsIt()
        {
            // The MVC post runs as the admin.
            var web = WebSession.Admin();
            // A settlement number and its bill.
            string billno = WebSession.Unique("SK"), bsno = "topseae" + WebSession.Unique("D");
            // A settlement of mode 5.
            WebSession.Execute("INSERT INTO ch_fee_Settlement (GID, BILLNO, BILLSTATUS, SETTLEMODE, CUSTOMERNAME, ISDELETE) VALUES (@p0, @p1, 1, 5, N'青岛船代', 0)", Guid.NewGuid().ToString(), billno);
            // A receivable fee of 900 and a payable one of 100.
            string recv = AddFee(bsno, 1, 900, 0), pay = AddFee(bsno, 2, 100, 0);
            // Details builds both items.
            Assert.Contains("\"Success\": true", web.Post("Account/Chfee_recvprocess/AddDetail", new System.Collections.Generic.Dictionary<string, string> {
                { "bill", billno }, { "data", Details(bsno, recv, 1, 900, pay, 2, 100) }, { "curr", "RMB" }, { "billtype", "1" } }));
            // 900 - 100 = 800.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTRMB FROM ch_fee_Settlement WHERE BILLNO = @p0", billno)));
        }
    
        // Settlements/FeePayAudit.aspx with RecvSettlementGridSource.aspx: the applications waiting
        // for the user's audit step, and a rejection
        [Fact]
        public void AnApplicationWaitingForTheUsersAuditIsListedAndRejected()
        {
            // The audit list runs as the admin.
            var web = WebSession.Admin();
            // Its page asks for payappauditlist.
            Assert.Contains("RecvSettlementGridSource.aspx?handle=payappauditlist", Open(web, "Settlements/FeePayAudit.aspx"));
            // An application of 650 at status 2 and a step GID.
            string billno = WebSession.Unique("AC"), gid = AddRecvApplication(billno, WebSession.Unique("BS"), 650, "2"), step = Guid.NewGuid().ToString();
            // The step's GID is also its WORKFLOWID, and the admin is its auditor.
            WebSession.Execute("INSERT INTO WorkFlow_Step (GID, NAME, STEPNO, AUDITOR, WORKFLOWID) VALUES (@p0, N'财务审核', 1, @p1, @p0)", step, Admin);
            // An unfinished workflow_do row for the application's number at that step.
            WebSession.Execute("INSERT INTO workflow_do (GID, BILLNO, STEPID, STEPNO, WORKFLOWID, ISFINISH, AUDITOR) VALUES (@p0, @p1, @p2, 1, @p2, 0, @p3)", Guid.NewGuid().ToString(), billno, step, Admin);
            // The filter by the application's number.
            string search = Search("{\"no\":\"" + billno + "\"}");
            // Status 2 shows as its submitted label.
            Assert.Equal("{rows:[{id:\"" + gid + "\",data:[\"0\",\"" + billno + "\",\"已提交\",\"青岛船代\",\"0.0000\",\"650.0000\",\"管理员\",\"2026-4-2 0:00:00\",\"收费申请\",\"op_seae\"]}]}",
                web.Data("Settlements/RecvSettlementGridSource.aspx?handle=payappauditlist&cur_page=1&show_page=30" + search));
            // One page.
            Assert.Equal("1", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=payappauditlistpage&show_page=30" + search));

            // Rejecting answers 1.
            Assert.Equal("1", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=auditreject&billno=" + billno));
            // The application's status becomes '6'.
            Assert.Equal("6", WebSession.Scalar("SELECT BILLSTATUS FROM ch_fee_recvapplication WHERE GID = @p0", gid));
        }

        /// <summary>A sea export bill of the customer given, with one fee of the kind given on it.</summary>
        private static string AddCustomerFee(string bsno, string customer, int feetype, decimal amount)
        {
            // The fee's GID.
            string fee = Guid.NewGuid().ToString();
            // The bill under the given customer.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, @p1, @p2, @p3)", bsno, customer, "M" + bsno, "H" + bsno);
            // Unlike AddFee, ORDERAMOUNT, INVOICE and ORDERINVOICE start at 0, so the choosing
            // sources count the whole 300 or 800.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) "
                + "VALUES (@p0, @p1, @p2, N'海运费', @p3, 'RMB', @p4, 0, 0, 0, 0, 0)", fee, bsno, feetype, customer, amount);
            // Returned for reads after the settlement.
            return fee;
        }

        /// <summary>What a fee-choosing screen's script does: the customer's bills found by its source, all
        /// of them chosen into the session caches named after cache, then posted (post) under cache + "p"
        /// for the next screen. Returns the source's address with the cache names.</summary>
        private static string ChooseBills(WebSession web, string source, string customer, string cache, string post)
        {
            // The customer filter for the search and the tick.
            string search = Search("{\"cus\":\"" + customer + "\"}");
            // The order search must find at least one bill.
            Assert.StartsWith("{rows:[{id:\"", web.Data(source + "&handle=ordersearch" + search));
            // The cache names end in o, b, t and p; the caller uses the p one as the next screen's
            // obj or postsession.
            string cached = source + "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            // Ticking all found bills answers state 1.
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check" + search));
            // Posting the chosen bills under the p cache answers 1.
            Assert.Equal("1", web.Data(cached + "&handle=" + post));
            // The caller may go on with this address, as ImportFee's test unticks through it.
            return cached;
        }

        // Settlements/CommonSettlement.aspx (a customer's bills chosen for paying) and
        // Settlements/DoPaySettlement.aspx, which it opens with them: saving keeps a pay settlement,
        // posting it settles the fees
        [Fact]
        public void BillsChosenForPayingAreKeptAsAPaySettlement()
        {
            // The settling runs as the admin.
            var web = WebSession.Admin();
            // The page names DoPaySettlement.aspx.
            Assert.Contains("DoPaySettlement.aspx?obj=", Open(web, "Settlements/CommonSettlement.aspx"));
            // A payable fee of 300.
            string customer = WebSession.Unique("付费客户"), bsno = WebSession.Unique("BS"), fee = AddCustomerFee(bsno, customer, 2, 300), cache = WebSession.Unique("settle");
            // Posting with a cache of nothing chosen answers -4.
            Assert.Equal("-4", web.Data("Settlements/SettlementGridSource.aspx?do=paysettle&handle=postpaysettle&ordercachename=none&postsession=" + cache + "p"));
            // The customer's bills are chosen and posted.
            ChooseBills(web, "Settlements/SettlementGridSource.aspx?do=paysettle", customer, cache, "postpaysettle");

            // The settlement page opens with the posted cache.
            string url = "Settlements/DoPaySettlement.aspx?obj=" + cache + "p&currency=1&uex=0.15&rex=6.8", page = web.Get(url);
            // Its totals: 0 receivable and 300 payable.
            Assert.Contains("&quot;recvrmb&quot;:0,&quot;recvusd&quot;:0,&quot;payrmb&quot;:300.0000,&quot;payusd&quot;:0,&quot;totalrmb&quot;:300.0000", page);
            // h_enter 1 saves the settlement without posting it.
            string saved = web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "1" }, { "sel_settlemode", "3" }, { "txt_remark", "付费结算" } });
            // The save answers its message.
            Assert.Contains("付费结算保存成功", saved);
            // The kept settlement is a run_fee_settlement of 300 under the customer, tied to the
            // fee by its run_fee_do line.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT r.AMOUNTRMB FROM run_fee_settlement r INNER JOIN run_fee_do d ON d.RUNSETTLEID = r.GID "
                + "WHERE d.FEEID = @p0 AND d.BSNO = @p1 AND r.CUSTOMERNAME = @p2 AND r.SETTLETYPE = 3", fee, bsno, customer)));

            // posted, the kept settlement becomes the pay settlement of the fee
            Assert.Contains("结算提交成功", web.PostBack(url, saved, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "2" }, { "sel_settlemode", "3" }, { "txt_remark", "付费结算" } }));
            // The ch_fee_settlement of 300 is tied to the fee, BILLTYPE 2.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT s.AMOUNTRMB FROM ch_fee_settlement s INNER JOIN ch_fee_do d ON d.BILLNO = s.BILLNO WHERE d.FEEID = @p0 AND s.BILLTYPE = 2", fee)));
            // The fee is settled in full: 300 and 9.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 9", fee)));
        }

        // Settlements/CommonPaySettleApplication.aspx (a customer's bills chosen for a pay application)
        // and Settlements/DoApplication.aspx, which it opens with them: posting makes the application
        [Fact]
        public void BillsChosenForAPayApplicationAreApplied()
        {
            // The application runs as the admin.
            var web = WebSession.Admin();
            // The page's source is SettlementGridSourceApp.aspx.
            Assert.Contains("SettlementGridSourceApp.aspx?do=paysettleapp", Open(web, "Settlements/CommonPaySettleApplication.aspx"));
            // A payable fee of 300.
            string customer = WebSession.Unique("付费客户"), bsno = WebSession.Unique("BS"), fee = AddCustomerFee(bsno, customer, 2, 300), cache = WebSession.Unique("payapp");
            // The bills are chosen and posted.
            ChooseBills(web, "Settlements/SettlementGridSourceApp.aspx?do=paysettleapp", customer, cache, "postpaysettle");

            // The application page opens with the posted cache.
            string url = "Settlements/DoApplication.aspx?obj=" + cache + "p&currency=1&uex=0.15&rex=6.8&mod=&oplb=op_seae", page = web.Get(url);
            // It shows 300 payable.
            Assert.Contains("&quot;payrmb&quot;:300.0000", page);
            // h_enter 2 posts the application.
            Assert.Contains("申请提交成功", web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "2" }, { "sel_settlemode", "3" }, { "txt_remark", "付费申请" } }));
            // The application of 300 is tied to the fee by a line of 300.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT a.AMOUNTRMB FROM ch_fee_payapplication a INNER JOIN ch_fee_do d ON d.BILLNO = a.BILLNO "
                + "WHERE d.FEEID = @p0 AND d.DOAMOUNT = 300 AND a.CUSTOMERNAME = @p1", fee, customer)));
        }

        // Settlements/CommonRecvSettleApplication.aspx (a customer's bills chosen for a receivable
        // application) and Settlements/DoRecvApplication.aspx, which it opens with them
        [Fact]
        public void BillsChosenForAReceivableApplicationAreApplied()
        {
            // The application runs as the admin.
            var web = WebSession.Admin();
            // The page's source is SettlementGridSourceApp.aspx.
            Assert.Contains("SettlementGridSourceApp.aspx?do=recvsettleapp", Open(web, "Settlements/CommonRecvSettleApplication.aspx"));
            // A receivable fee of 300.
            string customer = WebSession.Unique("收费客户"), bsno = WebSession.Unique("BS"), fee = AddCustomerFee(bsno, customer, 1, 300), cache = WebSession.Unique("recvapp");
            // the admin's range here is its own bills (db/230_bill_totals.sql, modRecvSettleAppSearch): the admin operates this one
            WebSession.Execute("UPDATE op_seae SET OP = N'管理员' WHERE BSNO = @p0", bsno);
            // bstype=0 picks the business type with the source.
            ChooseBills(web, "Settlements/SettlementGridSourceApp.aspx?do=recvsettleapp&bstype=0", customer, cache, "postpaysettle");

            // The application page.
            string url = "Settlements/DoRecvApplication.aspx?obj=" + cache + "p&currency=1&uex=0.15&rex=6.8&mod=&oplb=op_seae", page = web.Get(url);
            // It shows 300 receivable.
            Assert.Contains("&quot;recvrmb&quot;:300.0000", page);
            // h_enter 2 posts the application.
            Assert.Contains("申请提交成功", web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "2" }, { "sel_settlemode", "3" }, { "txt_remark", "收费申请" } }));
            // The application of 300 is tied to the fee by a line of 300.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT a.AMOUNTRMB FROM ch_fee_recvapplication a INNER JOIN ch_fee_do d ON d.BILLNO = a.BILLNO "
                + "WHERE d.FEEID = @p0 AND d.DOAMOUNT = 300 AND a.CUSTOMERNAME = @p1", fee, customer)));
        }

        // Settlements/CommonRecvApplicationSettlement.aspx, opened from the receivable application list
        // (RecvSettleApplication.aspx) for the chosen application: settling it settles its fees
        [Fact]
        public void AReceivableApplicationIsSettledOnItsSettlementScreen()
        {
            // The settling runs as the admin.
            var web = WebSession.Admin();
            // The application list opens this page.
            Assert.Contains("CommonRecvApplicationSettlement.aspx?id=", Open(web, "Settlements/RecvSettleApplication.aspx"));
            // An application of 650 at status 2.
            string billno = WebSession.Unique("AC"), gid = AddRecvApplication(billno, WebSession.Unique("BS"), 650, "2");
            // Its fee.
            string fee = (string)WebSession.Scalar("SELECT FEEID FROM ch_fee_do WHERE BILLNO = @p0", billno);
            // The line's DOAMOUNT is made its full amount, 650.
            WebSession.Execute("UPDATE ch_fee_do SET DOAMOUNT = AMOUNT WHERE BILLNO = @p0", billno);
            // Opened by GID and number.
            string url = "Settlements/CommonRecvApplicationSettlement.aspx?id=" + gid + "&billno=" + billno, page = web.Get(url);
            // Status 2 shows as the submitted label.
            Assert.Contains("id=\"txt_billStatus\" type=\"text\" value=\"已提交\"", page);
            // The customer text box.
            Assert.Contains("id=\"txt_customerName\" type=\"text\" value=\"青岛船代\"", page);

            // h_settle 1 settles with the customer and apply time.
            web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> { { "h_settle", "1" }, { "txt_customerName", "青岛船代" }, { "txt_applyTime", "2026-04-02 00:00:00" } });
            // The application is settled: 650 at status 4.
            Assert.Equal(650m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLERMB FROM ch_fee_recvapplication WHERE GID = @p0 AND BILLSTATUS = '4'", gid)));
            // The fee is settled: 650 at 9.
            Assert.Equal(650m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 9", fee)));
            // A settlement of 650 is under the application's number.
            Assert.Equal(650m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTRMB FROM ch_fee_settlement WHERE BILLNO = @p0 AND CUSTOMERNAME = N'青岛船代'", billno)));
        }

        // Settlements/CommonPayApplicationSettlement.aspx, opened for a pay application (its number and
        // id) by the pay application list's Settle (Settlements/PaySettleApplication.aspx): settling it
        // makes the settlement and settles the application's fees; the list then shows it settled
        [Fact]
        public void APayApplicationIsSettledOnItsSettlementScreen()
        {
            // The settling runs as the admin.
            var web = WebSession.Admin();
            // The list page is kept for its links.
            string list = Open(web, "Settlements/PaySettleApplication.aspx");
            // Its list source.
            Assert.Contains("RecvSettlementGridSource.aspx?handle=paysettle", list);
            // Its link to the application screen.
            Assert.Contains("CommonPaySettleApplication.aspx?mod=", list);
            // Its link to the settlement screen.
            Assert.Contains("CommonPayApplicationSettlement.aspx?id=", list);
            // A pay application of 300 whose line is settled, 300.
            string billno = WebSession.Unique("PA"), bsno = WebSession.Unique("BS"), fee = AddBillFee(bsno, 2, 300), gid = AddPayApplication(billno, bsno, fee, 300, 300);
            // Status 2, nothing settled on the application, rate 1 and the company set.
            WebSession.Execute("UPDATE ch_fee_payapplication SET BILLSTATUS = 2, SETTLERMB = 0, RATE = 1, COMPANYID = 'C0000000-0000-0000-0000-000000000001' WHERE GID = @p0", gid);
            // Opened by GID and number.
            string url = "Settlements/CommonPayApplicationSettlement.aspx?id=" + gid + "&billno=" + billno, page = web.Get(url);
            // The bill number text box.
            Assert.Contains("id=\"txt_billNO\" type=\"text\" value=\"" + billno + "\"", page);
            // The applicant shows as its display name.
            Assert.Contains("id=\"txt_applicant\" type=\"text\" value=\"管理员\"", page);

            // h_settle 1 settles.
            web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> { { "h_settle", "1" }, { "txt_customerName", "青岛船代" }, { "txt_applyTime", "2026-04-08 00:00:00" } });
            // The application is settled: 300 at 4.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLERMB FROM ch_fee_payapplication WHERE GID = @p0 AND BILLSTATUS = 4", gid)));
            // The fee is settled: 300 at 9.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 9", fee)));
            // A settlement of 300 with BILLTYPE 2 is under the application's number.
            Assert.NotNull(WebSession.Scalar("SELECT GID FROM ch_fee_settlement WHERE BILLNO = @p0 AND AMOUNTRMB = 300 AND BILLTYPE = 2", billno));
            // The list shows it with the settled label.
            Assert.Contains("{id:\"" + gid + "\",data:[\"0\",\"" + billno + "\",\"已结算\"", web.Data("Settlements/RecvSettlementGridSource.aspx?handle=paysettle"));
        }

        /// <summary>An invoice application made as Invoice/CommonInvoiceApplication.aspx and
        /// Invoice/InvoiceApplicationModify.aspx make it, for the customer's fee; returns its GID.</summary>
        private static string ApplyForInvoice(WebSession web, string customer, string fee)
        {
            // A cache of its own.
            string cache = WebSession.Unique("invoiceapp");
            // The customer's bills are chosen and posted under the invoice handle.
            ChooseBills(web, "Invoice/InvoiceApplicationGridSource.aspx?do=app", customer, cache, "postinvoiceapp");
            // The modify page opens with the posted cache; the address's flags are as the choosing
            // page sends them.
            string url = "Invoice/InvoiceApplicationModify.aspx?postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8&oplb=op_seae&cno=0&vel=0&mbl=1&etd=0&pol=0&pod=0&detail=0&rn=";
            // The page and the cache's grid source.
            string page = web.Get(url), grid = "Invoice/InvoiceModifyGridSource.aspx?cachename=" + cache + "p&settlectype=1&handle=";
            // The customer is on the form.
            Assert.Contains("value=\"" + customer + "\"", page);
            // The cache lists the fee at 800.
            Assert.StartsWith("{invoice:[{id:\"" + fee + "\",feename:\"海运费\",currency:\"RMB\",doamount:\"800.0000\"", web.Data(grid + "getinvoiceapp"));
            // The total is 800.
            Assert.EndsWith("\"finaltotal\":800.0000}]}", web.Data(grid + "getinvoiceapptotal"));
            // h_enter 1 applies with the total, the payee title and the remark.
            Assert.Contains("发票申请提交成功", web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "1" }, { "h_total", "RMB 800.0000" }, { "h_payable", customer + "有限公司" }, { "txt_invoiceno", "" }, { "txt_remark", "开票申请" } }));
            // The application is found through its line's fee.
            return (string)WebSession.Scalar("SELECT a.GID FROM ch_fee_invoiceapplication a INNER JOIN ch_fee_do d ON d.BILLNO = a.BILLNO WHERE d.FEEID = @p0", fee);
        }

        // Invoice/CommonInvoiceApplication.aspx (a customer's bills chosen for an invoice) and
        // Invoice/InvoiceApplicationModify.aspx, which it opens with them: applying makes the application
        [Fact]
        public void BillsChosenForAnInvoiceAreApplied()
        {
            // The application runs as the admin.
            var web = WebSession.Admin();
            // The page's source handle.
            Assert.Contains("InvoiceApplicationGridSource.aspx?do=app", Open(web, "Invoice/CommonInvoiceApplication.aspx"));
            // A receivable fee of 800.
            string customer = WebSession.Unique("开票客户"), fee = AddCustomerFee(WebSession.Unique("BS"), customer, 1, 800);
            // The application is made.
            string gid = ApplyForInvoice(web, customer, fee);
            // Stored with the customer, the payee as posted and RMB.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT APPLYAMOUNT FROM ch_fee_invoiceapplication WHERE GID = @p0 AND CUSTOMERNAME = @p1 AND INVOICECUSTNAME = @p2 AND CURRENCY = 'RMB'",
                gid, customer, customer + "有限公司")));
            // The fee's ORDERINVOICE is 800.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT ORDERINVOICE FROM ch_fee WHERE GID = @p0", fee)));
        }

        // Invoice/InvoiceMakeOutModify.aspx, opened from the invoice list's waiting applications for an application
        // (makeout): making it out makes the invoice; Invoice/InvoiceMakeOutEdit.aspx, opened from the
        // invoice list, shows it with its bill and fees
        [Fact]
        public void AnInvoiceApplicationIsMadeOutAndTheInvoiceShown()
        {
            // The making out runs as the admin.
            var web = WebSession.Admin();
            // An application of 800.
            string customer = WebSession.Unique("开票客户"), bsno = WebSession.Unique("BS"), fee = AddCustomerFee(bsno, customer, 1, 800), app = ApplyForInvoice(web, customer, fee);
            // The invoice list opens the makeout page.
            Assert.Contains("InvoiceMakeOutModify.aspx?handle=makeout&id=", Open(web, "Invoice/InvoiceMakeOutList.aspx"));
            // Opened for the application with a new invoice number.
            string url = "Invoice/InvoiceMakeOutModify.aspx?handle=makeout&id=" + app, page = web.Get(url), invoiceno = WebSession.Unique("FP");
            // The total text box shows RMB 800.
            Assert.Contains("id=\"txt_total\" type=\"text\" value=\"RMB 800.0000\"", page);
            // getinvoiceappmake lists the fee at 800.
            Assert.Contains("feename:\"海运费\",currency:\"RMB\",doamount:\"800.0000\"", web.Data("Invoice/InvoiceModifyGridSource.aspx?handle=getinvoiceappmake&invoiceappid=" + app));
            // h_enter 2 makes the invoice out.
            Assert.Contains("发票开出成功", web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "2" }, { "h_invoiceno", invoiceno }, { "txt_total", "RMB 800.0000" }, { "txt_remark", "开票" } }));
            // The invoice of 800 under the customer.
            string invoice = (string)WebSession.Scalar("SELECT GID FROM ch_fee_invoice WHERE INVOICENO = @p0 AND AMOUNT = 800 AND CUSTOMERNAME = @p1", invoiceno, customer);
            // The fee is invoiced, 800, against its ORDERINVOICE 800.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT INVOICE FROM ch_fee WHERE GID = @p0 AND ORDERINVOICE = 800", fee)));
            // The application carries the invoice number at status 3.
            Assert.Equal(invoiceno, WebSession.Scalar("SELECT INVOICENO FROM ch_fee_invoiceapplication WHERE GID = @p0 AND BILLSTATUS = 3", app));

            // The invoice list opens the edit page.
            Assert.Contains("InvoiceMakeOutEdit.aspx?id=", Open(web, "Invoice/InvoiceMakeOutList.aspx"));
            // Opened by the invoice's GID.
            string shown = web.Get("Invoice/InvoiceMakeOutEdit.aspx?id=" + invoice);
            // The invoice number text box.
            Assert.Contains("id=\"txt_invoiceno\" type=\"text\" value=\"" + invoiceno + "\"", shown);
            // The bill comes as HTML-encoded JSON.
            Assert.Contains("{opinfo:[{bsno:&quot;" + bsno + "&quot;", shown);
            // invoiceeditfee lists the fee.
            Assert.StartsWith("{rows:[{id:\"" + fee + "\"", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=invoiceeditfee&invoiceid=" + invoice + "&bsno=" + bsno));
        }

        // Invoice/ImportFee.aspx (a customer's bills chosen for an invoice without an application) and
        // Invoice/InvoiceMakeOutModify.aspx, which it opens with them (import): making out makes the
        // invoice with its fee items; a cleared choice is not posted
        [Fact]
        public void BillsChosenForAnInvoiceAreMadeOutAtOnce()
        {
            // The making out runs as the admin.
            var web = WebSession.Admin();
            // The page's source handle.
            Assert.Contains("InvoiceApplicationGridSource.aspx?do=import", Open(web, "Invoice/ImportFee.aspx"));
            // A receivable fee of 800.
            string customer = WebSession.Unique("开票客户"), bsno = WebSession.Unique("BS"), fee = AddCustomerFee(bsno, customer, 1, 800), cache = WebSession.Unique("importfee");
            // The source address is kept for the untick at the end.
            string source = ChooseBills(web, "Invoice/InvoiceApplicationGridSource.aspx?do=import", customer, cache, "postinvoiceapp");
            // The posted cache totals 800.
            Assert.EndsWith("\"finaltotal\":800.0000}]}", web.Data("Invoice/InvoiceModifyGridSource.aspx?handle=getinvoiceapptotal&settlectype=1&cachename=" + cache + "p"));

            // The makeout page opens with the posted cache.
            string url = "Invoice/InvoiceMakeOutModify.aspx?handle=import&postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8&cno=0&vel=0&mbl=1&etd=0&pol=0&pod=0&detail=0&rn=";
            // The page and a new invoice number.
            string page = web.Get(url), invoiceno = WebSession.Unique("FP");
            // The MBLNO is filled from the bill.
            Assert.Contains("id=\"txt_mblno\" type=\"text\" value=\"M" + bsno + "\"", page);
            // The customer is in a hidden field.
            Assert.Contains("id=\"h_customername\" type=\"hidden\" value=\"" + customer + "\"", page);
            // The page's make-out time is read so the same value goes back.
            string made = Regex.Match(page, "id=\"txt_makeouttime\" type=\"text\" value=\"([^\"]*)\"").Groups[1].Value;
            // h_enter 1 makes the invoice out.
            Assert.Contains("发票开出成功", web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "1" }, { "h_invoiceno", invoiceno }, { "h_customer", customer }, { "txt_total", "RMB 800.0000" }, { "txt_makeouttime", made }, { "txt_remark", "开票" } }));
            // The invoice of 800 has the fee's name in its fee items.
            string billno = (string)WebSession.Scalar("SELECT BILLNO FROM ch_fee_invoice WHERE INVOICENO = @p0 AND AMOUNT = 800 AND CUSTOMERNAME = @p1 AND FEEITEM LIKE N'%海运费%'", invoiceno, customer);
            // A line of category 7 ties the fee to the invoice at 800.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT DOAMOUNT FROM ch_fee_do WHERE BILLNO = @p0 AND FEEID = @p1 AND CATEGORY = 7", billno, fee)));

            // Unticking with an empty filter clears the choice.
            Assert.Contains("\"state\":1", web.Data(source + "&handle=cacheorder&op=uncheck" + Search("{}")));
            // Posting then answers -4, nothing chosen.
            Assert.Equal("-4", web.Data(source + "&handle=postinvoiceapp"));
        }

        // Accounts/FTPXML.aspx: the company's FTP settings saved (xml/SendFTP.xml) and shown again
        [Fact]
        public void FtpSettingsAreSavedAndShownAgain()
        {
            // The form runs as the admin.
            var web = WebSession.Admin();
            // The page and a sender name of its own.
            string page = Open(web, "Accounts/FTPXML.aspx"), sender = WebSession.Unique("edi");
            // hdExport 1 saves the server, the sender and the password.
            web.PostBack("Accounts/FTPXML.aspx", page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "hdExport", "1" }, { "tbFTPSERVE", "127.0.0.1:2121" }, { "tbSENDER", sender }, { "tbPASSWORD", "edi" }, { "hdPASSWORD", "edi" } });
            // The page is read again.
            string again = web.Get("Accounts/FTPXML.aspx");
            // The server comes back.
            Assert.Contains("value=\"127.0.0.1:2121\"", again);
            // The sender comes back.
            Assert.Contains("value=\"" + sender + "\"", again);
            // The password comes back in its box.
            Assert.Contains("name=\"tbPASSWORD\" id=\"tbPASSWORD\" value=\"edi\"", again);
        }

        // CW/CwVouchersAddingInvoice.aspx, opened from the invoice list (Invoice/InvoiceMakeOutList.aspx)
        // for the chosen invoices once the voucher source has checked them: the voucher of an invoice's
        // fees, its number on the invoice; a voucher at no rate is refused
        [Fact]
        public void AnInvoicesVoucherIsMadeFromTheInvoiceList()
        {
            // The voucher runs as the admin.
            var web = WebSession.Admin();
            // The invoice list opens the voucher page.
            Assert.Contains("CwVouchersAddingInvoice.aspx?handle=ch_fee_invoice&gids=", Open(web, "Invoice/InvoiceMakeOutList.aspx"));
            // A receivable fee of 800 and an invoice.
            string billno = WebSession.Unique("IV"), bsno = WebSession.Unique("BS"), fee = AddBillFee(bsno, 1, 800), gid = AddInvoice(billno, WebSession.Unique("FP"), false);
            // The company is set on the invoice.
            WebSession.Execute("UPDATE ch_fee_invoice SET COMPANYID = 'C0000000-0000-0000-0000-000000000001' WHERE GID = @p0", gid);
            // A line of category 7 at 800.
            AddLine(billno, bsno, fee, 1, 800, 800, 7);
            // isvouchers answers nothing, so the voucher may be made.
            Assert.Equal("", web.Data("CW/CwInvoiceApplicationGridSource.aspx?handle=isvouchers&gids=" + gid));

            // The voucher page.
            string url = "CW/CwVouchersAddingInvoice.aspx?handle=ch_fee_invoice&gids=" + gid, page = web.Get(url);
            // It sets up its preparer box.
            Assert.Contains("initcomboPREPARED", page);
            // An empty rate is refused with the rate message.
            Assert.Contains("按照系统录入汇率", web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "btnEnter", "Make the voucher" }, { "tbVOUDATE", "2026-04-06" }, { "tbRATE", "" }, { "hd_comboPREPARED", "管理员" } }));
            // With rate 6.8 and cbISRATE on the voucher is made.
            Assert.Contains("生成凭证成功！", web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "btnEnter", "Make the voucher" }, { "tbVOUDATE", "2026-04-06" }, { "tbRATE", "6.8" }, { "cbISRATE", "on" }, { "hd_comboPREPARED", "管理员" } }));
            // The voucher of 800 carries the preparer and the year and month of the posted voucher
            // date.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT v.AMTDR FROM cw_vouchers v INNER JOIN ch_fee_invoice i ON i.VOUCHERNO = v.VOUALLNO "
                + "WHERE i.GID = @p0 AND v.PREPARED = N'管理员' AND v.ACCYEAR = '2026' AND v.ACCMONTH = '04'", gid)));
            // A second voucher is refused.
            Assert.StartsWith("有已生成的凭证，不能重复生成！", web.Data("CW/CwInvoiceApplicationGridSource.aspx?handle=isvouchers&gids=" + gid));
        }

        // CW/CwVouchersAddingInvoice.aspx: an invoice's USD fees at two rates make a voucher totalling each at its own rate
        [Fact]
        public void AnInvoicesVoucherTotalsItsForeignFeesEachAtItsOwnRate()
        {
            // The voucher runs as the admin.
            var web = WebSession.Admin();
            // An invoice and its voucher page.
            string billno = WebSession.Unique("IV"), gid = AddInvoice(billno, WebSession.Unique("FP"), false), url = "CW/CwVouchersAddingInvoice.aspx?handle=ch_fee_invoice&gids=" + gid;
            // Two lines of USD 100 at 6.5 and at 7.
            foreach (decimal rate in new[] { 6.5m, 7m })
                WebSession.Execute("INSERT INTO ch_fee_do (GID, BILLNO, BSNO, FEEID, FEENAME, FEETYPE, CUSTOMERNAME, CURRENCY, EXCHANGERATE, AMOUNT, DOAMOUNT, ORIGAMOUNT, CATEGORY, ISDELETED) "
                    + "VALUES (@p0, @p1, @p2, @p3, N'海运费', 1, N'青岛船代', 'USD', @p4, 100, 100, 100, 7, 0)", Guid.NewGuid().ToString(), billno, WebSession.Unique("BS"), Guid.NewGuid().ToString(), rate);
            // cbISRATE on with 6.8 typed.
            Assert.Contains("生成凭证成功！", web.PostBack(url, web.Get(url), "", new System.Collections.Generic.Dictionary<string, string> {
                { "btnEnter", "Make the voucher" }, { "tbVOUDATE", "2026-04-06" }, { "tbRATE", "6.8" }, { "cbISRATE", "on" }, { "hd_comboPREPARED", "管理员" } }));
            // The voucher found through the invoice.
            string voucher = "SELECT {0} FROM cw_vouchers v INNER JOIN ch_fee_invoice i ON i.VOUCHERNO = v.VOUALLNO WHERE i.GID = @p0";
            // Each at its own rate: 100 × 6.5 + 100 × 7 = 1350, not 200 × 6.8 = 1360.
            Assert.Equal(1350m, Convert.ToDecimal(WebSession.Scalar(string.Format(voucher, "v.AMTDR"), gid)));
            // The credit side equals the debit side.
            Assert.Equal(1350m, Convert.ToDecimal(WebSession.Scalar(string.Format(voucher, "v.AMTCR"), gid)));
        }

        // CW/CwVouchersAdding.aspx, opened for sea export bills (handle op_seae, their numbers): the
        // voucher of the bills' fees, its number on the bill
        [Fact]
        public void ABillsVoucherIsMadeOfItsFees()
        {
            // The voucher runs as the admin.
            var web = WebSession.Admin();
            // The voucher list is reachable from the menu.
            Open(web, "CW/CwVouchersList.aspx");
            // A bill.
            string bsno = WebSession.Unique("BS");
            // A receivable fee of 800.
            AddBillFee(bsno, 1, 800);
            // A payable fee of 300 on the same bill.
            AddFee(bsno, 2, 300, 0);
            // The page has its date field.
            Assert.Contains("id=\"tbVOUDATE\"", web.Get("CW/CwVouchersAdding.aspx?handle=op_seae&gids=" + bsno));
            // The voucher is made; the bill is marked with its number and ISVOU 1.
            string ordno = MakeBillVoucher(web, bsno), vouno = (string)WebSession.Scalar("SELECT VOUNO FROM op_seae WHERE BSNO = @p0 AND ISVOU = 1", bsno);
            // The number starts with the year and month of the posted voucher date.
            Assert.StartsWith("202604", vouno);
            // The debit total is 800, the receivable; the payable's 300 is not added to it.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouchers WHERE VOUALLNO = @p0 AND ORDNO = @p1 AND PREPARED = N'管理员'", vouno, ordno)));
        }

        // Settlements/DoReceiveAmountVerify.aspx: a received amount chosen on the received amount list
        // (ReceiveAmountVerifyList.aspx) opens the fee-choosing screen (CommonSettlement.aspx) for its
        // customer, whose chosen receivables it opens with: verifying settles them against the amount
        [Fact]
        public void AReceivedAmountSettlesTheCustomersChosenFees()
        {
            // The verification runs as the admin.
            var web = WebSession.Admin();
            // The list page names cacheverify.
            Assert.Contains("handle=cacheverify", Open(web, "Settlements/ReceiveAmountVerifyList.aspx"));
            // A customer, a client GID, a number and a received amount.
            string customer = WebSession.Unique("收款客户"), client = Guid.NewGuid().ToString(), no = WebSession.Unique("DZ"), received = AddReceipt(no);
            // The client's code is the amount's number and its names are the customer.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, DESCRIPTION, ISSTOP) VALUES (@p0, @p1, @p2, @p2, 0)", client, no, customer);
            // The amount is made 800 and tied to the client.
            WebSession.Execute("UPDATE ch_fee_recvamount SET RECVAMOUNT = 800, CLIENTID = @p1 WHERE GID = @p0", received, client);
            // A receivable fee of 800 and a cache name.
            string bsno = WebSession.Unique("BS"), fee = AddCustomerFee(bsno, customer, 1, 800), cache = WebSession.Unique("verify");
            // cacheverify puts the amount in the v cache.
            Assert.Equal("1", web.Data("Settlements/SettlementGridSource.aspx?handle=cacheverify&verifycachename=" + cache + "v&recvamountid=" + received));
            // The cache lists it: ticked, customer, currency, 800 and 800.
            Assert.Equal("{rows:[{id:\"" + received + "\",data:[\"1\",\"" + customer + "\",\"RMB\",\"800.0000\",\"800.0000\"]}]}",
                web.Data("Settlements/SettlementGridSource.aspx?handle=getverifycache&verifycachename=" + cache + "v"));

            // CommonSettlement.aspx opened for verifying links to the verify page.
            Assert.Contains("DoReceiveAmountVerify.aspx?obj=", web.Get("Settlements/CommonSettlement.aspx?handle=verify&verifycache=" + cache + "v&cur=RMB&cus=" + Uri.EscapeDataString(customer)));
            // The customer's bills are chosen and posted for a receivable settlement.
            ChooseBills(web, "Settlements/SettlementGridSource.aspx?do=recvsettle", customer, cache, "postrecvsettle&currency=RMB&exchange=1");
            // The verify page opens with both caches.
            string url = "Settlements/DoReceiveAmountVerify.aspx?obj=" + cache + "p&verifycachename=" + cache + "v&currency=1&uex=0.15&rex=6.8", page = web.Get(url);
            // The chosen fee is in the page's caches.
            Assert.Contains("{&quot;caches&quot;:[{&quot;id&quot;:&quot;" + fee + "&quot;,&quot;type&quot;:1,&quot;bsno&quot;:&quot;" + bsno + "&quot;", page);
            // h_enter 1 settles with one RMB payment of 800 and 800 taken from the received
            // amount.
            string done = web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "1" }, { "sel_settlemode", "3" }, { "txt_settleTime", "2026-04-08 09:00:00" }, { "txt_remark", "到账核销" },
                { "h_settleinfo", "{\"settles\":[{\"id\":\"RMB\",\"cur\":\"RMB\",\"amount\":\"800\",\"account\":\"\",\"bank\":\"\"}]}" },
                { "h_recvamount", "{\"recv\":[{\"id\":\"" + received + "\",\"cur\":\"RMB\",\"cstl\":\"800\",\"ustl\":\"0\"}]}" } });
            // The settlement's number.
            string billno = Regex.Match(done, "id=\"txt_billNO\" type=\"text\" value=\"([^\"]+)\"").Groups[1].Value;
            // The settlement of 800 under the customer with type 3.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNTRMB FROM ch_fee_settlement WHERE BILLNO = @p0 AND CUSTOMERNAME = @p1 AND SETTLETYPE = 3", billno, customer)));
            // The received amount is used in full: DOAMOUNT 800 and ISFINISH 1.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT DOAMOUNT FROM ch_fee_recvamount WHERE GID = @p0 AND ISFINISH = 1", received)));
            // The fee is settled: 800 at 9.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 9", fee)));
            // The client made here would show in other screens' client lists: it goes again.
            WebSession.Execute("DELETE FROM info_client WHERE GID = @p0", client);
        }

        // Invoice/InvoiceRecvAmountVerify.aspx: received amounts chosen on the received amount list open
        // the unverified invoices (RecvSettleInvoiceVerification.aspx), which open the chosen invoice with
        // them: verifying settles the invoice's fees against the amounts
        [Fact]
        public void AReceivedAmountSettlesAnInvoicesFees()
        {
            // The verification runs as the admin.
            var web = WebSession.Admin();
            // The list page links to the unverified invoices.
            Assert.Contains("RecvSettleInvoiceVerification.aspx", Open(web, "Settlements/ReceiveAmountVerifyList.aspx"));
            // A client, a number, a received amount and a cache name.
            string client = Guid.NewGuid().ToString(), no = WebSession.Unique("DZ"), received = AddReceipt(no), cache = WebSession.Unique("verify");
            // The client's code and names are the number.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, DESCRIPTION, ISSTOP) VALUES (@p0, @p1, @p1, @p1, 0)", client, no);
            // The amount is made 800 and tied to the client.
            WebSession.Execute("UPDATE ch_fee_recvamount SET RECVAMOUNT = 800, CLIENTID = @p1 WHERE GID = @p0", received, client);
            // A receivable fee of 800 and an invoice.
            string billno = WebSession.Unique("IV"), bsno = WebSession.Unique("BS"), fee = AddBillFee(bsno, 1, 800), invoice = AddInvoice(billno, WebSession.Unique("FP"), false);
            // The company is set on the invoice.
            WebSession.Execute("UPDATE ch_fee_invoice SET COMPANYID = 'C0000000-0000-0000-0000-000000000001' WHERE GID = @p0", invoice);
            // A line of category 7 at 800.
            AddLine(billno, bsno, fee, 1, 800, 800, 7);
            // The amount goes into the v cache.
            Assert.Equal("1", web.Data("Settlements/SettlementGridSource.aspx?handle=cacheverify&verifycachename=" + cache + "v&recvamountid=" + received));

            // The unverified list opened with the cache, by the client's code, links to the
            // invoice's verify page.
            Assert.Contains("InvoiceRecvAmountVerify.aspx?id=", web.Get("Invoice/RecvSettleInvoiceVerification.aspx?handle=verify&verifycache=" + cache + "v&cus=" + no));
            // The fee goes into the c cache.
            Assert.StartsWith("{\"verify\":[{", web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=checkverifyfee&invoiceid=" + invoice + "&verifyfee=" + fee + "&checktype=1&cachename=" + cache + "c"));
            // The verify page with the v cache.
            string url = "Invoice/InvoiceRecvAmountVerify.aspx?id=" + invoice + "&verifycachename=" + cache + "v", page = web.Get(url);
            // The page keeps the v cache's name.
            Assert.Contains("id=\"h_verifycache\" type=\"hidden\" value=\"" + cache + "v\"", page);
            // h_post 1 settles 800 from the c cache with the received amount.
            web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_post", "1" }, { "h_cacheid", cache + "c" }, { "ck_rmb", "on" }, { "h_rmbtotal", "800" }, { "h_usdtotal", "0" }, { "h_customer", "青岛船代" },
                { "txt_settleTime", "2026-04-08 09:00:00" }, { "h_recvamount", "{\"recv\":[{\"id\":\"" + received + "\",\"cur\":\"RMB\",\"cstl\":\"800\",\"ustl\":\"0\"}]}" } });
            // The received amount is used in full.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT DOAMOUNT FROM ch_fee_recvamount WHERE GID = @p0 AND ISFINISH = 1", received)));
            // The fee is settled: 800 at 9.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 9", fee)));
            // The settlement of 800 is tied to the fee.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT s.AMOUNTRMB FROM ch_fee_settlement s INNER JOIN ch_fee_do d ON d.BILLNO = s.BILLNO WHERE d.FEEID = @p0 AND s.CUSTOMERNAME = N'青岛船代'", fee)));
            // The client made here would show in other screens' client lists: it goes again.
            WebSession.Execute("DELETE FROM info_client WHERE GID = @p0", client);
        }

        // Settlements/CommonPayApplicationAudit.aspx, opened from the audit list (FeePayAudit.aspx) for a
        // pay application: passing the user's audit step finishes it; passed, it is not passed again
        [Fact]
        public void APayApplicationsAuditStepIsPassedOnce()
        {
            // The audit runs as the admin.
            var web = WebSession.Admin();
            // The audit list opens the audit page.
            Assert.Contains("CommonPayApplicationAudit.aspx?id=", Open(web, "Settlements/FeePayAudit.aspx"));
            // A workflow, its step, an application number and GID.
            string flow = Guid.NewGuid().ToString(), step = Guid.NewGuid().ToString(), billno = WebSession.Unique("PA"), gid = Guid.NewGuid().ToString();
            // the company's pay application workflow (type 2): one step, the admin's
            WebSession.Execute("INSERT INTO workflow (GID, NAME, DESCRIPTION, TYPE, ISDEFAULT, COMPANYID, ISDELETE) VALUES (@p0, N'付费审核', N'付费审核', 2, 0, 'C0000000-0000-0000-0000-000000000001', 0)", flow);
            // finally removes the workflow and its step whatever the asserts do.
            try
            {
                // One step, the last one, with the admin as auditor.
                WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, AUDITOR, WORKFLOWID, ISLAST) VALUES (@p0, N'财务审核', 1, @p1, @p2, 1)", step, Admin, flow);
                // An application at status 2 with a remark.
                WebSession.Execute("INSERT INTO ch_fee_payapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, CURR, AMOUNTRMB, AMOUNTUSD, APPLICANT, APPLYTIME, COMPANYID, REMARK) "
                    + "VALUES (@p0, @p1, 2, N'青岛船代', 'RMB', 300, 0, @p2, '2026-04-08', 'C0000000-0000-0000-0000-000000000001', N'付费申请')", gid, billno, Admin);
                // An unfinished workflow_do row for it at the step.
                WebSession.Execute("INSERT INTO workflow_do (GID, BILLNO, STEPID, STEPNO, WORKFLOWID, ISFINISH, AUDITOR) VALUES (@p0, @p1, @p2, 1, @p3, 0, @p4)", Guid.NewGuid().ToString(), billno, step, flow, Admin);

                // The page opened with id, number and oplb.
                string url = "Settlements/CommonPayApplicationAudit.aspx?id=" + gid + "&billno=" + billno + "&oplb=op_Seae", page = web.Get(url);
                // The remark is in its text area.
                Assert.Contains(">付费申请</textarea>", page);
                // The customer is in a hidden field.
                Assert.Contains("id=\"h_settlecustomer\" type=\"hidden\" value=\"青岛船代\"", page);
                // h_audit 1 passes the step.
                Assert.Contains("审批完成", web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> { { "h_audit", "1" } }));
                // The step's row is finished.
                Assert.Equal(true, WebSession.Scalar("SELECT ISFINISH FROM workflow_do WHERE BILLNO = @p0 AND STEPID = @p1", billno, step));
                // A second pass on a fresh page does not answer the completed message.
                Assert.DoesNotContain("审批完成", web.PostBack(url, web.Get(url), "", new System.Collections.Generic.Dictionary<string, string> { { "h_audit", "1" } }));

                // the audit service (FeePayAuditService.aspx) passes another application's step once
                string other = WebSession.Unique("PA"), service = "Settlements/FeePayAuditService.aspx?handle=auditpass&oplb=op_seae&billno=" + other;
                // The other application at status 2.
                WebSession.Execute("INSERT INTO ch_fee_payapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, CURR, AMOUNTRMB, APPLICANT, APPLYTIME, COMPANYID) "
                    + "VALUES (@p0, @p1, 2, N'青岛船代', 'RMB', 300, @p2, '2026-04-08', 'C0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), other, Admin);
                // An unfinished step row for it.
                WebSession.Execute("INSERT INTO workflow_do (GID, BILLNO, STEPID, STEPNO, WORKFLOWID, ISFINISH, AUDITOR) VALUES (@p0, @p1, @p2, 1, @p3, 0, @p4)", Guid.NewGuid().ToString(), other, step, flow, Admin);
                // The service passes it: 1.
                Assert.Equal("1", web.Data(service));
                // The application's status reads 0 afterwards.
                Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT BILLSTATUS FROM ch_fee_payapplication WHERE BILLNO = @p0", other)));
                // A second pass answers -4.
                Assert.Equal("-4", web.Data(service));
            }
            finally
            {
                // The step rows go with their workflow.
                WebSession.Execute("DELETE FROM workflow_step WHERE WORKFLOWID = @p0", flow);
                // Then the workflow itself.
                WebSession.Execute("DELETE FROM workflow WHERE GID = @p0", flow);
            }
        }

        /// <summary>A voucher of a sea export bill's fee, made on CW/CwVouchersAdding.aspx; returns its ORDNO.</summary>
        private static string MakeBillVoucher(WebSession web, string bsno)
        {
            // The voucher page for the bill.
            string url = "CW/CwVouchersAdding.aspx?handle=op_seae&gids=" + bsno;
            // With rate 6.8 and cbISRATE on.
            Assert.Contains("生成凭证成功！", web.PostBack(url, web.Get(url), "", new System.Collections.Generic.Dictionary<string, string> {
                { "btnEnter", "Make the voucher" }, { "tbVOUDATE", "2026-04-06" }, { "tbRATE", "6.8" }, { "cbISRATE", "on" }, { "hd_comboPREPARED", "管理员" } }));
            // The voucher found by the bill's VOUNO.
            return (string)WebSession.Scalar("SELECT v.ORDNO FROM cw_vouchers v INNER JOIN op_seae o ON o.VOUNO = v.VOUALLNO WHERE o.BSNO = @p0", bsno);
        }

        // CW/CwVouchersAddDo.aspx with CW/CwVouchersAddDoGridSource.ashx, opened for a voucher (ordno, as
        // the settlement voucher list's page opens the voucher it made): its items listed with their
        // account choices, their explanations edited and saved
        [Fact]
        public void AVouchersItemsAreListedAndTheirExplanationsSaved()
        {
            // The voucher page runs as the admin.
            var web = WebSession.Admin();
            // The settlement voucher list opens this page.
            Assert.Contains("CwVouchersAddDo.aspx?gids=", Open(web, "CW/CwVouchersChFeeSettlementList.aspx"));
            // A bill.
            string bsno = WebSession.Unique("BS");
            // A receivable fee of 800.
            AddBillFee(bsno, 1, 800);
            // The voucher and its page.
            string ordno = MakeBillVoucher(web, bsno), url = "CW/CwVouchersAddDo.aspx?ordno=" + ordno, page = web.Get(url);
            // The voucher date comes back.
            Assert.Contains("value=\"2026-04-06\" name=\"tbVOUDATE\"", page);
            // The preparer comes back.
            Assert.Contains("id=\"hd_comboPREPARED\" type=\"hidden\" value=\"管理员\"", page);

            // The item of 800.
            string item = (string)WebSession.Scalar("SELECT GID FROM cw_vouitems WHERE ORDNO = @p0 AND AMTDR = 800", ordno);
            // The items read for editing.
            string items = web.Data("CW/CwVouchersAddDoGridSource.ashx?read=edit&showcount=100&ordno=" + ordno);
            // The item's row starts with its cells and an editable account cell.
            Assert.Contains("<row id=\"" + item + "\"><cell>0</cell><cell>0</cell><cell></cell><cell xmlcontent=\"1\" editable=\"1\">1122<option", items);
            // The account option shows code and name.
            Assert.Contains("<option value=\"1122\">1122 | 应收账款</option>", items);
            // The amount is 800.
            Assert.Contains("<cell>800.0000</cell>", items);

            // The items as the page's script posts them; field 1 is the item's GID, 3 its
            // explanation, 4 the account code and 6 the debit amount.
            string json = "{\"$type\":\"CalbeRo.Models.JsonCwVouchersAddDoGroupEntity, CalbeRo\",\"JsonCwVouchersAddDoEntities\":[{\"$type\":\"CalbeRo.Models.JsonCwVouchersAddDoEntity, CalbeRo\","
                + "\"CwVouchersAddDo1\":\"" + item + "\",\"CwVouchersAddDo2\":\"0\",\"CwVouchersAddDo3\":\"海运费收入\",\"CwVouchersAddDo4\":\"1122\",\"CwVouchersAddDo5\":\"应收账款\","
                + "\"CwVouchersAddDo6\":\"800.0000\",\"CwVouchersAddDo7\":\"0.0000\",\"CwVouchersAddDo8\":\"0.0000\",\"CwVouchersAddDo9\":\"0.0000\",\"CwVouchersAddDo10\":\"1.0000\","
                + "\"CwVouchersAddDo11\":\"青岛船代\",\"CwVouchersAddDo12\":\"\",\"CwVouchersAddDo13\":\"\",\"CwVouchersAddDo14\":\"\"}]}";
            // recvContainer carries the items with the date.
            web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> { { "recvContainer", json }, { "tbVOUDATE", "2026-04-06" } });
            // The explanation is saved.
            Assert.Equal("海运费收入", WebSession.Scalar("SELECT EXPLAN FROM cw_vouitems WHERE GID = @p0 AND AMTDR = 800", item));
        }

        // CW/CwVouchersAddDo.aspx: the items of a voucher that is not its month's latest, saved, leave its number
        [Fact]
        public void AVoucherKeepsItsNumberWhenItsItemsAreSavedAfterALaterVoucher()
        {
            // The voucher page runs as the admin.
            var web = WebSession.Admin();
            // Two bills.
            string bsno = WebSession.Unique("BS"), later = WebSession.Unique("BS");
            // A receivable fee of 800.
            AddBillFee(bsno, 1, 800);
            // A receivable fee of 300.
            AddBillFee(later, 1, 300);
            // The first voucher and its page, fetched before the second voucher exists.
            string ordno = MakeBillVoucher(web, bsno), url = "CW/CwVouchersAddDo.aspx?ordno=" + ordno, page = web.Get(url);
            // A second voucher made after it.
            MakeBillVoucher(web, later);
            // The first voucher's number and item.
            string number = (string)WebSession.Scalar("SELECT VOUALLNO FROM cw_vouchers WHERE ORDNO = @p0", ordno), item = (string)WebSession.Scalar("SELECT GID FROM cw_vouitems WHERE ORDNO = @p0 AND AMTDR = 800", ordno);
            // The same items as the previous test.
            string json = "{\"$type\":\"CalbeRo.Models.JsonCwVouchersAddDoGroupEntity, CalbeRo\",\"JsonCwVouchersAddDoEntities\":[{\"$type\":\"CalbeRo.Models.JsonCwVouchersAddDoEntity, CalbeRo\","
                + "\"CwVouchersAddDo1\":\"" + item + "\",\"CwVouchersAddDo2\":\"0\",\"CwVouchersAddDo3\":\"海运费收入\",\"CwVouchersAddDo4\":\"1122\",\"CwVouchersAddDo5\":\"应收账款\","
                + "\"CwVouchersAddDo6\":\"800.0000\",\"CwVouchersAddDo7\":\"0.0000\",\"CwVouchersAddDo8\":\"0.0000\",\"CwVouchersAddDo9\":\"0.0000\",\"CwVouchersAddDo10\":\"1.0000\","
                + "\"CwVouchersAddDo11\":\"青岛船代\",\"CwVouchersAddDo12\":\"\",\"CwVouchersAddDo13\":\"\",\"CwVouchersAddDo14\":\"\"}]}";
            // Posted on the page fetched before the later voucher.
            web.PostBack(url, page, "", new System.Collections.Generic.Dictionary<string, string> { { "recvContainer", json }, { "tbVOUDATE", "2026-04-06" } });
            // The first voucher keeps its number.
            Assert.Equal(number, WebSession.Scalar("SELECT VOUALLNO FROM cw_vouchers WHERE ORDNO = @p0", ordno));
        }

        // CW/CwVouchersAddDoGridSource.ashx (isvouchers): a settlement's USD receivables at two rates make a voucher
        // totalling each at its own rate, its lines under the customer's receivable code
        [Fact]
        public void ASettlementsVoucherTotalsItsForeignFeesEachAtItsOwnRate()
        {
            // The voucher runs as the admin.
            var web = WebSession.Admin();
            // A settlement, its number and a customer.
            string gid = Guid.NewGuid().ToString(), billno = WebSession.Unique("CVS"), customer = WebSession.Unique("凭证客户");
            // The customer's receivable code AR01 and payable code AP01.
            WebSession.Execute("INSERT INTO info_client (GID, SHORTNAME, FARCODE, FAPCODE) VALUES (@p0, @p1, 'AR01', 'AP01')", Guid.NewGuid().ToString(), customer);
            // A settlement of USD 200.
            WebSession.Execute("INSERT INTO ch_fee_settlement (GID, BILLNO, BILLSTATUS, SETTLEMODE, CUSTOMERNAME, SETTLETYPE, AMOUNTUSD, AMOUNTRMB, SETTLEUSER, SETTLETIME, ISDELETE) "
                + "VALUES (@p0, @p1, 1, 2, @p2, 3, 200, 0, @p3, '2026-04-01', 0)", gid, billno, customer, Admin);
            // Two lines of USD 100 at 6.5 and at 7.
            foreach (decimal rate in new[] { 6.5m, 7m })
                WebSession.Execute("INSERT INTO ch_fee_do (GID, BILLNO, BSNO, FEEID, FEENAME, FEETYPE, CUSTOMERNAME, CURRENCY, EXCHANGERATE, AMOUNT, DOAMOUNT, ORIGAMOUNT, CATEGORY, ISDELETED) "
                    + "VALUES (@p0, @p1, @p2, @p3, N'海运费', 1, @p4, 'USD', @p5, 100, 100, 100, 2, 0)", Guid.NewGuid().ToString(), billno, "BS" + billno, Guid.NewGuid().ToString(), customer, rate);
            // The ashx answers the voucher's ORDNO itself.
            string ordno = web.Data("CW/CwVouchersAddDoGridSource.ashx?read=isvouchers&gids=" + gid);
            // Each at its own rate: 650 + 700 = 1350.
            Assert.Equal(1350m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouchers WHERE ORDNO = @p0", ordno)));
            // The credit side equals the debit side.
            Assert.Equal(1350m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTCR FROM cw_vouchers WHERE ORDNO = @p0", ordno)));
            // Two items of USD 100 carry the receivable code.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_vouitems WHERE ORDNO = @p0 AND FCYCR = 100 AND CORPID = 'AR01'", ordno)));
        }

        // CW/CwVouchersAdding.aspx at a rate typed in (the system's rate unticked): a bill's USD receivable makes a
        // voucher totalling its line at that rate, the line under the customer's receivable code
        [Fact]
        public void ABillsVoucherAtATypedRateTotalsItsForeignFeeAtThatRate()
        {
            // The voucher runs as the admin.
            var web = WebSession.Admin();
            // A bill, a customer and the voucher page.
            string bsno = WebSession.Unique("BS"), customer = WebSession.Unique("凭证客户"), url = "CW/CwVouchersAdding.aspx?handle=op_seae&gids=" + bsno;
            // The customer's codes.
            WebSession.Execute("INSERT INTO info_client (GID, SHORTNAME, FARCODE, FAPCODE) VALUES (@p0, @p1, 'AR01', 'AP01')", Guid.NewGuid().ToString(), customer);
            // A receivable fee of USD 100 at rate 7.
            WebSession.Execute("UPDATE ch_fee SET CURRENCY = 'USD', EXCHANGERATE = 7 WHERE GID = @p0", AddCustomerFee(bsno, customer, 1, 100));
            // cbISRATE is not posted, so the typed 6.8 applies.
            Assert.Contains("生成凭证成功！", web.PostBack(url, web.Get(url), "", new System.Collections.Generic.Dictionary<string, string> {
                { "btnEnter", "Make the voucher" }, { "tbVOUDATE", "2026-04-06" }, { "tbRATE", "6.8" }, { "hd_comboPREPARED", "管理员" } }));
            // The voucher found by the bill.
            string ordno = (string)WebSession.Scalar("SELECT v.ORDNO FROM cw_vouchers v INNER JOIN op_seae o ON o.VOUNO = v.VOUALLNO WHERE o.BSNO = @p0", bsno);
            // 100 × 6.8 = 680, not 100 × 7 = 700.
            Assert.Equal(680m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouchers WHERE ORDNO = @p0", ordno)));
            // The item carries the receivable code.
            Assert.Equal("AR01", WebSession.Scalar("SELECT CORPID FROM cw_vouitems WHERE ORDNO = @p0 AND FCYDR = 100", ordno));
        }

        // Invoice/InvoiceMakeOutModify.aspx opened from the invoice list for a direct invoice (directmake):
        // its fees added through InvoiceModifyGridSource.aspx, making it out makes the invoice and marks
        // the invoice book's number made out; a number already made out, or locked in its book, is refused
        [Fact]
        public void ADirectInvoiceIsMadeOutOnceUnderAFreeNumber()
        {
            // The making out runs as the admin.
            var web = WebSession.Admin();
            // The invoice list opens the directmake page.
            Assert.Contains("InvoiceMakeOutModify.aspx?handle=directmake", Open(web, "Invoice/InvoiceMakeOutList.aspx"));
            // A free number, a locked number, a book and a customer.
            string no = WebSession.Unique("FP"), locked = WebSession.Unique("FP"), book = Guid.NewGuid().ToString(), customer = WebSession.Unique("直开客户");
            // Both numbers in one book, neither made out.
            foreach (var item in new[] { new { No = no, Lock = false }, new { No = locked, Lock = true } })
                WebSession.Execute("INSERT INTO ch_fee_invoiceitems (GID, BOOKID, INVOICENUM, ISLOCK, ISDELETE, ISMAKEOUT) VALUES (@p0, @p1, @p2, @p3, 0, 0)", Guid.NewGuid().ToString(), book, item.No, item.Lock);

            // The page's make-out time, read once.
            string url = "Invoice/InvoiceMakeOutModify.aspx?handle=directmake", made = Regex.Match(web.Get(url), "id=\"txt_makeouttime\" type=\"text\" value=\"([^\"]*)\"").Groups[1].Value;
            // Each call uses a new cache, adds two fees and posts.
            Func<string, string> makeOut = number =>
            {
                // A cache of its own for each call.
                string cache = WebSession.Unique("direct"), grid = "Invoice/InvoiceModifyGridSource.aspx?settlectype=1&cachename=" + cache + "&handle=addfee";
                // The first fee, 120.
                web.Data(grid + "&directfeeid=f1&directfeename=OF&directfeeamount=120");
                // 120 + 30 = 150.
                Assert.Equal("{total:[{\"finaltotal\":150,\"currency\":\"RMB\"}]}", web.Data(grid + "&directfeeid=f2&directfeename=THC&directfeeamount=30"));
                // h_enter 3 makes the direct invoice out under the number.
                return web.PostBack(url, web.Get(url), "", new System.Collections.Generic.Dictionary<string, string> {
                    { "h_enter", "3" }, { "h_cachename", cache }, { "h_invoiceno", number }, { "h_customer", customer }, { "txt_total", "RMB 150" }, { "txt_makeouttime", made } });
            };
            // The free number is made out.
            Assert.Contains("发票开出成功", makeOut(no));
            // The invoice of 150 has THC in its fee items.
            Assert.Equal(150m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee_invoice WHERE INVOICENO = @p0 AND CUSTOMERNAME = @p1 AND FEEITEM LIKE '%THC%'", no, customer)));
            // The book's number is made out.
            Assert.Equal(true, WebSession.Scalar("SELECT ISMAKEOUT FROM ch_fee_invoiceitems WHERE INVOICENUM = @p0", no));
            // The same number again is refused as a duplicate.
            Assert.Contains("因发票号重复，开出失败！", makeOut(no));
            // The locked number is refused.
            Assert.Contains("此发票在发票册中已开出或删除或锁定，开出失败！", makeOut(locked));
            // Only one invoice was made.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_invoice WHERE INVOICENO IN (@p0, @p1)", no, locked)));
        }

        /// <summary>A customer's pay settlement kept unposted on Settlements/DoPaySettlement.aspx (300 RMB); returns the customer.</summary>
        private static string KeepPaySettlement(WebSession web)
        {
            // A customer and a cache name.
            string customer = WebSession.Unique("付费客户"), cache = WebSession.Unique("settle");
            // A payable fee of 300.
            AddCustomerFee(WebSession.Unique("BS"), customer, 2, 300);
            // The bills are chosen and posted.
            ChooseBills(web, "Settlements/SettlementGridSource.aspx?do=paysettle", customer, cache, "postpaysettle");
            // The settlement page with the posted cache.
            string url = "Settlements/DoPaySettlement.aspx?obj=" + cache + "p&currency=1&uex=0.15&rex=6.8";
            // h_enter 1 saves it without posting.
            Assert.Contains("付费结算保存成功", web.PostBack(url, web.Get(url), "", new System.Collections.Generic.Dictionary<string, string> {
                { "h_enter", "1" }, { "sel_settlemode", "3" }, { "txt_remark", "付费结算" } }));
            // Returned to find the kept settlement by its customer.
            return customer;
        }

        // Settlements/RecvSettlementGridSource.aspx: a kept pay settlement is posted (it settles its
        // fees) or deleted (its fees stay open), each once; the user's settling rights
        [Fact]
        public void AKeptPaySettlementIsPostedOrDeletedOnce()
        {
            // The source runs as the admin.
            var web = WebSession.Admin();
            // The handle prefix and the query for a customer's kept settlement.
            string source = "Settlements/RecvSettlementGridSource.aspx?handle=", run = "SELECT GID FROM run_fee_settlement WHERE CUSTOMERNAME = @p0";
            // Two kept settlements and their GIDs.
            string posted = KeepPaySettlement(web), deleted = KeepPaySettlement(web), postedRun = (string)WebSession.Scalar(run, posted), deletedRun = (string)WebSession.Scalar(run, deleted);
            // Posting the first answers 1.
            Assert.Equal("1", web.Data(source + "postunsavedpaysettle&runsettleid=" + postedRun));
            // The kept row is gone.
            Assert.Null(WebSession.Scalar(run, posted));
            // A ch_fee_settlement of 300 now settles the customer's fee.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT s.AMOUNTRMB FROM ch_fee_settlement s INNER JOIN ch_fee_do d ON d.BILLNO = s.BILLNO INNER JOIN ch_fee f ON f.GID = d.FEEID "
                + "WHERE f.CUSTOMERNAME = @p0 AND f.SETTLEMENT = 300 AND s.BILLTYPE = 2", posted)));
            // Posting it again answers -1.
            Assert.Equal("-1", web.Data(source + "postunsavedpaysettle&runsettleid=" + postedRun));

            // Deleting the second answers 1.
            Assert.Equal("1", web.Data(source + "deleteunsavedpaysettle&runsettleid=" + deletedRun));
            // The kept row is gone.
            Assert.Null(WebSession.Scalar(run, deleted));
            // Its fee stays open.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE CUSTOMERNAME = @p0", deleted)));
            // Deleting it again answers -3.
            Assert.Equal("-3", web.Data(source + "deleteunsavedpaysettle&runsettleid=" + deletedRun));
            // The admin passes the pay application right check.
            Assert.Equal("1", web.Data(source + "validatepaysettleapp"));
            // And the receivable settlement one.
            Assert.Equal("1", web.Data(source + "validaterecvsettlement"));
        }

        // Invoice/InvoiceApplicationGridSource.aspx: an invoice application posted for making out (by
        // its id or number) is listed for it, once; a voided one gives its fees back; the invoice
        // payers of the customer and the user's invoicing rights
        [Fact]
        public void AnInvoiceApplicationIsPostedForMakingOutOnceOrVoided()
        {
            // The source runs as the admin.
            var web = WebSession.Admin();
            // The handle prefix and a customer.
            string source = "Invoice/InvoiceApplicationGridSource.aspx?handle=", customer = WebSession.Unique("开票客户");
            // An application posted below by its id.
            string byId = ApplyForInvoice(web, customer, AddCustomerFee(WebSession.Unique("BS"), customer, 1, 800));
            // One posted below by its number.
            string byNo = ApplyForInvoice(web, customer, AddCustomerFee(WebSession.Unique("BS"), customer, 1, 800));
            // One voided below, with its fee.
            string voidFee = AddCustomerFee(WebSession.Unique("BS"), customer, 1, 800), voided = ApplyForInvoice(web, customer, voidFee);
            // Status 1 and ISAPPLY 0 for the two to post.
            WebSession.Execute("UPDATE ch_fee_invoiceapplication SET BILLSTATUS = 1, ISAPPLY = 0 WHERE GID IN (@p0, @p1)", byId, byNo);
            // Posting by id answers 1.
            Assert.Equal("1", web.Data(source + "postapply&appid=" + byId));
            // Again, -2.
            Assert.Equal("-2", web.Data(source + "postapply&appid=" + byId));
            // An unknown id answers -1.
            Assert.Equal("-1", web.Data(source + "postapply&appid=" + Guid.NewGuid()));
            // Posting by number answers 1.
            Assert.Equal("1", web.Data(source + "postapplybillno&billno=" + WebSession.Scalar("SELECT BILLNO FROM ch_fee_invoiceapplication WHERE GID = @p0", byNo)));
            // The applications waiting to be made out.
            string list = web.Data(source + "makeoutapp");
            // The first is listed.
            Assert.Contains("{id:\"" + byId + "\",data:[\"0\",\"", list);
            // The second too.
            Assert.Contains("{id:\"" + byNo + "\",data:[\"0\",\"", list);

            // Voiding answers 1.
            Assert.Equal("1", web.Data(source + "voidinvoiceapp&invoiceappid=" + voided));
            // The fee's ORDERINVOICE goes back to 0.
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT ORDERINVOICE FROM ch_fee WHERE GID = @p0", voidFee)));
            // The application is deleted.
            Assert.Equal(true, WebSession.Scalar("SELECT ISDELETE FROM ch_fee_invoiceapplication WHERE GID = @p0", voided));
            // An unknown id answers -3.
            Assert.Equal("-3", web.Data(source + "voidinvoiceapp&invoiceappid=" + Guid.NewGuid()));

            // A client with an empty first title and a full name.
            WebSession.Execute("INSERT INTO info_client (GID, SHORTNAME, DESCRIPTION, BILLRISES1, BILLRISES2) VALUES (@p0, @p1, @p2, '', N'第二抬头')", Guid.NewGuid().ToString(), customer, customer + "有限公司");
            // With BILLRISES1 empty, pay1 is the client's full name; pay2 is the second title.
            Assert.Contains("\"pay1\":\"" + customer + "有限公司\",\"pay2\":\"第二抬头\"}]}", web.Data(source + "cuspayable&customer=" + Uri.EscapeDataString(customer)));
            // The admin passes the make-out right check.
            Assert.Equal("1", web.Data(source + "validatemakeout"));
            // And the invoice application one.
            Assert.Equal("1", web.Data(source + "validateinvoiceapp"));
        }
            // Settlements/SettlementGridSource.aspx (CommonSettlement.aspx's source): a customer's bills
        // chosen, then another customer's bill ticked: the check before posting finds two customers
        [Fact]
        public void FeesOfTwoCustomersChosenTogetherAreRefusedBeforePosting()
        {
            // The source runs as the admin.
            var web = WebSession.Admin();
            // A customer prefix, a cache and the handle prefix.
            string prefix = WebSession.Unique("结算客户"), cache = WebSession.Unique("settle"), source = "Settlements/SettlementGridSource.aspx?do=paysettle&handle=";
            // Customer 甲's payable 300.
            AddCustomerFee(WebSession.Unique("BS"), prefix + "甲", 2, 300);
            // Customer 乙's bill.
            string other = WebSession.Unique("BS");
            // Its payable 200.
            AddCustomerFee(other, prefix + "乙", 2, 200);
            // The cache names.
            string cached = "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&op=check";
            // Ticking 甲's bills gives 300.
            Assert.Contains("\"payrmb\":300", web.Data(source + "cacheorder" + cached + Search("{\"cus\":\"" + prefix + "甲\"}")));
            // Ticking 乙's bill into the same cache: 300 + 200 = 500.
            Assert.Contains("\"payrmb\":500", web.Data(source + "checkorder&bsno=" + other + cached + Search("{\"cus\":\"" + prefix + "乙\"}")));
            // The check before posting finds two customers, diffcust 1.
            Assert.StartsWith("{\"validates\":[{\"diffcust\":1,\"diffcurr\":0,", web.Data(source + "validatepost" + cached));
            // 甲's bills alone in other caches.
            Assert.Contains("\"state\":1", web.Data(source + "cacheorder&ordercachename=" + cache + "x&bsnocachename=" + cache + "y&totalcachename=" + cache + "z&op=check" + Search("{\"cus\":\"" + prefix + "甲\"}")));
            // One customer: diffcust 0.
            Assert.StartsWith("{\"validates\":[{\"diffcust\":0,\"diffcurr\":0,", web.Data(source + "validatepost&ordercachename=" + cache + "x"));
            // A cache that holds nothing answers -2.
            Assert.StartsWith("{\"validates\":[{\"diffcust\":-2,", web.Data(source + "validatepost&ordercachename=" + cache + "none"));
        }
            // CW/CwVouchersInfo.aspx's buttons: "add" saves the line and opens an empty one, "full add"
        // saves it and opens a copy, which Enter saves; "del" deletes the line opened for editing
        [Fact]
        public void VoucherLinesAreSavedCopiedAndDeletedWithTheFormsButtons()
        {
            // The form runs as the admin.
            var web = WebSession.Admin();
            // A voucher number, the add address and a count query.
            string ordno = WebSession.Unique("ORD"), add = "CW/CwVouchersInfo.aspx?handle=add&hdenabled=true&ordno=" + ordno, count = "SELECT COUNT(*) FROM cw_vouitems WHERE ORDNO = @p0";
            // A line's fields with the button's click coordinates.
            Func<string, string, System.Collections.Generic.Dictionary<string, string>> line = (button, explan) => new System.Collections.Generic.Dictionary<string, string> {
                { button + ".x", "1" }, { button + ".y", "1" }, { "tbEXPLAN", explan }, { "hd_comboACCID", "6601" }, { "tbACCNAME", "销售费用" }, { "tbAMTDR", "250" },
                { "tbAMTCR", "0" }, { "tbFCYDR", "0" }, { "tbFCYCR", "0" }, { "tbFCYEXRATE", "1" } };
            // ibAdd saves the first line and opens an empty one.
            string page = web.PostBack(add, web.Get(add), "", line("ibAdd", "付海运费"));
            // The saved explanation is not on the new form.
            Assert.DoesNotContain("value=\"付海运费\"", page);
            // ibFullAdd saves the second line and opens a copy.
            page = web.PostBack(add, page, "", line("ibFullAdd", "付内陆运费"));
            // The copy keeps the explanation.
            Assert.Contains("value=\"付内陆运费\"", page);
            // hdEnter 0 saves the copy.
            web.PostBack(add, page, "", new System.Collections.Generic.Dictionary<string, string> { { "hdEnter", "0" } });
            // The line and its copy: two.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar(count + " AND EXPLAN = N'付内陆运费'", ordno)));

            // The first line.
            string first = (string)WebSession.Scalar("SELECT GID FROM cw_vouitems WHERE ORDNO = @p0 AND EXPLAN = N'付海运费'", ordno);
            // Opened for editing.
            string edit = "CW/CwVouchersInfo.aspx?handle=edit&hdenabled=true&ordno=" + ordno + "&id=" + first;
            // ibDel deletes it.
            web.PostBack(edit, web.Get(edit), "", new System.Collections.Generic.Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } });
            // Three saved, one deleted: two left.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar(count, ordno)));
            // The first line is gone.
            Assert.Null(WebSession.Scalar("SELECT GID FROM cw_vouitems WHERE GID = @p0", first));
        }

        // CW/CwVouchersInfo.aspx: deleting a line opens another line of the same voucher
        [Fact]
        public void DeletingAVoucherLineOpensAnotherLineOfTheSameVoucher()
        {
            // The form runs as the admin.
            var web = WebSession.Admin();
            // A voucher and two lines.
            string ordno = WebSession.Unique("ORD"), first = Guid.NewGuid().ToString(), second = Guid.NewGuid().ToString();
            // One line in another voucher, then first and second in this one.
            foreach (var line in new[] { new[] { Guid.NewGuid().ToString(), WebSession.Unique("ORD") }, new[] { first, ordno }, new[] { second, ordno } })
                WebSession.Execute("INSERT INTO cw_vouitems (GID, ORDNO, ITEMNO, ACCID, ACCNAME, AMTDR, AMTCR, FCYDR, FCYCR, FCYEXRATE, EXPLAN, CUSTOMERNAME, CORPID, BLNO, SALE) "
                    + "VALUES (@p0, @p1, 1, '6601', N'销售费用', 250, 0, 0, 0, 1, N'付海运费', '', '', '', '')", line[0], line[1]);
            // The first line opened for editing.
            string edit = "CW/CwVouchersInfo.aspx?handle=edit&hdenabled=true&ordno=" + ordno + "&id=" + first;
            // Deleting it reloads the parent with the second line, not the other voucher's.
            Assert.Contains("reloadParent('" + second + "','del')", web.PostBack(edit, web.Get(edit), "", new System.Collections.Generic.Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } }));
        }
            /// <summary>What a fee-choosing screen's script does when a chosen fee's amount is changed and its
        /// bill is unticked, on the source given (its do=) for a fee of the kind given; returns the bill.
        /// The pay settlement's source answers a change with the new totals, the invoice's with nothing.</summary>
        private static string ChangeAndUntickAFee(WebSession web, string source, int feetype, string total)
        {
            // A customer, a bill, its fee of 300 and a cache.
            string customer = WebSession.Unique("选费客户"), bsno = WebSession.Unique("BS"), fee = AddCustomerFee(bsno, customer, feetype, 300), cache = WebSession.Unique("choose");
            // The customer filter.
            string search = Search("{\"cus\":\"" + customer + "\"}");
            // The cache names and the bill.
            source += "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&bsno=" + bsno + "&handle=";
            // Ticking gives 300.
            Assert.Contains("\"" + total + "\":300", web.Data(source + "cacheorder&op=check" + search));
            // The fee's amount changed to 120.
            string changed = web.Data(source + "changefee&feeid=" + fee + "&cstl=120&ustl=0");
            // The pay source answers the new total.
            if (feetype == 2) Assert.Contains("\"" + total + "\":120", changed);
            // The bill's fees list the fee.
            Assert.Contains(fee, web.Data(source + "orderfee"));
            // Unticking all gives 0.
            Assert.Contains("\"" + total + "\":0,", web.Data(source + "checkallfee&op=uncheck" + search));
            // Returned for the particulars.
            return bsno;
        }

        // Settlements/SettlementGridSource.aspx and Invoice/InvoiceApplicationGridSource.aspx: a chosen
        // bill's fee taken in part (its amount changed), listed with the bill's fees; the bill's fees
        // all unticked leave nothing chosen; the invoice source shows the chosen bill's particulars
        [Fact]
        public void AChosenFeesAmountIsChangedAndItsBillUnticked()
        {
            // The sources run as the admin.
            var web = WebSession.Admin();
            // On the pay settlement's source.
            ChangeAndUntickAFee(web, "Settlements/SettlementGridSource.aspx?do=paysettle", 2, "payrmb");
            // On the invoice's source.
            string bsno = ChangeAndUntickAFee(web, "Invoice/InvoiceApplicationGridSource.aspx?do=app", 1, "recvrmb");
            // The invoice source shows the bill's MBLNO.
            Assert.Contains("M" + bsno, web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=opseae&bsno=" + bsno));
        }

        // Invoice/InvoiceApplicationGridSource.aspx: two bills' particulars asked for at once; the invoice titles
        // of a short name that two clients share, as InvoiceApplicationModify.aspx lists them
        [Fact]
        public void TwoBillsParticularsAndEachTitleOfASharedShortNameAreListed()
        {
            // The source runs as the admin.
            var web = WebSession.Admin();
            // Two bills and a customer.
            string first = WebSession.Unique("BS"), second = WebSession.Unique("BS"), customer = WebSession.Unique("抬头客户");
            // A receivable fee of 100.
            AddCustomerFee(first, customer, 1, 100);
            // A receivable fee of 200.
            AddCustomerFee(second, customer, 1, 200);
            // Both bills asked for at once, comma-separated.
            string info = web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=opseae&bsno=" + first + "," + second);
            // The first's MBLNO.
            Assert.Contains("M" + first, info);
            // The second's.
            Assert.Contains("M" + second, info);
            // A client with the short name.
            WebSession.Execute("INSERT INTO info_client (GID, SHORTNAME, BILLRISES1, BILLRISES2) VALUES (@p0, @p1, N'抬头一', '')", Guid.NewGuid().ToString(), customer);
            // A second client with the same short name.
            WebSession.Execute("INSERT INTO info_client (GID, SHORTNAME, BILLRISES1, BILLRISES2) VALUES (@p0, @p1, N'抬头二', '')", Guid.NewGuid().ToString(), customer);
            // Anchored, the pattern proves exactly two entries, one per client.
            Assert.Matches("^\\{clients:\\[\\{id:\"[^\"]+\",\"pay1\":\"抬头.\",\"pay2\":\"\"\\},\\{id:\"[^\"]+\",\"pay1\":\"抬头.\",\"pay2\":\"\"\\}\\]\\}$",
                web.Data("Invoice/InvoiceApplicationGridSource.aspx?handle=cuspayable&customer=" + Uri.EscapeDataString(customer)));
        }

        // Settlements/ReceiveAmountVerifyList.aspx's delete (SettlementGridSource.aspx, deleterecvamount):
        // an amount entered on its form (LaborTimeEdit.aspx) is deleted; one partly settled, or marked
        // deleted, is kept (ReceiveAmountDA reads its ISNULL(ISFINISH, 0) and ISNULL(ISDELETE, 0) as bits)
        [Fact]
        public void AReceivedAmountIsDeletedFromTheVerificationListUntilItIsSettled()
        {
            // The list runs as the admin.
            var web = WebSession.Admin();
            // Its page names the delete handle.
            Assert.Contains("handle=deleterecvamount&recvamountid=", Open(web, "Settlements/ReceiveAmountVerifyList.aspx"));
            // A client and its name.
            string client = Guid.NewGuid().ToString(), name = WebSession.Unique("删除到账");
            // The client.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, ISSTOP) VALUES (@p0, @p1, @p1, 0)", client, name);
            // Enters an amount of 600 on the form and returns its GID by description.
            string Enter(string description)
            {
                // The form is fetched for each amount.
                string form = web.Get("Settlements/LaborTimeEdit.aspx?handle=add");
                // Saved as the form saves it.
                Assert.Contains("保存成功！", web.PostBack("Settlements/LaborTimeEdit.aspx?handle=add", form, "", new System.Collections.Generic.Dictionary<string, string> {
                    { "h_post", "1" }, { "h_clientid", client }, { "txt_name", description }, { "txt_recvamount", "600" }, { "sel_currency", "RMB" }, { "sel_settletype", "3" },
                    { "txt_voucher", "PZ2" }, { "txt_recvtime", "2026-04-10 10:00:00" }, { "txt_remark", "电汇到账" } }));
                // Found by client and description.
                return (string)WebSession.Scalar("SELECT GID FROM ch_fee_recvamount WHERE CLIENTID = @p0 AND DESCRIPTION = @p1", client, description);
            }
            // One amount kept, one deleted.
            string kept = Enter("到账留"), gone = Enter("到账删");
            // The delete address.
            string delete = "Settlements/SettlementGridSource.aspx?handle=deleterecvamount&recvamountid=";

            // Part of the kept one settled.
            WebSession.Execute("UPDATE ch_fee_recvamount SET DOAMOUNT = 100 WHERE GID = @p0", kept);
            // -3 for a partly settled amount.
            Assert.Equal("-3", web.Data(delete + kept));
            // Unsettled but marked deleted.
            WebSession.Execute("UPDATE ch_fee_recvamount SET DOAMOUNT = 0, ISDELETE = 1 WHERE GID = @p0", kept);
            // -4 for a deleted one.
            Assert.Equal("-4", web.Data(delete + kept));
            // Not deleted but finished.
            WebSession.Execute("UPDATE ch_fee_recvamount SET ISDELETE = 0, ISFINISH = 1 WHERE GID = @p0", kept);
            // -2 for a finished one.
            Assert.Equal("-2", web.Data(delete + kept));
            // The other is deleted: 1.
            Assert.Equal("1", web.Data(delete + gone));
            // Its row is gone.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_recvamount WHERE GID = @p0", gone)));
            // The kept one stays.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_recvamount WHERE GID = @p0", kept)));
            // The deleted one is not listed.
            Assert.DoesNotContain("到账删", web.Data("Settlements/SettlementGridSource.aspx?handle=getrecvamount&cur_page=1&show_page=30" + Search("{\"cus\":\"" + name + "\"}")));
            // The client is removed again.
            WebSession.Execute("DELETE FROM info_client WHERE GID = @p0", client);
        }

        // CommMng/WorkFlow (待办事项, a module of the home page, MsMainForm), GetCanChange: a step may
        // change while no bill waits on it alone; once a bill waits on it alone it may not
        [Fact]
        public void AWorkflowStepThatABillWaitsOnAloneCannotBeChanged()
        {
            // The module runs as the admin.
            var web = WebSession.Admin();
            // The index page has a form.
            Assert.Contains("<form", web.Get("CommMng/WorkFlow/Index"));
            // Posts the step's GID to an action.
            string Call(string action, string gid) => web.Post("CommMng/WorkFlow/" + action, new System.Collections.Generic.Dictionary<string, string> { { "GID", gid } });
            // A workflow, a step and a bill.
            string flow = Guid.NewGuid().ToString(), step = Guid.NewGuid().ToString(), bill = WebSession.Unique("WF");
            // A last step in the workflow.
            WebSession.Execute("INSERT INTO workflow_step (GID, NAME, STEPNO, GROUPID, AUDITOR, NEXTGROUP, ISLAST, WORKFLOWID, DESCRIPTION) VALUES (@p0, 'd2', 2, 1, @p1, '0', 1, @p2, N'审核')", step, Admin, flow);
            // Spaces are removed so the JSON compares whatever its spacing.
            Assert.Contains("\"Success\":true", Call("GetCanChange", step).Replace(" ", ""));
            // A bill waiting in the workflow.
            WebSession.Execute("INSERT INTO workflow_using (BSNO, WORKFLOWID, STEPNO, currentid, FINISHED, op) VALUES (@p0, @p1, 4, 1, 0, @p2)", bill, flow, Admin);
            // Asked again.
            string refused = Call("GetCanChange", step).Replace(" ", "");
            // Now refused.
            Assert.Contains("\"Success\":false", refused);
            // With the message that a bill waits on the step.
            Assert.Contains("不能修改，还有业务等待此步骤审核", refused);
        }

        // Invoice/CommonInvoiceApplication.aspx: a bill unticked and ticked again after "choose all"
        // (the select-all cache of bills) is applied for with the others
        [Fact]
        public void ABillTickedAgainAfterChoosingAllIsAppliedForAnInvoice()
        {
            // The application runs as the admin.
            var web = WebSession.Admin();
            // The page's script calls checkorder.
            Assert.Contains("source(\"checkorder\")", Open(web, "Invoice/CommonInvoiceApplication.aspx"));
            // A customer, two bills and a cache.
            string customer = WebSession.Unique("开票客户"), one = WebSession.Unique("BS"), two = WebSession.Unique("BS"), cache = WebSession.Unique("invoiceapp");
            // A receivable fee of 800.
            AddCustomerFee(one, customer, 1, 800);
            // A receivable fee of 200.
            AddCustomerFee(two, customer, 1, 200);
            // The cache names and filter.
            string source = "Invoice/InvoiceApplicationGridSource.aspx?do=app&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p"
                + Search("{\"cus\":\"" + customer + "\"}") + "&handle=";
            // Choosing all: 800 + 200 = 1000.
            Assert.Contains("\"recvrmb\":1000", web.Data(source + "cacheorder&op=check"));
            // The second unticked: 800.
            Assert.Contains("\"recvrmb\":800", web.Data(source + "checkorder&op=uncheck&bsno=" + two));
            // Ticked again: 1000.
            Assert.Contains("\"recvrmb\":1000", web.Data(source + "checkorder&op=check&bsno=" + two));
            // Posted.
            Assert.Equal("1", web.Data(source + "postinvoiceapp"));
            // The modify page is fetched, as ApplyForInvoice fetches it before its grid calls.
            web.Get("Invoice/InvoiceApplicationModify.aspx?postsession=" + cache + "p&currency=1&uex=0.15&rex=6.8&oplb=op_seae&cno=0&vel=0&mbl=1&etd=0&pol=0&pod=0&detail=0&rn=");
            // Both bills are applied for: 1000.
            Assert.EndsWith("\"finaltotal\":1000.0000}]}", web.Data("Invoice/InvoiceModifyGridSource.aspx?cachename=" + cache + "p&settlectype=1&handle=getinvoiceapptotal"));
        }

        /// <summary>A bill of a new customer's fee ticked alone on a fee choosing screen's source, unticked, ticked
        /// again, then posted.</summary>
        private static void TickABill(WebSession web, string page, string source, int feetype, string total, string post)
        {
            // The page's script calls checkorder.
            Assert.Contains("source(\"checkorder\")", Open(web, page));
            // A customer, a bill and a cache.
            string customer = WebSession.Unique("选单客户"), bsno = WebSession.Unique("BS"), cache = WebSession.Unique("tick");
            // with its exchange rate, as the fee screens enter it (a ticked bill's fees keep it)
            WebSession.Execute("UPDATE ch_fee SET EXCHANGERATE = 1 WHERE GID = @p0", AddCustomerFee(bsno, customer, feetype, 300));
            // The cache names and filter.
            source += "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p" + Search("{\"cus\":\"" + customer + "\"}") + "&handle=";
            // Ticked: 300.
            Assert.Contains("\"" + total + "\":300", web.Data(source + "checkorder&op=check&bsno=" + bsno));
            // Unticked: 0.
            Assert.Contains("\"" + total + "\":0,", web.Data(source + "checkorder&op=uncheck&bsno=" + bsno));
            // Ticked again: 300.
            Assert.Contains("\"" + total + "\":300", web.Data(source + "checkorder&op=check&bsno=" + bsno));
            // Posted: 1.
            Assert.Equal("1", web.Data(source + post));
        }

        // Settlements/CommonSettlement.aspx opened with received amounts (receivable settlement),
        // Settlements/CommonRecvSettleApplication.aspx, Settlements/CommonPaySettleApplication.aspx and
        // Invoice/ImportFee.aspx: a bill ticked alone is chosen for the admin (the rights
        // modRecvSettleSearch, modRecvSettleAppSearch, modPaySettleAppSearch and modInvoiceImport)
        [Fact]
        public void ABillTickedAloneIsChosenOnTheFeeChoosingScreens()
        {
            // The screens run as the admin.
            var web = WebSession.Admin();
            // Receivable settlement.
            TickABill(web, "Settlements/CommonSettlement.aspx", "Settlements/SettlementGridSource.aspx?do=recvsettle", 1, "recvrmb", "postrecvsettle&currency=RMB&exchange=1");
            // Receivable application.
            TickABill(web, "Settlements/CommonRecvSettleApplication.aspx", "Settlements/SettlementGridSourceApp.aspx?do=recvsettleapp&bstype=0", 1, "recvrmb", "postpaysettle");
            // Pay application.
            TickABill(web, "Settlements/CommonPaySettleApplication.aspx", "Settlements/SettlementGridSourceApp.aspx?do=paysettleapp", 2, "payrmb", "postpaysettle");
            // Invoice without an application.
            TickABill(web, "Invoice/ImportFee.aspx", "Invoice/InvoiceApplicationGridSource.aspx?do=import", 1, "recvrmb", "postinvoiceapp");
        }

        // Settlements/SettlementGridSource.aspx, orderlist: the orders that have open fees, with their business type
        [Fact]
        public void TheOrderListOfTheSettlementSourceListsAnOrderWithOpenFees()
        {
            // The source runs as the admin.
            var web = WebSession.Admin();
            // A bill.
            string bsno = WebSession.Unique("BS");
            // A payable fee of 300.
            AddBillFee(bsno, 2, 300);
            // The bill is listed with its business type label, customer, MBLNO and HBLNO.
            Assert.Contains("{id:\"" + bsno + "\",data:[\"0\",\"海运出口\",\"青岛船代\",\"M" + bsno + "\",\"H" + bsno + "\"", web.Data("Settlements/SettlementGridSource.aspx?handle=orderlist"));
        }

        // Settlements/RecvSettleApplication.aspx's list (RecvSettlementGridSource.aspx, recvapp): a quote in a
        // customer name and in a remark is sent escaped, so that the row still reads
        [Fact]
        public void TheRecvApplicationListKeepsAQuoteInACustomerName()
        {
            // The list runs as the admin.
            var web = WebSession.Admin();
            // An application and its GID.
            string billno = WebSession.Unique("AC"), gid = Guid.NewGuid().ToString();
            // A quote in the customer name and in the remark.
            WebSession.Execute("INSERT INTO ch_fee_recvapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, AMOUNTUSD, AMOUNTRMB, APPLICANT, APPLYTIME, REMARK, ISDELETE) "
                + "VALUES (@p0, @p1, '0', N'青岛\"船代', 0, 500, @p2, '2026-04-02', N'收费\"申请', 0)", gid, billno, Admin);
            // Filtered by number.
            string list = web.Data("Settlements/RecvSettlementGridSource.aspx?handle=recvapp&cur_page=1&show_page=30" + Search("{\"no\":\"" + billno + "\"}"));
            // The quote comes back escaped with a backslash.
            Assert.Contains("\"青岛\\\"船代\",\"0.0000\",\"500.0000\",", list);
            // In the remark too.
            Assert.Contains(",\"收费\\\"申请\",", list);
        }

        // Settlements/LaborTimeEdit.aspx (the received amount form): a received amount opened again and saved
        // keeps the name entered on its form
        [Fact]
        public void AReceivedAmountSavedAgainKeepsItsName()
        {
            // The form runs as the admin.
            var web = WebSession.Admin();
            // A client and its name.
            string client = Guid.NewGuid().ToString(), name = WebSession.Unique("到账客户");
            // The client.
            WebSession.Execute("INSERT INTO info_client (GID, CODENAME, SHORTNAME, ISSTOP) VALUES (@p0, @p1, @p1, 0)", client, name);
            // The fields are reused for the second save.
            var fields = new System.Collections.Generic.Dictionary<string, string> {
                { "h_post", "1" }, { "h_clientid", client }, { "txt_name", "到账一" }, { "txt_recvamount", "100" }, { "sel_currency", "RMB" }, { "sel_settletype", "3" },
                { "txt_voucher", "PZ1" }, { "txt_recvtime", "2026-04-09 10:00:00" }, { "txt_remark", "电汇到账" } };
            // The first save.
            Assert.Contains("保存成功！", web.PostBack("Settlements/LaborTimeEdit.aspx?handle=add", web.Get("Settlements/LaborTimeEdit.aspx?handle=add"), "", fields));
            // The amount's GID.
            string gid = (string)WebSession.Scalar("SELECT GID FROM ch_fee_recvamount WHERE CLIENTID = @p0", client);

            // Opened for editing.
            string url = "Settlements/LaborTimeEdit.aspx?handle=edit&id=" + gid, page = web.Get(url);
            // The name comes back.
            Assert.Contains("value=\"到账一\"", page);
            // A new name.
            fields["txt_name"] = "到账二";
            // A new amount.
            fields["txt_recvamount"] = "150";
            // Saved again.
            Assert.Contains("保存成功！", web.PostBack(url, page, "", fields));
            // The new name is stored.
            Assert.Equal("到账二", WebSession.Scalar("SELECT DESCRIPTION FROM ch_fee_recvamount WHERE GID = @p0", gid));
            // The new amount, 150, is stored.
            Assert.Equal(150m, Convert.ToDecimal(WebSession.Scalar("SELECT RECVAMOUNT FROM ch_fee_recvamount WHERE GID = @p0", gid)));
        }
    }
}
