/*
 * Tests the carrier rate lists, the CRM screens, sailing schedules and agent notices, the booking
 * site's rate searches, and the reports and prints, all against the running site and its database.
 * Each test seeds rows straight into tables with WebSession.Execute or through the site's own
 * forms. It then drives pages with Get, PostBack and Data, as a signed-in admin or, for the
 * booking site, as an anonymous WebSession, and reads the outcome back with WebSession.Scalar. A
 * print handle answers with JSON naming a sys_report_dbsource row; PrintSource, PrintSql and
 * PrintRows fetch that row's stored queries and run them the way the print program would. Unique
 * names from WebSession.Unique keep each test's rows apart in the shared tables, and tests that
 * narrow a user_authority_range row put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The carrier rate lists beside the full-container one, the CRM screens, the sailing schedules and agent
    /// notices, the booking site's rate searches, and the reports and their prints.</summary>
    public class RatesCrmAndReportsTests
    {
        /// <summary>
        /// Seeds one crm_price_carrier row and returns its new GID. Only TYPE, CARRIER and LOCKFLAG
        /// vary. The less-than-container price '35', the booking fee 'USD150' and the [20GP1] price
        /// are fixed, so tests can look for those values in list output. ISISSUE is always 1. A
        /// carrier from WebSession.Unique is what lets the list filters pick out only this test's
        /// rows.
        /// </summary>
        static string AddRate(string carrier, string type, int lockflag)
        {
            string gid = Guid.NewGuid().ToString();
            // @p3 takes the int lockflag. 0 leaves the rate open and 1 locks it, which is what the
            // sales lists and the delete buttons react to.
            WebSession.Execute("INSERT INTO crm_price_carrier (GID, TYPE, CARRIER, CARRIERCN, PODLOAD, DESTINATION, LANE, LCLPRICE, BOOKINGFEE, [20GP1], LOCKFLAG, ISISSUE, CORPID, ETD) "
                + "VALUES (@p0, @p1, @p2, N'船东', 'QINGDAO', 'HAMBURG', N'欧洲线', '35', 'USD150', '1300', @p3, 1, 'C0000000-0000-0000-0000-000000000001', '2026-03-01')", gid, type, carrier, lockflag);
            return gid;
        }

        /// <summary>
        /// Signs in as admin, checks that the menu links to the page and that the page refers to
        /// its grid source's list handle, and hands back the session. The grid source name is
        /// derived from the page path: "PriceCarrier/CrmPriceCarrierLCLList.aspx" loses its folder
        /// and has ".aspx" replaced, giving "CrmPriceCarrierLCLListGridSource.aspx?handle=list". A
        /// page whose markup lacks that reference fails here, before any data is seeded.
        /// </summary>
        static WebSession Open(string page)
        {
            var web = WebSession.Admin();
            Assert.Contains(page, web.Get("Default.aspx"));
            Assert.Contains(page.Replace("PriceCarrier/", "").Replace(".aspx", "GridSource.aspx?handle=list"), web.Get(page));
            return web;
        }

        /// <summary>
        /// Fetches the first page, up to 30 rows, from a PriceCarrier grid source's list handle.
        /// page is the list's name without folder or extension. filter is appended raw, so callers
        /// join several parameters with '&amp;' themselves, as in "lockflag=0&amp;carrier=X".
        /// </summary>
        static string Rows(WebSession web, string page, string filter)
        {
            return web.Data("PriceCarrier/" + page + "GridSource.aspx?cur_page=1&show_page=30&handle=list&" + filter);
        }

        [Fact]
        public void LessThanContainerRatesAreListedByCarrierAndDeleted()
        {
            var web = Open("PriceCarrier/CrmPriceCarrierLCLList.aspx");
            // Both rates share one carrier, so only the TYPE column keeps the full-container rate
            // out of this list.
            string carrier = WebSession.Unique("LCL"), lcl = AddRate(carrier, "LCL", 0), fcl = AddRate(carrier, "FCL", 0);
            string rows = Rows(web, "CrmPriceCarrierLCLList", "carrier=" + carrier);
            // Rows come back as a script literal in which each row starts with {id:"GID". Matching
            // that prefix shows the GID is a row id and not just text inside some cell.
            Assert.Contains("{id:\"" + lcl + "\"", rows);
            Assert.DoesNotContain(fcl, rows);
            // handle=page with the same filter returns the page count as plain text. One matching
            // row at 30 per page gives "1".
            Assert.Equal("1", web.Data("PriceCarrier/CrmPriceCarrierLCLListGridSource.aspx?cur_page=1&show_page=30&handle=page&carrier=" + carrier));

            string page = web.Get("PriceCarrier/CrmPriceCarrierLCLList.aspx");
            // The page is fetched first so PostBack can carry its form state. hid_id names the
            // row, and the btDel field fires the delete button's handler.
            web.PostBack("PriceCarrier/CrmPriceCarrierLCLList.aspx", page, "", new Dictionary<string, string> { { "hid_id", lcl }, { "btDel", "Del" } });
            // The row is removed outright. The proof is a zero count in the table, not just an
            // empty list.
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE GID = @p0", lcl)));
        }

        [Fact]
        public void LocalChargesAreListedByLockState()
        {
            var web = Open("PriceCarrier/CrmPriceCarrierLCList.aspx");
            // One open and one locked local charge for the same carrier, so the lockflag filter
            // below has a row to drop.
            string carrier = WebSession.Unique("LC"), open = AddRate(carrier, "LC", 0), locked = AddRate(carrier, "LC", 1);
            string rows = Rows(web, "CrmPriceCarrierLCList", "carrier=" + carrier);
            Assert.Contains("{id:\"" + open + "\"", rows);
            // USD150 is the booking fee that AddRate always writes, so this checks the list shows
            // that column.
            Assert.Contains("USD150", rows);
            // lockflag=0 limits the list to open rates. The locked GID, which appears in the
            // unfiltered list, must vanish.
            string unlocked = Rows(web, "CrmPriceCarrierLCList", "lockflag=0&carrier=" + carrier);
            Assert.Contains(open, unlocked);
            Assert.DoesNotContain(locked, unlocked);
        }

        [Fact]
        public void TheSalesListShowsOnlyLockedRatesAndKeepsThemFromDeletion()
        {
            var web = Open("PriceCarrier/CrmPriceCarrierSellList.aspx");
            string carrier = WebSession.Unique("SELL"), open = AddRate(carrier, "FCL", 0), locked = AddRate(carrier, "FCL", 1);
            // Without strsel=1 the sales list answers with the empty row literal, even though
            // matching rates exist. The search flag must be sent before anything is listed.
            Assert.Equal("{rows:[]}", Rows(web, "CrmPriceCarrierSellList", "carrier=" + carrier));
            string rows = Rows(web, "CrmPriceCarrierSellList", "strsel=1&carrier=" + carrier);
            // With the flag set, only the locked rate of the carrier appears and the open one is
            // left out.
            Assert.Contains("{id:\"" + locked + "\"", rows);
            Assert.DoesNotContain(open, rows);

            string page = web.Get("PriceCarrier/CrmPriceCarrierSellList.aspx");
            // Deleting the locked rate returns the page's lock refusal text, and the row count
            // stays at one.
            Assert.Contains("业务已锁定，不允许删除", web.PostBack("PriceCarrier/CrmPriceCarrierSellList.aspx", page, "", new Dictionary<string, string> { { "hid_id", locked }, { "btDel", "Del" } }));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE GID = @p0", locked)));
        }

        [Fact]
        public void TheLessThanContainerSalesListShowsItsRatesWithTheirPrice()
        {
            var web = Open("PriceCarrier/CrmPriceCarrierSellLCLList.aspx");
            // The rate is locked because the sales lists show locked rates only. "35" in quotes is
            // the fixed LCLPRICE cell.
            string carrier = WebSession.Unique("SLCL"), lcl = AddRate(carrier, "LCL", 1);
            string rows = Rows(web, "CrmPriceCarrierSellLCLList", "strsel=1&carrier=" + carrier);
            Assert.Contains("{id:\"" + lcl + "\"", rows);
            Assert.Contains("\"35\"", rows);
        }

        [Fact]
        public void TheLocalChargeSalesListShowsItsCharges()
        {
            var web = Open("PriceCarrier/CrmPriceCarrierSellLCList.aspx");
            // A locked full-container rate of the same carrier sits beside the local charge, so
            // the list must filter by TYPE as well as by lock.
            string carrier = WebSession.Unique("SLC"), lc = AddRate(carrier, "LC", 1), fcl = AddRate(carrier, "FCL", 1);
            string rows = Rows(web, "CrmPriceCarrierSellLCList", "strsel=1&carrier=" + carrier);
            Assert.Contains("{id:\"" + lc + "\"", rows);
            Assert.DoesNotContain(fcl, rows);
        }

        [Fact]
        public void ContactAnniversariesAreListedForTheChosenDays()
        {
            var web = WebSession.Admin();
            Assert.Contains("CRM/CRMClientContactAnniversaryList.aspx", web.Get("Default.aspx"));
            Assert.Contains("CRMClientContactAnniversaryListGridSource.aspx?handle=list", web.Get("CRM/CRMClientContactAnniversaryList.aspx"));
            // Three fresh GIDs: the client, a contact whose ISBIRTHDAY flag is set, and one whose
            // flag is clear. Both contacts share a birthday, so only the flag separates them.
            string client = Guid.NewGuid().ToString(), flagged = Guid.NewGuid().ToString(), plain = Guid.NewGuid().ToString(), name = WebSession.Unique("客户");
            WebSession.Execute("INSERT INTO crm_info_client (GID, ISJHCU, CODENAME, SHORTNAME, DESCRIPTION, SALE, OPNAME, OPTIME) VALUES (@p0, 0, 'C002', @p1, N'纪念日客户', N'管理员', N'管理员', GETDATE())", client, name);
            // One insert text serves both contacts. @p3 is the ISBIRTHDAY flag, and ISDELETED and
            // ISSTOP are 0 so neither contact is filtered out as deleted or stopped.
            string contact = "INSERT INTO info_client_contact (GID, LINKID, SHOWNAME, BIRTHDAY, ISBIRTHDAY, ISDELETED, ISSTOP, MODIFIEDTIME) VALUES (@p0, @p1, @p2, '2026-05-20', @p3, 0, 0, GETDATE())";
            WebSession.Execute(contact, flagged, client, "Li", true);
            WebSession.Execute(contact, plain, client, "Wang", false);

            // ddltime carries the custom-range choice of the page's time picker, URL-escaped
            // because it is not ASCII. With that choice, tbtime and tbtime1 give the window's
            // bounds.
            string grid = "CRM/CRMClientContactAnniversaryListGridSource.aspx?handle=list&cur_page=1&show_page=30&ddltime=" + Uri.EscapeDataString("自定义");
            // This window contains the shared birthday: only the flagged contact is listed, and
            // its birthday is shown.
            string rows = web.Data(grid + "&tbtime=2026-05-01&tbtime1=2026-05-31");
            Assert.Contains("{id:\"" + flagged + "\"", rows);
            Assert.Contains("2026-05-20", rows);
            Assert.DoesNotContain(plain, rows);
            // A window covering the following month lists the flagged contact no longer.
            Assert.DoesNotContain(flagged, web.Data(grid + "&tbtime=2026-06-01&tbtime1=2026-06-30"));
            // With no range at all, the grid answers with the empty row literal rather than
            // listing every contact.
            Assert.Equal("{rows:[]}", web.Data("CRM/CRMClientContactAnniversaryListGridSource.aspx?handle=list&cur_page=1&show_page=30"));
        }

        [Fact]
        public void ClientsNotVisitedForTheGivenDaysAreListedByTheirLastVisit()
        {
            var web = WebSession.Admin();
            Assert.Contains("CRM/CRMClientVisitNotList.aspx", web.Get("Default.aspx"));
            Assert.Contains("CRMClientVisitNotListGridSource.aspx?handle=list", web.Get("CRM/CRMClientVisitNotList.aspx"));
            string away = WebSession.Unique("久未拜访"), recent = WebSession.Unique("刚拜访"), old = Guid.NewGuid().ToString(), latest = Guid.NewGuid().ToString(), today = Guid.NewGuid().ToString();
            // VISITDATE and MODIFIEDTIME are both offset from now by the same @p2 days, so the
            // visits' ages stay fixed whenever the test runs.
            string visit = "INSERT INTO crm_info_client_visit (GID, SHORTNAME, SALE, VISITDATE, VISITWAY, MODIFIEDTIME) VALUES (@p0, @p1, N'管理员', DATEADD(day, @p2, GETDATE()), N'电话', DATEADD(day, @p2, GETDATE()))";
            // The away client gets two visits, 90 and 60 days back. The recent client gets one
            // visit today.
            WebSession.Execute(visit, old, away, -90);
            WebSession.Execute(visit, latest, away, -60);
            WebSession.Execute(visit, today, recent, 0);

            // tbDay=30 asks for clients unvisited for 30 days. The away client qualifies, and its
            // latest visit, 60 days old, is the row listed. Its older visit and today's client are
            // not listed.
            string rows = web.Data("CRM/CRMClientVisitNotListGridSource.aspx?handle=list&cur_page=1&show_page=100&tbDay=30");
            Assert.Contains("{id:\"" + latest + "\"", rows);
            Assert.DoesNotContain(old, rows);
            Assert.DoesNotContain(today, rows);
            // With tbDay=70, the latest visit at 60 days is too recent, so the away client drops
            // out.
            Assert.DoesNotContain(latest, web.Data("CRM/CRMClientVisitNotListGridSource.aspx?handle=list&cur_page=1&show_page=100&tbDay=70"));
        }

        /// <summary>
        /// Seeds a crm_info_client row whose CODENAME and SHORTNAME are both the given name, and
        /// returns its GID: "InfoClient" followed by 32 hex digits. DESCRIPTION is fixed, and the
        /// client overview test looks for that text. sale may be empty, which the assignment and
        /// quotation tests use to get a client with no salesman. ISJHCU starts at 0.
        /// </summary>
        static string AddClient(string name, string sale)
        {
            string client = "InfoClient" + Guid.NewGuid().ToString("N");
            WebSession.Execute("INSERT INTO crm_info_client (GID, ISJHCU, CODENAME, SHORTNAME, DESCRIPTION, SALE, OPNAME, OPTIME) VALUES (@p0, 0, @p1, @p1, N'报价客户有限公司', @p2, N'管理员', GETDATE())", client, name, sale);
            return client;
        }

        [Fact]
        public void AQuotationEnteredOnItsFormIsListedWithItsFees()
        {
            var web = WebSession.Admin();
            Assert.Contains("CRM/CRMClientQuotationList.aspx", web.Get("Default.aspx"));
            Assert.Contains("CRMClientQuotationListGridSource.aspx?handle=list", web.Get("CRM/CRMClientQuotationList.aspx"));
            string name = WebSession.Unique("报价"), client = AddClient(name, "");
            // The add form opened with clientgid is filled from that client. The name appearing in
            // the form proves the link before anything is posted.
            string form = web.Get("CRM/CRMClientQuotationInfo.aspx?handle=add&clientgid=" + client);
            Assert.Contains(name, form);
            // h_post=1 marks the post as a save. recvContainer carries the fee grid as JSON rows,
            // and an empty id marks a fee row as new.
            string saved = web.PostBack("CRM/CRMClientQuotationInfo.aspx?handle=add&clientgid=" + client, form, "", new Dictionary<string, string> {
                { "hd_comboSALE", "管理员" }, { "tbQUOTATIONDATE", "2026-04-02" }, { "hd_comboPORTLOAD", "QINGDAO" }, { "hd_comboPORTDISCHARGE", "HAMBURG" },
                { "tbGOODSNAME", "TOYS" }, { "h_post", "1" },
                { "recvContainer", "{\"rows\":[{\"id\":\"\",\"fname\":\"OCEAN\",\"cust\":\"COSCO\",\"unit\":\"20GP\",\"price\":\"1200\",\"remark\":\"\"}]}" } });
            // The saved quotation is found through its client. The server gives it a GID beginning
            // with "Quotation".
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_quotation WHERE CLIENTGID = @p0", client));
            Assert.StartsWith("Quotation", gid);
            // The save's reply calls reloadParent with the new GID and 'edit', so the form reopens
            // as an edit of that GID.
            Assert.Contains("reloadParent('" + gid + "','edit')", saved);
            // The recvContainer row lands in crm_quotation_detail under the quotation's GID, with
            // its unit and price as sent and the FEETYPE value this query names.
            Assert.Equal(1200m, Convert.ToDecimal(WebSession.Scalar("SELECT UNITPRICE FROM crm_quotation_detail WHERE LINKGID = @p0 AND UNIT = '20GP' AND FEETYPE = N'海运费及附加费'", gid)));

            string rows = web.Data("CRM/CRMClientQuotationListGridSource.aspx?handle=list&cur_page=1&show_page=30&tbname=" + Uri.EscapeDataString(name));
            Assert.Contains("{id:\"" + gid + "\"", rows);
            Assert.Contains("2026-04-02", rows);
            Assert.Equal("1", web.Data("CRM/CRMClientQuotationListGridSource.aspx?handle=page&tbname=" + Uri.EscapeDataString(name)));
            // handle=cells with type=1 returns the quotation's fee rows as XML cells, and the
            // first cell holds the fee name.
            Assert.Contains("<cell xmlcontent=\"1\">OCEAN</cell>", web.Data("CRM/CRMClientQuotationListGridSource.aspx?handle=cells&type=1&linkgid=" + gid));

            string edit = "CRM/CRMClientQuotationInfo.aspx?handle=edit&id=" + gid, page = web.Get(edit);
            Assert.Contains("TOYS", page);
            // The edit page loads its fee grid from the cells handle, so the cells URL must appear
            // in its markup.
            Assert.Contains("CRMClientQuotationListGridSource.aspx?handle=cells", page);
            // This post sends only payContainer. The checks that follow show that GOODSNAME
            // changes and that the payContainer row is stored under a different FEETYPE from the
            // recvContainer row.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "tbGOODSNAME", "SHOES" }, { "h_post", "1" },
                { "payContainer", "{\"rows\":[{\"ck\":\"\",\"fname\":\"DOC\",\"cust\":\"\",\"unit\":\"BL\",\"price\":\"450\",\"remark\":\"\"}]}" } });
            Assert.Equal("SHOES", WebSession.Scalar("SELECT GOODSNAME FROM crm_quotation WHERE GID = @p0", gid));
            Assert.Equal(450m, Convert.ToDecimal(WebSession.Scalar("SELECT UNITPRICE FROM crm_quotation_detail WHERE LINKGID = @p0 AND FEETYPE = N'人民币费用'", gid)));

            // its print takes the quotation, its freight (none since the edit sent none) and its RMB fees
            string source = PrintSource(web, "Reports/ReportService.aspx?handle=printquotation&bsno=" + gid);
            // Rows[0] throws if the header query returns nothing, so this line also proves the
            // stored query finds the quotation by its GID.
            Assert.Equal("SHOES", PrintRows(PrintSql(source, 1)).Rows[0]["GOODSNAME"]);
            Assert.Equal(0, PrintRows(PrintSql(source, 2)).Rows.Count);
            Assert.Equal("DOC", PrintRows(PrintSql(source, 3)).Rows[0]["FEENAME"]);
        }

        // An own range (visible and operate 3) opens another salesman's quotation from the list (no client id): a posted save leaves it as it was.
        [Fact]
        public void AnOwnRangeCannotSaveAnotherSalesmansQuotation()
        {
            var web = WebSession.Admin();
            // The add URL ends with an empty clientgid, so the quotation is saved without a
            // client.
            string goods = WebSession.Unique("GQ"), add = "CRM/CRMClientQuotationInfo.aspx?handle=add&clientgid=";
            // Both fee containers are sent as empty row sets, so the save writes only the header.
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> { { "tbGOODSNAME", goods }, { "h_post", "1" }, { "recvContainer", "{\"rows\":[]}" }, { "payContainer", "{\"rows\":[]}" } });
            string gid = (string)WebSession.Scalar("SELECT GID FROM crm_quotation WHERE GOODSNAME = @p0", goods);
            // SALE, CREATEUSER and MODIFIEDUSER all get one fresh unique name, so no field ties
            // the quotation to the signed-in admin.
            WebSession.Execute("UPDATE crm_quotation SET SALE = @p0, CREATEUSER = @p0, MODIFIEDUSER = @p0 WHERE GID = @p1", WebSession.Unique("销售"), gid);
            // A single fixed user_authority_range row. VISIBLERANGE and OPERATERANGE are both set
            // from @p0.
            const string range = "UPDATE user_authority_range SET VISIBLERANGE = @p0, OPERATERANGE = @p0 WHERE GID = 'E0000000-0000-0000-0240-000000000004'";
            // The range row is shared by every test that uses the admin session. finally puts it
            // back to 0 whether or not the post throws, so later tests do not run under the
            // narrowed range.
            try
            {
                WebSession.Execute(range, 3);
                string edit = "CRM/CRMClientQuotationInfo.aspx?handle=edit&id=" + gid;
                web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "tbGOODSNAME", "SHOES" }, { "h_post", "1" },
                    { "payContainer", "{\"rows\":[{\"ck\":\"\",\"fname\":\"DOC\",\"cust\":\"\",\"unit\":\"BL\",\"price\":\"450\",\"remark\":\"\"}]}" } });
            }
            finally
            {
                WebSession.Execute(range, 0);
            }
            // This assertion sits after finally, so the database is read once the range is
            // restored. The goods name still being the original unique value shows the edit post
            // saved nothing.
            Assert.Equal(goods, WebSession.Scalar("SELECT GOODSNAME FROM crm_quotation WHERE GID = @p0", gid));
        }

        [Fact]
        public void AClientIsAssignedToASalesmanAndThenKeptFromDeletion()
        {
            var web = WebSession.Admin();
            Assert.Contains("CRM/CRMClientAssignList.aspx", web.Get("Default.aspx"));
            Assert.Contains("CRMClientAssignListGridSource.aspx?handle=list", web.Get("CRM/CRMClientAssignList.aspx"));
            // A new user becomes a salesman through a fresh 'issaleman' attribute set to 'true'
            // for that user. It is linked to the same company id literal the other seeded rows
            // use, so the assignment page can offer it.
            string sale = Guid.NewGuid().ToString(), attr = Guid.NewGuid().ToString(), salesman = WebSession.Unique("销售");
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', @p1)", sale, salesman);
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", sale);
            WebSession.Execute("INSERT INTO user_attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE) VALUES (@p0, 'issaleman', N'是否销售', 'false')", attr);
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, @p2, 'true')", Guid.NewGuid().ToString(), sale, attr);
            // The client starts with an empty SALE, so it can be assigned.
            string name = WebSession.Unique("分配"), client = AddClient(name, "");

            string list = "CRM/CRMClientAssignListGridSource.aspx?handle=list&cur_page=1&show_page=30&tbname=" + Uri.EscapeDataString(name);
            Assert.Contains("{id:\"" + client + "\"", web.Data(list));
            // handle=issaleman returns the salesmen offered by the picker, and the new user must
            // be among them.
            Assert.Contains(salesman, web.Data("CRM/CRMClientAssignListGridSource.aspx?handle=issaleman"));
            // setassign answers with an empty string on success and writes the salesman's name
            // into the client's SALE.
            Assert.Equal("", web.Data("CRM/CRMClientAssignListGridSource.aspx?handle=setassign&gids=" + client + "&sale=" + Uri.EscapeDataString(salesman)));
            Assert.Equal(salesman, WebSession.Scalar("SELECT SALE FROM crm_info_client WHERE GID = @p0", client));
            // The list's sale filter then finds the client under that salesman.
            Assert.Contains(salesman, web.Data(list + "&sale=" + Uri.EscapeDataString(salesman)));

            // isdel refuses a client that now has a salesman and answers with this message. The
            // row stays.
            Assert.Equal("有已经分配销售的客户，不允许删除！", web.Data("CRM/CRMClientAssignListGridSource.aspx?handle=isdel&gids=" + client));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client WHERE GID = @p0", client)));
        }

        [Fact]
        public void AQuestionAskedOnTheFaqFormIsListedRepliedToSolvedAndDeleted()
        {
            var web = WebSession.Admin();
            // The client's SALE is the same sale name the forms in this file post, so the question
            // lies within the signed-in user's clients.
            string name = WebSession.Unique("询价"), client = AddClient(name, "管理员");
            string add = "CRM/CRMInfoFaqInfo.aspx?handle=add&LINKID=" + client, form = web.Get(add);
            Assert.Contains(name, form);
            // btnEnter is an image button, so its click is posted as btnEnter.x and btnEnter.y
            // coordinates. Without them the page sees no click and saves nothing.
            web.PostBack(add, form, "", new Dictionary<string, string> {
                { "hd_comboPORTDISCHARGE", "HAMBURG" }, { "tbCNTRTOTAL", "2*40HC" }, { "tbKGS", "1500" }, { "tbPROBLEMCONTENT", "请报价" }, { "btnEnter.x", "1" }, { "btnEnter.y", "1" } });
            // The question row is the one whose PROBLEMGID is '#'; a reply points PROBLEMGID at
            // the question's GID, as checked further down. A new question gets a GID starting with
            // "CFAQ".
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_info_faq WHERE CLIENTGID = @p0 AND PROBLEMGID = '#'", client));
            Assert.StartsWith("CFAQ", gid);

            string list = "CRM/CRMInfoFaqListGridSource.aspx?handle=list&cur_page=1&show_page=30&clientgid=" + client;
            string rows = web.Data(list);
            Assert.Contains("{id:\"" + gid + "\"", rows);
            Assert.Contains("待解决", rows);
            // The list builds a description from the posted port, container and weight fields. The
            // weight 1500 comes back with two decimals.
            Assert.Contains("目的港：HAMBURG；箱型箱量：2*40HC；重量：1500.00；", rows);
            Assert.Equal("1", web.Data("CRM/CRMInfoFaqListGridSource.aspx?handle=page&clientgid=" + client));

            string edit = "CRM/CRMInfoFaqInfo.aspx?handle=edit&id=" + gid, page = web.Get(edit);
            Assert.Contains("请报价", page);
            // Posting the question's edit form with new content stores a reply rather than
            // changing the question: exactly one row has PROBLEMGID equal to the question's GID
            // and the new content.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "tbPROBLEMCONTENT", "USD1200" }, { "btnEnter.x", "1" }, { "btnEnter.y", "1" } });
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_faq WHERE PROBLEMGID = @p0 AND PROBLEMCONTENT = 'USD1200'", gid)));

            // setok answers "True" and marks the question solved, and the list's status text
            // changes with it.
            Assert.Equal("True", web.Data("CRM/CRMInfoFaqListGridSource.aspx?handle=setok&gids=" + gid));
            Assert.Contains("已解决", web.Data(list));
            // istype=0 now lists nothing for the client. Replace strips the empty row literal, so
            // the check accepts either an empty answer or "{rows:[]}".
            Assert.Equal("", web.Data("CRM/CRMInfoFaqListGridSource.aspx?handle=list&cur_page=1&show_page=30&istype=0&clientgid=" + client).Replace("{rows:[]}", ""));
            // isdel returns an empty string on success, and the question row is gone from the
            // table.
            Assert.Equal("", web.Data("CRM/CRMInfoFaqListGridSource.aspx?handle=isdel&gids=" + gid));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_faq WHERE GID = @p0", gid)));
        }

        [Fact]
        public void AContactEnteredOnItsFormIsListedUnderItsClientChangedAndDeleted()
        {
            var web = WebSession.Admin();
            string client = AddClient(WebSession.Unique("联系"), "管理员"), name = WebSession.Unique("张");
            string add = "CRM/CRMClientContactInfo.aspx?handle=add&LINKID=" + client;
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> {
                { "tbSHOWNAME", name }, { "tbJOB", "经理" }, { "tbEMAIL", "z@example.com" }, { "tbTEL2", "532" }, { "tbTEL", "8888" },
                { "cbBIRTHDAY", "on" }, { "tbBIRTHDAY", "1980-05-20" }, { "btnEnter.x", "1" }, { "btnEnter.y", "1" } });
            // The contact is found by client and unique name. Convert.ToString turns a missing
            // row's null into "", which the next assertion rejects.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM info_client_contact WHERE LINKID = @p0 AND SHOWNAME = @p1", client, name));
            Assert.NotEqual("", gid);
            // The all-contacts grid filtered by id=client lists the new contact.
            Assert.Contains(name, web.Data("CRM/CRMClientContactAllListGridSource.aspx?handle=list&cur_page=1&show_page=30&id=" + client));

            string edit = "CRM/CRMClientContactInfo.aspx?handle=edit&id=" + gid, form = web.Get(edit);
            Assert.Contains("z@example.com", form);
            web.PostBack(edit, form, "", new Dictionary<string, string> { { "tbSHOWNAME", name }, { "tbJOB", "总监" }, { "btnEnter.x", "1" }, { "btnEnter.y", "1" } });
            Assert.Equal("总监", WebSession.Scalar("SELECT JOB FROM info_client_contact WHERE GID = @p0", gid));

            // The delete is also an image button, posted as ibDel.x and ibDel.y on a freshly
            // fetched edit page.
            string deleted = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } });
            Assert.Contains("删除成功", deleted);
            // The reply reloads the opener window. The row stays in the table with ISDELETED set,
            // and the contacts list stops showing it.
            Assert.Contains("window.opener.location.reload()", deleted);
            Assert.True(Convert.ToBoolean(WebSession.Scalar("SELECT ISDELETED FROM info_client_contact WHERE GID = @p0", gid)));
            Assert.DoesNotContain(name, web.Data("CRM/CRMClientContactAllListGridSource.aspx?handle=list&cur_page=1&show_page=30&id=" + client));

        }

        [Fact]
        public void AllContactsSecondPageShowsTheOlderContact()
        {
            var web = WebSession.Admin();
            string client = AddClient(WebSession.Unique("联系"), "管理员"), older = WebSession.Unique("旧"), newer = WebSession.Unique("新");
            // the two are the latest of all contacts (all clients' contacts are listed), and go again after
            const string insert = "INSERT INTO info_client_contact (GID, LINKID, SHOWNAME, ISDELETED, MODIFIEDTIME) VALUES (@p0, @p1, @p2, 0, DATEADD(day, @p3, GETDATE()))";
            // MODIFIEDTIME roughly ten years ahead, at 3650 and 3651 days, puts these two ahead of
            // every other contact. The list runs newest first, so the newer contact is row 1 and
            // the older one row 2.
            WebSession.Execute(insert, Guid.NewGuid().ToString(), client, older, 3650);
            WebSession.Execute(insert, Guid.NewGuid().ToString(), client, newer, 3651);
            try
            {
                // With no client filter, cur_page=2 and show_page=1 give the second row of all
                // contacts.
                string second = web.Data("CRM/CRMClientContactAllListGridSource.aspx?handle=list&cur_page=2&show_page=1");
                Assert.Contains(older, second);
                Assert.DoesNotContain(newer, second);
            }
            finally
            {
                // Both rows are removed by client, so their future times cannot push other tests'
                // contacts off the list's first page.
                WebSession.Execute("DELETE FROM info_client_contact WHERE LINKID = @p0", client);
            }
        }

        /// <summary>
        /// Posts the visit add form for a client with the given visit date, next visit date and
        /// content; sale and contact name are fixed. Nothing is returned or asserted, so callers
        /// look the row up by its content. A refused save leaves no row instead of failing here.
        /// </summary>
        static void SaveVisit(WebSession web, string client, string visitDate, string nextDate, string content)
        {
            string add = "CRM/CRMClientVisitInfo.aspx?handle=add&LINKID=" + client;
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> {
                { "hd_comboSALE", "管理员" }, { "hd_comboCONTACTNAME", "Li" }, { "tbVISITDATE", visitDate }, { "tbNEXTDATE", nextDate },
                { "tbVISITCONTENT", content }, { "btnEnter.x", "1" }, { "btnEnter.y", "1" } });
        }

        [Fact]
        public void VisitsEnteredOnTheirFormPlanTheNextVisitAndADeletedOneLeavesThePlan()
        {
            var web = WebSession.Admin();
            string name = WebSession.Unique("拜访"), client = AddClient(name, "管理员");
            SaveVisit(web, client, "2026-03-01", "2026-03-10", "first");
            SaveVisit(web, client, "2026-03-10", "2026-04-15", "second");
            // This visit's next date lies before its visit date. The save is refused, so no row
            // has the content 'refused'.
            SaveVisit(web, client, "2026-05-10", "2026-05-01", "refused");
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client_visit WHERE CLIENTGID = @p0 AND VISITCONTENT = 'refused'", client)));
            string first = Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_info_client_visit WHERE CLIENTGID = @p0 AND VISITCONTENT = 'first'", client));
            string second = Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_info_client_visit WHERE CLIENTGID = @p0 AND VISITCONTENT = 'second'", client));
            // The visit takes its SHORTNAME from the client given by LINKID.
            Assert.Equal(name, WebSession.Scalar("SELECT SHORTNAME FROM crm_info_client_visit WHERE GID = @p0", second));

            // The plan window spans the next dates of the first two visits, and clientgid narrows
            // the list to this client.
            string plan = "CRM/CRMClientVisitPlanListGridSource.aspx?handle=list&cur_page=1&show_page=30&tbtime=2026-03-01&tbtime1=2026-04-30&ddltime=" + Uri.EscapeDataString("自定义") + "&clientgid=" + client;
            string rows = web.Data(plan);
            // Only the second visit is planned, shown with its next date. The first visit is left
            // out even though its next date falls in the window, because a later visit exists; its
            // reappearance after the delete below confirms this.
            Assert.Contains("{id:\"" + second + "\"", rows);
            Assert.Contains("2026-04-15", rows);
            Assert.DoesNotContain(first, rows);
            // With the window ending before the second visit's next date, the list is empty,
            // because the first visit stays hidden.
            Assert.Equal("{rows:[]}", web.Data(plan.Replace("2026-04-30", "2026-03-31")));

            string edit = "CRM/CRMClientVisitInfo.aspx?handle=edit&id=" + second + "&LINKID=" + client;
            // The second visit is deleted from its form with the image button, and its row is
            // removed from the table.
            Assert.Contains("删除成功", web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } }));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client_visit WHERE GID = @p0", second)));
            // With the later visit gone, the first visit's plan is listed again.
            Assert.Contains("{id:\"" + first + "\"", web.Data(plan));
        }

        // The visit form opened without a client saves the client entered on it; opened for a client it links the client's other
        // forms to it; a mistyped date is refused with a message.
        [Fact]
        public void TheVisitFormOpensWithOrWithoutAClientAndRefusesAMistypedDate()
        {
            var web = WebSession.Admin();
            string name = WebSession.Unique("拜访"), client = AddClient(name, "管理员"), add = "CRM/CRMClientVisitInfo.aspx?handle=add";
            // Without LINKID, the add form takes the client from hd_comboSHORTNAME. The save looks
            // that name up and stores the matching client's GID.
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> {
                { "hd_comboSHORTNAME", name }, { "hd_comboSALE", "管理员" }, { "tbVISITDATE", "2026-06-01" }, { "tbNEXTDATE", "2026-06-08" },
                { "tbVISITCONTENT", "entered" }, { "btnEnter.x", "1" }, { "btnEnter.y", "1" } });
            Assert.Equal(client, WebSession.Scalar("SELECT CLIENTGID FROM crm_info_client_visit WHERE SHORTNAME = @p0 AND VISITCONTENT = 'entered'", name));

            // Opened with LINKID, the form carries the client's GID as a field value.
            Assert.Contains("value=\"" + client + "\"", web.Get(add + "&LINKID=" + client));
            // A next date containing a letter is refused, so no row with that content exists
            // afterwards.
            SaveVisit(web, client, "2026-06-01", "2026-06-3x", "mistyped");
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client_visit WHERE CLIENTGID = @p0 AND VISITCONTENT = 'mistyped'", client)));
        }

        [Fact]
        public void TheClientOverviewShowsTheClientsContactsVisitsQuestionsAndQuotations()
        {
            var web = WebSession.Admin();
            string name = WebSession.Unique("概览"), client = AddClient(name, "管理员"), contact = WebSession.Unique("王");
            // A contact, a visit, a question and a quotation are each linked to the client, so the
            // overview has one of each kind to show.
            WebSession.Execute("INSERT INTO info_client_contact (GID, LINKID, SHOWNAME, JOB, ISDELETED, ISSTOP, MODIFIEDTIME) VALUES (@p0, @p1, @p2, N'经理', 0, 0, GETDATE())", Guid.NewGuid().ToString(), client, contact);
            SaveVisit(web, client, "2026-02-03", "2026-02-17", "overview");
            // PROBLEMGID '#' and ISPROBLEM 1 make this a question. ISTYPE 0 is the unsolved state
            // the FAQ test's istype=0 filter lists.
            WebSession.Execute("INSERT INTO crm_info_faq (GID, PROBLEMGID, CLIENTGID, ISPROBLEM, ISTYPE, PROBLEMTYPE, PROBLEMTITLE, CREATEUSER, CREATETIME) VALUES (@p0, '#', @p1, 1, 0, N'运价', N'目的港：HAMBURG；', 'U0000000-0000-0000-0000-000000000001', GETDATE())", "CFAQ" + Guid.NewGuid().ToString("N"), client);
            WebSession.Execute("INSERT INTO crm_quotation (GID, CLIENTGID, SHORTNAME, SALE, QUOTATIONDATE, PORTDISCHARGE) VALUES (@p0, @p1, @p2, N'管理员', '2026-02-05', 'ROTTERDAM')", "Quotation" + Guid.NewGuid().ToString("N"), client, name);

            string page = web.Get("CRM/CRMClientOverview.aspx?handle=edit&id=" + client);
            Assert.Contains("报价客户有限公司", page);
            Assert.Contains(contact, page);
            // The overview shows the visit's next date.
            Assert.Contains("2026-02-17", page);
            Assert.Contains("待解决", page);
            Assert.Contains("ROTTERDAM", page);
            // For an existing client, the client edit page embeds the overview. In add mode it
            // embeds the client info form instead.
            Assert.Contains("CRM/CRMClientOverview.aspx?handle=edit&id=" + client, web.Get("CRM/CRMClientEdit.aspx?handle=edit&id=" + client));
            Assert.Contains("CRM/CRMClientInfo.aspx?handle=add", web.Get("CRM/CRMClientEdit.aspx?handle=add"));
        }

        [Fact]
        public void TheSalesIndexOpensFromTheMenuForTheSignedInUser()
        {
            var web = WebSession.Admin();
            Assert.Contains("CRM/CRMClientSaleIndex.aspx", web.Get("Default.aspx"));
            // The sales index carries this user id literal as a field value. It is the same
            // literal the print JSON reports as userid.
            Assert.Contains("value=\"U0000000-0000-0000-0000-000000000001\"", web.Get("CRM/CRMClientSaleIndex.aspx"));
        }

        [Fact]
        public void TheSalesProfitReportSumsABillsFeesForItsSalesman()
        {
            var web = WebSession.Admin();
            Assert.Contains("CRM/SaleProfitReport.aspx", web.Get("Default.aspx"));
            Assert.Contains("SaleProfitReportGridSource.aspx?handle=list", web.Get("CRM/SaleProfitReport.aspx"));
            string bsno = WebSession.Unique("SPR"), custno = WebSession.Unique("NO");
            // One sea-export bill whose SALE is the name the filter below sends.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, CUSTOMERNAME, MBLNO, VESSEL, VOYNO, ETD, SALE, OP, CORPID) VALUES (@p0, @p1, N'利润客户', 'MB001', 'EVER GIVEN', 'V1', GETDATE(), N'管理员', N'管理员', 'C0000000-0000-0000-0000-000000000001')", bsno, custno);
            string fee = "INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Currency, Amount, ExChangerate) VALUES (@p0, @p1, @p2, N'海运费', N'利润客户', @p3, @p4, @p5)";
            // The FeeType 1 fee is 1000 RMB at rate 1. The FeeType 2 fee is 100 USD at rate 7,
            // which is 700 RMB. Profit is 1000 − 700 = 300, and 300 / 1000 gives the 30.00% that
            // the list and the sum line show.
            WebSession.Execute(fee, Guid.NewGuid().ToString(), bsno, 1, "RMB", 1000m, 1m);
            WebSession.Execute(fee, Guid.NewGuid().ToString(), bsno, 2, "USD", 100m, 7m);

            // hidsel=1 marks the search as run. tbNO filters by CUSTNO and ddlSALE by salesman,
            // URL-escaped.
            string filter = "&hidsel=1&tbNO=" + custno + "&ddlSALE=" + Uri.EscapeDataString("管理员");
            string rows = web.Data("CRM/SaleProfitReportGridSource.aspx?handle=list&cur_page=1&show_page=30" + filter);
            Assert.Contains(custno, rows);
            Assert.Contains("利润客户", rows);
            Assert.Contains("30.00%", rows);
            Assert.Equal("1", web.Data("CRM/SaleProfitReportGridSource.aspx?handle=page" + filter));
            // getsum returns the totals line, which ends with the profit rate.
            Assert.EndsWith("30.00%", web.Data("CRM/SaleProfitReportGridSource.aspx?handle=getsum" + filter));
            // A salesman with no bills gives the empty row literal, which shows the sale filter
            // really applies.
            Assert.Equal("{rows:[]}", web.Data("CRM/SaleProfitReportGridSource.aspx?handle=list&cur_page=1&show_page=30&hidsel=1&tbNO=" + custno + "&ddlSALE=nobody"));
            // the client picker's choices, and the Excel button's sheet of the report's query (as the page's script fetches it)
            Assert.Contains("<option value=\"利润客户\">利润客户</option>", web.Data("CRM/SaleProfitReportGridSource.aspx?handle=load&field=" + Uri.EscapeDataString("委托单位")));
            // The excel handle returns the report's query text. The page's script puts that text
            // into hdSQL before the button posts, and ibExcel.x and ibExcel.y fire the image
            // button.
            string page = web.Get("CRM/SaleProfitReport.aspx"), sql = web.Data("CRM/SaleProfitReportGridSource.aspx?handle=excel" + filter);
            // The sheet built from that query contains the bill's CUSTNO.
            Assert.Contains(custno, web.PostBack("CRM/SaleProfitReport.aspx", page, "", new Dictionary<string, string> { { "hdSQL", sql }, { "hdNAMES", "N" }, { "ibExcel.x", "3" }, { "ibExcel.y", "3" } }));
        }

        // CRM/SaleProfitReport.aspx for a user who sees only his own bills: the pickers (and the code-name pairs) offer no other salesman's client
        [Fact]
        public void TheSalesProfitReportsPickersKeepToTheUsersVisibleRange()
        {
            var web = WebSession.Admin();
            string own = WebSession.Unique("本人客户"), other = WebSession.Unique("他人客户"), bsno = WebSession.Unique("SPR");
            // BSNO and CUSTNO are both @p0. The own bill's salesman is the session's sale name,
            // and the other bill's is a fresh unique salesman.
            const string bill = "INSERT INTO op_seae (BSNO, CUSTNO, CUSTOMERNAME, MBLNO, VESSEL, VOYNO, ETD, SALE, OP, CORPID) VALUES (@p0, @p0, @p1, 'MB001', 'EVER GIVEN', 'V1', GETDATE(), @p2, N'管理员', 'C0000000-0000-0000-0000-000000000001')";
            WebSession.Execute(bill, bsno, own, "管理员");
            WebSession.Execute(bill, bsno + "X", other, WebSession.Unique("销售"));
            // This is a different range row from the quotation test's, and only VISIBLERANGE
            // changes.
            const string range = "UPDATE user_authority_range SET VISIBLERANGE = @p0 WHERE GID = 'E0000000-0000-0000-0240-000000000008'";
            try
            {
                WebSession.Execute(range, 3);
                // type=1 returns the client names for the picker. Under the narrowed range, only
                // the own bill's client appears.
                string clients = web.Data("CRM/SaleProfitReportGridSource.aspx?handle=load&type=1&field=" + Uri.EscapeDataString("委托单位"));
                Assert.Contains(own, clients);
                Assert.DoesNotContain(other, clients);
                // type=2 returns number and client pairs, joined as "BSNO | client".
                string pairs = web.Data("CRM/SaleProfitReportGridSource.aspx?handle=load&type=2&field=" + Uri.EscapeDataString("业务编号，委托单位，v_op_bscard"));
                Assert.Contains(bsno + " | " + own, pairs);
                Assert.DoesNotContain(other, pairs);
            }
            finally
            {
                // Restores the range in finally, so a failed assertion does not leave later tests
                // narrowed.
                WebSession.Execute(range, 0);
            }
        }

        [Fact]
        public void ASailingScheduleIsEnteredPublishedKeptFromDeletionThenWithdrawnAndDeleted()
        {
            var web = WebSession.Admin();
            Assert.Contains("PriceCarrier/OpSailingDateList.aspx", web.Get("Default.aspx"));
            Assert.Contains("OpSailingDateListGridSource.aspx?handle=list", web.Get("PriceCarrier/OpSailingDateList.aspx"));
            string title = WebSession.Unique("船期");
            string add = "PriceCarrier/OpSailingDateInfo.aspx?handle=add";
            // hdEnter=1 saves the form, and the new row is found by its unique title.
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> { { "tbTITLE", title }, { "tbCONTENTS", "MON/THU QINGDAO-HAMBURG" }, { "hdEnter", "1" } });
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM op_sailingdate WHERE TITLE = @p0", title));
            Assert.NotEqual("", gid);
            string list = "PriceCarrier/OpSailingDateListGridSource.aspx?handle=list&cur_page=1&show_page=30&TITLE=" + Uri.EscapeDataString(title);
            Assert.Contains("{id:\"" + gid + "\"", web.Data(list));

            string edit = "PriceCarrier/OpSailingDateInfo.aspx?handle=edit&id=" + gid, form = web.Get(edit);
            Assert.Contains("MON/THU QINGDAO-HAMBURG", form);
            // btISISSUE publishes the schedule from its edit form by setting ISISSUE.
            web.PostBack(edit, form, "", new Dictionary<string, string> { { "btISISSUE", "ISISSUE" } });
            Assert.Equal(true, WebSession.Scalar("SELECT ISISSUE FROM op_sailingdate WHERE GID = @p0", gid));
            // isissue=1 lists published schedules, and the row shows its published marker.
            Assert.Contains("是", web.Data(list + "&isissue=1"));
            // Once the schedule is published, the edit page renders the delete button disabled.
            Assert.Matches("<input[^>]*name=\"ibDel\"[^>]*disabled", web.Get(edit));
            // A delete click posted anyway still leaves ISDELETE false.
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } });
            Assert.Equal(false, WebSession.Scalar("SELECT ISDELETE FROM op_sailingdate WHERE GID = @p0", gid));

            string page = web.Get("PriceCarrier/OpSailingDateList.aspx");
            // The list withdraws publication through hdISISSUEGID with isISISSUEGID set to 0 and
            // btSubmit.
            web.PostBack("PriceCarrier/OpSailingDateList.aspx", page, "", new Dictionary<string, string> { { "hdISISSUEGID", gid }, { "isISISSUEGID", "0" }, { "btSubmit", "Submit" } });
            Assert.Equal(false, WebSession.Scalar("SELECT ISISSUE FROM op_sailingdate WHERE GID = @p0", gid));
            // The list page fetched before the withdrawal is reused for the delete post.
            // Afterwards the title filter lists nothing.
            web.PostBack("PriceCarrier/OpSailingDateList.aspx", page, "", new Dictionary<string, string> { { "hid_id", gid }, { "btDel", "Del" } });
            Assert.Equal("{rows:[]}", web.Data(list));
        }

        [Fact]
        public void PublishedSailingSchedulesAreListedAndShownToReaders()
        {
            var web = WebSession.Admin();
            Assert.Contains("PriceCarrier/OpSailingDateListHtml.aspx", web.Get("Default.aspx"));
            Assert.Contains("OpSailingDateListHtmlGridSource.aspx?handle=list", web.Get("PriceCarrier/OpSailingDateListHtml.aspx"));
            string title = WebSession.Unique("SCHED"), published = Guid.NewGuid().ToString(), draft = Guid.NewGuid().ToString();
            // The published and draft rows share the title, so ISISSUE alone separates them.
            // ISDELETE 0 keeps both live.
            string add = "INSERT INTO op_sailingdate (GID, TITLE, CONTENTS, ISISSUE, ISDELETE, BEGINTIME, CREATEUSER, CREATETIME) VALUES (@p0, @p1, N'周一截关', @p2, 0, '2026-06-01', 'U0000000-0000-0000-0000-000000000001', GETDATE())";
            WebSession.Execute(add, published, title, true);
            WebSession.Execute(add, draft, title, false);

            // The title is ASCII, so it goes into the URL unescaped.
            string list = "PriceCarrier/OpSailingDateListHtmlGridSource.aspx?handle=list&cur_page=1&show_page=30&TITLE=" + title;
            string rows = web.Data(list);
            Assert.Contains("{id:\"" + published + "\"", rows);
            Assert.DoesNotContain(draft, rows);
            // A begintime one day after the rows' BEGINTIME lists nothing.
            Assert.Equal("{rows:[]}", web.Data(list + "&begintime=2026-06-02"));
            // The attachment row is linked by LINKGID and TABLENAME. The info grid source lists
            // it, and the reader page shows its name.
            WebSession.Execute("INSERT INTO op_sailingdateurl (GID, LINKGID, AFFIXNAME, AFFIXURL, TABLENAME) VALUES (@p0, @p1, 'schedule.xls', 'FTPFiles/schedule.xls', 'op_sailingdate')", Guid.NewGuid().ToString(), published);
            Assert.Contains("\"schedule.xls\"", web.Data("PriceCarrier/OpSailingDateInfoGridSource.aspx?handle=list&cur_page=1&show_page=30&linkgid=" + published));
            string page = web.Get("PriceCarrier/OpSailingDateInfoHtml.aspx?id=" + published);
            Assert.Contains("schedule.xls", page);
            Assert.Contains(title, page);
            Assert.Contains("周一截关", page);
            // The public list takes page, rows, sidx and sord parameters and answers with quoted
            // JSON keys: one object per published schedule, holding id, title and begintime.
            string site = web.Data("PriceCarrier/OpSailingDateListGridSourceHtml.aspx?page=1&rows=1000&sidx=GID&sord=asc");
            Assert.Contains("{\"id\":\"" + published + "\",\"title\":\"" + title + "\",\"begintime\":\"2026-06-01\"}", site);
            Assert.DoesNotContain(draft, site);
        }

        [Fact]
        public void TheBookingSiteRateQueryListsTheRatesPublishedAtTheUsersLevel()
        {
            var web = WebSession.Admin();
            Assert.Contains("PriceCarrier/EBPricequeryList.aspx", web.Get("Default.aspx"));
            Assert.Contains("EBPricequeryListGridSource.aspx?handle=list", web.Get("PriceCarrier/EBPricequeryList.aspx"));
            string pol = WebSession.Unique("POL"), ours = "EBPQ" + Guid.NewGuid().ToString("N"), other = "EBPQ" + Guid.NewGuid().ToString("N");
            // LEVEL is stored as a string. The signed-in query lists rates at level "3" and leaves
            // out level "1".
            string add = "INSERT INTO eb_pricequery (GID, TYPE, PODLOAD, PORTDISCHARGE, CARRIER, LANE, [20GP], [LEVEL], CORPID) VALUES (@p0, 'FCL', @p1, 'HAMBURG', 'COSCO', N'欧洲线', '1350', @p2, 'C0000000-0000-0000-0000-000000000001')";
            WebSession.Execute(add, ours, pol, "3");
            WebSession.Execute(add, other, pol, "1");

            string rows = web.Data("PriceCarrier/EBPricequeryListGridSource.aspx?handle=list&cur_page=1&show_page=30&strsel=1&podload=" + pol);
            Assert.Contains("{id:\"" + ours + "\"", rows);
            Assert.Contains("1350", rows);
            Assert.DoesNotContain(other, rows);
            // Without strsel=1 the list stays empty.
            Assert.Equal("{rows:[]}", web.Data("PriceCarrier/EBPricequeryListGridSource.aspx?handle=list&cur_page=1&show_page=30&podload=" + pol));
        }

        [Fact]
        public void EachPriceQueryLogListsItsOwnKindOfQuery()
        {
            var web = WebSession.Admin();
            string pol = WebSession.Unique("LOG");
            var logs = new Dictionary<string, string>();
            // One log row of each kind, all sharing the same unique port of loading.
            foreach (string type in new[] { "FCL", "LCL", "LC" })
            {
                logs[type] = Guid.NewGuid().ToString();
                WebSession.Execute("INSERT INTO crm_price_carrier_log (GID, TYPE, PODLOAD, PORTDISCHARGE, CARRIER, LANE, LOGTIME, CORPID) VALUES (@p0, @p1, @p2, 'HAMBURG', 'COSCO', N'欧洲线', GETDATE(), 'C0000000-0000-0000-0000-000000000001')", logs[type], type, pol);
            }
            // Each log page is paired with the TYPE it should list.
            foreach (var page in new Dictionary<string, string> { { "PriceCarrier/EBPricequeryLogList", "FCL" }, { "PriceCarrier/EBPricequeryLogLCLList", "LCL" }, { "PriceCarrier/EBPricequeryLogLCList", "LC" } })
            {
                Assert.Contains(page.Key + ".aspx", web.Get("Default.aspx"));
                // The grid source name is the page key without its folder, plus
                // "GridSource.aspx?handle=list".
                Assert.Contains(page.Key.Replace("PriceCarrier/", "") + "GridSource.aspx?handle=list", web.Get(page.Key + ".aspx"));
                string rows = web.Data(page.Key + "GridSource.aspx?handle=list&cur_page=1&show_page=1000&strsel=1&podload=" + pol);
                foreach (var log in logs)
                {
                    if (log.Key == page.Value) Assert.Contains("{id:\"" + log.Value + "\"", rows);
                    else Assert.DoesNotContain(log.Value, rows);
                }
                // The log rows were inserted without a user, and each list shows the visitor label
                // for them.
                Assert.Contains("游客", rows);
            }
        }

        [Fact]
        public void AnAgentNoticeIsEnteredPublishedKeptFromDeletionThenWithdrawnAndDeleted()
        {
            var web = WebSession.Admin();
            Assert.Contains("PriceCarrier/CrmProxyMailList.aspx", web.Get("Default.aspx"));
            Assert.Contains("CrmProxyMailListGridSource.aspx?handle=list", web.Get("PriceCarrier/CrmProxyMailList.aspx"));
            string title = WebSession.Unique("通知");
            string add = "PriceCarrier/CrmProxyMailInfo.aspx?handle=add";
            // The agent notice goes through the same cycle as the sailing schedule above, on
            // crm_proxy_mail: saved with hdEnter and found by its unique title.
            web.PostBack(add, web.Get(add), "", new Dictionary<string, string> { { "tbTITLE", title }, { "tbCONTENTS", "MON/THU QINGDAO-HAMBURG" }, { "hdEnter", "1" } });
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_proxy_mail WHERE TITLE = @p0", title));
            Assert.NotEqual("", gid);
            string list = "PriceCarrier/CrmProxyMailListGridSource.aspx?handle=list&cur_page=1&show_page=30&TITLE=" + Uri.EscapeDataString(title);
            Assert.Contains("{id:\"" + gid + "\"", web.Data(list));

            string edit = "PriceCarrier/CrmProxyMailInfo.aspx?handle=edit&id=" + gid, form = web.Get(edit);
            Assert.Contains("MON/THU QINGDAO-HAMBURG", form);
            // Published from its edit form with btISISSUE.
            web.PostBack(edit, form, "", new Dictionary<string, string> { { "btISISSUE", "ISISSUE" } });
            Assert.Equal(true, WebSession.Scalar("SELECT ISISSUE FROM crm_proxy_mail WHERE GID = @p0", gid));
            Assert.Contains("是", web.Data(list + "&isissue=1"));
            // After publishing, the delete button is rendered disabled, and a posted delete leaves
            // ISDELETE false.
            Assert.Matches("<input[^>]*name=\"ibDel\"[^>]*disabled", web.Get(edit));
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } });
            Assert.Equal(false, WebSession.Scalar("SELECT ISDELETE FROM crm_proxy_mail WHERE GID = @p0", gid));

            string page = web.Get("PriceCarrier/CrmProxyMailList.aspx");
            // Withdrawn from the list through hdISISSUEGID and isISISSUEGID 0. The same fetched
            // list page then serves the delete post.
            web.PostBack("PriceCarrier/CrmProxyMailList.aspx", page, "", new Dictionary<string, string> { { "hdISISSUEGID", gid }, { "isISISSUEGID", "0" }, { "btSubmit", "Submit" } });
            Assert.Equal(false, WebSession.Scalar("SELECT ISISSUE FROM crm_proxy_mail WHERE GID = @p0", gid));
            web.PostBack("PriceCarrier/CrmProxyMailList.aspx", page, "", new Dictionary<string, string> { { "hid_id", gid }, { "btDel", "Del" } });
            Assert.Equal("{rows:[]}", web.Data(list));
        }

        [Fact]
        public void PublishedAgentNoticesAreListedAndShownToReaders()
        {
            var web = WebSession.Admin();
            Assert.Contains("PriceCarrier/CrmProxyMailListHtml.aspx", web.Get("Default.aspx"));
            Assert.Contains("CrmProxyMailListHtmlGridSource.aspx?handle=list", web.Get("PriceCarrier/CrmProxyMailListHtml.aspx"));
            string title = WebSession.Unique("NOTICE"), published = Guid.NewGuid().ToString(), draft = Guid.NewGuid().ToString();
            // The published and draft notices share the title; only ISISSUE differs.
            string add = "INSERT INTO crm_proxy_mail (GID, TITLE, CONTENTS, ISISSUE, ISDELETE, BEGINTIME, CREATEUSER, CREATETIME) VALUES (@p0, @p1, N'周一截关', @p2, 0, '2026-06-01', 'U0000000-0000-0000-0000-000000000001', GETDATE())";
            WebSession.Execute(add, published, title, true);
            WebSession.Execute(add, draft, title, false);

            string list = "PriceCarrier/CrmProxyMailListHtmlGridSource.aspx?handle=list&cur_page=1&show_page=30&TITLE=" + title;
            string rows = web.Data(list);
            Assert.Contains("{id:\"" + published + "\"", rows);
            Assert.DoesNotContain(draft, rows);
            // A begintime one day after the rows' BEGINTIME lists nothing.
            Assert.Equal("{rows:[]}", web.Data(list + "&begintime=2026-06-02"));
            string page = web.Get("PriceCarrier/CrmProxyMailInfoHtml.aspx?id=" + published);
            Assert.Contains(title, page);
            Assert.Contains("周一截关", page);
        }

        [Fact]
        public void APublishedAgentNoticeIsFoundByATitleWithABrace()
        {
            var web = WebSession.Admin();
            // The prefix carries an opening brace and a closing one is appended. Escaped in the
            // URL, the title must still match exactly.
            string title = WebSession.Unique("NOTICE{") + "}", gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO crm_proxy_mail (GID, TITLE, CONTENTS, ISISSUE, ISDELETE, BEGINTIME, CREATEUSER, CREATETIME) VALUES (@p0, @p1, N'周一截关', 1, 0, '2026-06-01', 'U0000000-0000-0000-0000-000000000001', GETDATE())", gid, title);
            // handle is left last, so the page count and the list are asked for by appending its
            // value.
            string list = "PriceCarrier/CrmProxyMailListHtmlGridSource.aspx?cur_page=1&show_page=30&TITLE=" + Uri.EscapeDataString(title) + "&handle=";
            Assert.Equal("1", web.Data(list + "page"));
            Assert.Contains("{id:\"" + gid + "\"", web.Data(list + "list"));
        }

        [Fact]
        public void ThePriceQueryLogOfLessThanContainerQueriesIsFilteredByCarrier()
        {
            var web = WebSession.Admin();
            string carrier = WebSession.Unique("LOGC"), pol = WebSession.Unique("LOGP"), ours = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            foreach (var log in new Dictionary<string, string> { { ours, carrier }, { other, "COSCO" } })
                WebSession.Execute("INSERT INTO crm_price_carrier_log (GID, TYPE, PODLOAD, PORTDISCHARGE, CARRIER, LANE, LOGTIME, CORPID) VALUES (@p0, 'LCL', @p1, 'HAMBURG', @p2, 'EU', GETDATE(), 'C0000000-0000-0000-0000-000000000001')", log.Key, pol, log.Value);
            // The carrier filter parameter is named carrie. The other row, which shares the port,
            // is dropped because its carrier differs.
            string rows = web.Data("PriceCarrier/EBPricequeryLogLCLListGridSource.aspx?handle=list&cur_page=1&show_page=30&strsel=1&podload=" + pol + "&carrie=" + carrier);
            Assert.Contains("{id:\"" + ours + "\"", rows);
            Assert.DoesNotContain(other, rows);
        }

        [Fact]
        public void TheBookingSiteRateExportTakesOnlyTheRatesAtTheUsersLevel()
        {
            var web = WebSession.Admin();
            string pol = WebSession.Unique("EBL");
            string add = "INSERT INTO eb_pricequery (GID, TYPE, PODLOAD, PORTDISCHARGE, CARRIER, LANE, [20GP], [LEVEL], CORPID) VALUES (@p0, 'FCL', @p1, 'HAMBURG', 'COSCO', 'EU', @p2, @p3, 'C0000000-0000-0000-0000-000000000001')";
            WebSession.Execute(add, "EBPQ" + Guid.NewGuid().ToString("N"), pol, "1350", "3");
            WebSession.Execute(add, "EBPQ" + Guid.NewGuid().ToString("N"), pol, "1450", "1");
            // Goes through the sheet-button path. The sheet is tab-separated, so the 20GP value
            // appears between tabs; the level "1" rate's value must be absent.
            string sheet = Export(web, "PriceCarrier/EBPricequeryList", "podload=" + pol);
            Assert.Contains("\t1350\t", sheet);
            Assert.DoesNotContain("\t1450\t", sheet);
        }

        [Fact]
        public void TheBookingSiteSearchesShowVisitorsTheRatesOfTheirKindAndOnlyValidPublicContainerRates()
        {
            // A plain WebSession rather than Admin, so the searches run as an anonymous visitor.
            var web = new WebSession();
            string pol = WebSession.Unique("WEB");
            // PODLOAD and LANE both get the unique string that the search matches on. VALIDDATE is
            // now plus @p4 days.
            string add = "INSERT INTO eb_pricequery (GID, TYPE, PODLOAD, PORTDISCHARGE, CARRIER, LANE, LCLPRICE, [LEVEL], CORPID, VALIDDATE) VALUES (@p0, @p1, @p2, 'HAMBURG', 'COSCO', @p2, 35, @p3, 'C0000000-0000-0000-0000-000000000001', DATEADD(day, @p4, GETDATE()))";
            var rates = new Dictionary<string, string>();
            foreach (string type in new[] { "FCL", "LCL", "LC" })
            {
                rates[type] = "EBPQ" + Guid.NewGuid().ToString("N");
                // One rate of each kind at level "1", valid for 30 more days.
                WebSession.Execute(add, rates[type], type, pol, "1", 30);
            }
            string expired = "EBPQ" + Guid.NewGuid().ToString("N"), members = "EBPQ" + Guid.NewGuid().ToString("N");
            // An FCL rate that expired a day ago and one at level "3", both otherwise matching the
            // search.
            WebSession.Execute(add, expired, "FCL", pol, "1", -1);
            WebSession.Execute(add, members, "FCL", pol, "3", 30);

            foreach (var service in new Dictionary<string, string> { { "PriceCarrier/HtmlSearchService", "FCL" }, { "PriceCarrier/HtmlSearchServiceLCL", "LCL" }, { "PriceCarrier/HtmlSearchServiceLC", "LC" } })
            {
                // searchString is JSON with load and lane keys, URL-escaped into the query.
                string rows = web.Data(service.Key + ".aspx?page=1&rows=100&sidx=GID&sord=asc&searchString=" + Uri.EscapeDataString("{\"load\":\"" + pol + "\",\"lane\":\"" + pol + "\"}"));
                foreach (var rate in rates)
                {
                    if (rate.Key == service.Value) Assert.Contains("{\"id\":\"" + rate.Value + "\"", rows);
                    else Assert.DoesNotContain(rate.Value, rows);
                }
                // Only the full-container service is checked for the expired and level-3 rates,
                // since both are FCL.
                if (service.Value == "FCL")
                {
                    Assert.DoesNotContain(expired, rows);
                    Assert.DoesNotContain(members, rows);
                }
            }
        }

        [Fact]
        public void TheBookingSiteSearchesCountTheRatesTheyReturnAndKeepAQuoteInARemark()
        {
            var web = new WebSession();
            foreach (var service in new Dictionary<string, string> { { "PriceCarrier/HtmlSearchService", "FCL" }, { "PriceCarrier/HtmlSearchServiceLCL", "LCL" }, { "PriceCarrier/HtmlSearchServiceLC", "LC" } })
            {
                string pol = WebSession.Unique("CNT"), rate = "EBPQ" + Guid.NewGuid().ToString("N");
                // REMARK holds a double quote. Inside a T-SQL string literal a double quote needs
                // no escaping, but the JSON answer must escape it.
                WebSession.Execute("INSERT INTO eb_pricequery (GID, TYPE, PODLOAD, LANE, CARRIER, REMARK, [LEVEL], CORPID, VALIDDATE) VALUES (@p0, @p1, @p2, @p2, 'COSCO', N'12\" pallets', '1', 'C0000000-0000-0000-0000-000000000001', DATEADD(day, 30, GETDATE()))", rate, service.Value, pol);
                string rows = web.Data(service.Key + ".aspx?page=1&rows=10&sidx=GID&sord=asc&searchString=" + Uri.EscapeDataString("{\"load\":\"" + pol + "\",\"lane\":\"" + pol + "\"}"));
                Assert.Contains("{\"id\":\"" + rate + "\"", rows);
                // As C#, this literal is the JSON text "remark":"12\" pallets".
                Assert.Contains("\"remark\":\"12\\\" pallets\"", rows);
                // One matching rate at 10 per page gives 1 for both record and total.
                Assert.Contains("\"record\":1,", rows);
                Assert.EndsWith("\"total\":1}", rows);
            }
        }

        [Fact]
        public void TheBookingSiteSearchesFindALaneWithACommaInItsName()
        {
            var web = new WebSession();
            foreach (var service in new Dictionary<string, string> { { "PriceCarrier/HtmlSearchService", "FCL" }, { "PriceCarrier/HtmlSearchServiceLCL", "LCL" }, { "PriceCarrier/HtmlSearchServiceLC", "LC" } })
            {
                string pol = WebSession.Unique("CMA"), rate = "EBPQ" + Guid.NewGuid().ToString("N");
                // LANE is the unique string followed by ",EAST", and CARRIER is the unique string
                // itself.
                WebSession.Execute("INSERT INTO eb_pricequery (GID, TYPE, PODLOAD, LANE, CARRIER, [LEVEL], CORPID, VALIDDATE) VALUES (@p0, @p1, @p2, @p3, @p2, '1', 'C0000000-0000-0000-0000-000000000001', DATEADD(day, 30, GETDATE()))", rate, service.Value, pol, pol + ",EAST");
                // The search passes the lane with its comma and matches the carrier through carr.
                string rows = web.Data(service.Key + ".aspx?page=1&rows=10&sidx=GID&sord=asc&searchString=" + Uri.EscapeDataString("{\"lane\":\"" + pol + ",EAST\",\"carr\":\"" + pol + "\"}"));
                Assert.Contains("{\"id\":\"" + rate + "\"", rows);
            }
        }

        [Fact]
        public void ASailingScheduleWhoseTitleHasCurlyBracesIsFoundByItsTitle()
        {
            var web = WebSession.Admin();
            // Braces wrap the whole title, and each grid source must still find it through the
            // escaped TITLE parameter.
            string title = "{" + WebSession.Unique("SCHED") + "}", gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_sailingdate (GID, TITLE, CONTENTS, ISISSUE, ISDELETE, BEGINTIME, CREATEUSER, CREATETIME) VALUES (@p0, @p1, N'周二截关', 1, 0, '2026-06-01', 'U0000000-0000-0000-0000-000000000001', GETDATE())", gid, title);
            // Both the management grid source and the reader grid source are checked, for the list
            // and for the page count.
            foreach (string source in new[] { "OpSailingDateListGridSource", "OpSailingDateListHtmlGridSource" })
            {
                string list = "PriceCarrier/" + source + ".aspx?handle=list&cur_page=1&show_page=30&TITLE=" + Uri.EscapeDataString(title);
                Assert.Contains("{id:\"" + gid + "\"", web.Data(list));
                Assert.Equal("1", web.Data(list.Replace("handle=list", "handle=page")));
            }
        }

        [Fact]
        public void TheFeeSearchItsSettingsAndTheReportManagementListOpenFromTheMenuAsPlainPages()
        {
            var web = WebSession.Admin();
            string menu = web.Get("Default.aspx");
            foreach (string page in new[] { "Reports/MultipleFeeSearch.aspx", "Reports/MultipleFeeSearchSetting.aspx", "Reports/ReportManagementList.aspx" })
            {
                Assert.Contains(page, menu);
                // Beyond the menu link, this checks only that each page renders a form.
                Assert.Contains("<form", web.Get(page));
            }
            string search = web.Get("Reports/MultipleFeeSearch.aspx");
            // The fee search page must contain these control ids, and its txt_begin box must have
            // a label.
            foreach (string control in new[] { "sel_vessel", "sel_voyno", "txt_begin", "txt_end", "mygrid_container_feesearch", "h_customer" })
                Assert.Contains("id=\"" + control + "\"", search);
            Assert.Contains("<label for=\"txt_begin\">begin</label>", search);
        }

        [Fact]
        public void TheMultipleBusinessReportListsABillWithItsFeeTotalsAndSumsTheBills()
        {
            var web = WebSession.Admin();
            Assert.Contains("Reports/MultipleBussinessReport.aspx", web.Get("Default.aspx"));
            Assert.Contains("ReportGridSource.aspx?handle=multiplebusiness", web.Get("Reports/MultipleBussinessReport.aspx"));
            string bsno = WebSession.Unique("MBR"), custno = WebSession.Unique("MNO");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, CUSTOMERNAME, MBLNO, VESSEL, VOYNO, ETD, SALE, OP, CORPID) VALUES (@p0, @p1, N'综合客户', 'MB002', 'EVER ACE', 'V2', '2026-05-06', N'管理员', N'管理员', 'C0000000-0000-0000-0000-000000000001')", bsno, custno);
            string fee = "INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Currency, Amount, ExChangerate) VALUES (@p0, @p1, @p2, N'海运费', N'综合客户', @p3, @p4, @p5)";
            WebSession.Execute(fee, Guid.NewGuid().ToString(), bsno, 1, "RMB", 1000m, 1m);
            WebSession.Execute(fee, Guid.NewGuid().ToString(), bsno, 2, "USD", 100m, 7m);
            // The stored procedure p_op_gain runs for the bill, with a user id, before the report
            // is read.
            WebSession.Execute("EXEC p_op_gain @p0, @p1", bsno, "U0000000-0000-0000-0000-000000000001");

            // The search is JSON with the customer number under "no".
            string search = Uri.EscapeDataString("{\"no\":\"" + custno + "\"}");
            string rows = web.Data("Reports/ReportGridSource.aspx?handle=multiplebusiness&cur_page=1&show_page=30&search=" + search);
            Assert.Contains("{id:\"" + bsno + "\",data:[", rows);
            Assert.Contains("\"综合客户\"", rows);
            // The totals in order: RMB 1000, USD 0 and total 1000 from the FeeType 1 fee; then RMB
            // 0, USD 100 and total 700 from the FeeType 2 fee at rate 7; then 300 profit. The
            // regex accepts any run of trailing zero decimals.
            Assert.Matches("\"1000(\\.0+)?\",\"0(\\.0+)?\",\"1000(\\.0+)?\",\"0(\\.0+)?\",\"100(\\.0+)?\",\"700(\\.0+)?\",\"300(\\.0+)?\"", rows);
            Assert.Equal("1", web.Data("Reports/ReportGridSource.aspx?handle=multiplebusinesspage&search=" + search));
            Assert.Contains("海运出口", web.Data("Reports/ReportGridSource.aspx?handle=opseaemultipletotal"));
        }

        [Fact]
        public void TheProfitPrintOfABillKeepsTheQueriesThatSumItsFees()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("PRT"), feeName = WebSession.Unique("运费");
            // A code_fee row for the unique fee name that both fees use.
            WebSession.Execute("INSERT INTO code_fee (GID, NAME, FEETYPE) VALUES (@p0, @p1, N'普通')", Guid.NewGuid().ToString(), feeName);
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, CUSTOMERNAME, ETD, CORPID) VALUES (@p0, @p0, N'打印客户', '2026-05-06', 'C0000000-0000-0000-0000-000000000001')", bsno);
            string fee = "INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Currency, Amount, ExChangerate) VALUES (@p0, @p1, @p2, @p3, N'打印客户', 'RMB', @p4, 1)";
            WebSession.Execute(fee, Guid.NewGuid().ToString(), bsno, 1, feeName, 800m);
            WebSession.Execute(fee, Guid.NewGuid().ToString(), bsno, 2, feeName, 500m);

            // printseaopgain answers with JSON that names a sys_report_dbsource row in sourceid
            // and carries the user id.
            string json = web.Data("Reports/ReportService.aspx?handle=printseaopgain&oplb=op_Seae&bsno=" + bsno);
            string source = System.Text.RegularExpressions.Regex.Match(json, "\"sourceid\":\"([^\"]+)\"").Groups[1].Value;
            Assert.Contains("\"userid\":\"U0000000-0000-0000-0000-000000000001\"", json);
            // SQLSTRING1 is run as stored, and its first column is the bill number.
            Assert.Equal(bsno, WebSession.Scalar(Convert.ToString(WebSession.Scalar("SELECT SQLSTRING1 FROM sys_report_dbsource WHERE GID = @p0", source))));
            // SQLSTRING4 is wrapped as a derived table. With 800 on FeeType 1 and 500 on FeeType
            // 2, TTLPROFIT is 300, and PROFITRATE is the text 60.00%, which is 300 over 500.
            string gain = Convert.ToString(WebSession.Scalar("SELECT SQLSTRING4 FROM sys_report_dbsource WHERE GID = @p0", source));
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT TTLPROFIT FROM (" + gain + ") T")));
            Assert.Equal("60.00%", WebSession.Scalar("SELECT PROFITRATE FROM (" + gain + ") T"));
        }

        /// <summary>
        /// Calls a print handle, checks that its JSON carries the company id literal the seeded
        /// rows use, and returns the sourceid value. If no sourceid is present, the regex fails to
        /// match and the result is an empty string, so later lookups find nothing instead of
        /// throwing here.
        /// </summary>
        static string PrintSource(WebSession web, string url)
        {
            string json = web.Data(url);
            Assert.Contains("\"compid\":\"C0000000-0000-0000-0000-000000000001\"", json);
            return System.Text.RegularExpressions.Regex.Match(json, "\"sourceid\":\"([^\"]+)\"").Groups[1].Value;
        }

        /// <summary>
        /// Reads query number n (SQLSTRING1, SQLSTRING2 and so on) from a print source row, with n
        /// joined into the column name. A null column or a missing row becomes "", which the loop
        /// tests use to skip unused query slots.
        /// </summary>
        static string PrintSql(string source, int n)
        {
            return Convert.ToString(WebSession.Scalar("SELECT SQLSTRING" + n + " FROM sys_report_dbsource WHERE GID = @p0", source));
        }

        [Fact]
        public void TheTruckingLetterPrintFindsTheLetterAndItsBill()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("TRK"), letter = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, CUSTOMERNAME, CORPID) VALUES (@p0, @p0, N'拖车客户', 'C0000000-0000-0000-0000-000000000001')", bsno);
            // The letter and its truck row share both LE_ID and BSNO.
            WebSession.Execute("INSERT INTO op_letter (LE_ID, BSNO, HEAD_TO, INPUTBY) VALUES (@p0, @p1, N'拖车公司', N'管理员')", letter, bsno);
            WebSession.Execute("INSERT INTO op_letter_truck (LE_ID, BSNO, TRUCK, YARD) VALUES (@p0, @p1, N'拖车公司', N'前湾堆场')", letter, bsno);

            // The print is given the letter's LE_ID under bsno. Query 1 yields the bill number and
            // query 2 the letter id.
            string source = PrintSource(web, "Reports/BusinessTruckReports.aspx?handle=printseaebusinesstruck&bsno=" + letter);
            Assert.Equal(bsno, WebSession.Scalar(PrintSql(source, 1)));
            Assert.Equal(letter, WebSession.Scalar(PrintSql(source, 2)));
        }

        [Fact]
        public void TheFeeStatementPrintOfASeaExportBillTakesTheChosenFees()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("SEA"), chosen = Guid.NewGuid().ToString(), other = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, CUSTOMERNAME, CORPID) VALUES (@p0, @p0, N'费用客户', 'C0000000-0000-0000-0000-000000000001')", bsno);
            string fee = "INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Currency, Amount, ExChangerate) VALUES (@p0, @p1, 1, N'海运费', N'费用客户', 'RMB', @p2, 1)";
            WebSession.Execute(fee, chosen, bsno, 800m);
            WebSession.Execute(fee, other, bsno, 200m);
            Assert.Contains("value=\"" + bsno + "\"", web.Get("Reports/SeaExportReport.aspx?bsno=" + bsno));

            // feegids is a list of quoted fee GIDs. Only the 800 fee is sent.
            string source = PrintSource(web, "Reports/PrintReport.aspx?handle=printseaopfee&oplb=op_Seae&feetype=1&search=&bsno=" + bsno + "&feegids=" + Uri.EscapeDataString("'" + chosen + "'"));
            Assert.Equal(bsno, WebSession.Scalar(PrintSql(source, 1)));
            // The second query ends with an order by clause, which SQL Server rejects inside a
            // derived table without TOP, so the text is cut before it. Summing what remains gives
            // 800, not 1000.
            Assert.Equal(800m, Convert.ToDecimal(WebSession.Scalar("SELECT SUM(Amount) FROM (" + PrintSql(source, 2).Split(new[] { " order by " }, StringSplitOptions.None)[0] + ") T")));
        }

        [Fact]
        public void TheUnsettledFeesExportIsAnExcelSheetOfTheChosenBills()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("XLS"), custno = WebSession.Unique("XNO");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, CUSTOMERNAME, MBLNO, CORPID) VALUES (@p0, @p1, N'导出客户', 'MBXLS01', 'C0000000-0000-0000-0000-000000000001')", bsno, custno);
            // Amount 800 with 300 settled, so part of the fee is still open.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Currency, Amount, Settlement, ExChangerate) VALUES (@p0, @p1, 1, N'海运费', N'导出客户', 'RMB', 800, 300, 1)", Guid.NewGuid().ToString(), bsno);

            // condition1 is a SQL fragment on alias B, passed URL-escaped. handle and formname
            // choose the export.
            string sheet = web.Get("Reports/RptExport.aspx?handle=MsRptNoTotalIndex&formname=MsRptNoTotal&condition1=" + Uri.EscapeDataString("B.BSNO='" + bsno + "'"));
            // The body must be a sheet, not an HTML page, so it must not start with '<'.
            Assert.False(sheet.TrimStart().StartsWith("<"));
            Assert.Contains(custno, sheet);
            Assert.Contains("MBXLS01", sheet);
        }

        [Fact]
        public void TheTrialBalanceExportIsAnExcelSheetOfTheAccountsFiguresInThePeriodAsked()
        {
            // a voucher of March 2024 entered and audited on its screen, on two new accounts of the finance set
            var vouchers = new MvcJob("MvcShipping/MsCwVouchersGl");
            // A finance set is created only when none with ISDELETE 0 exists. Save takes a single
            // row with GID "*" and the set's start month.
            if (WebSession.Scalar("SELECT TOP 1 GID FROM cw_design_startusing WHERE ISDELETE = 0") == null)
                vouchers.Web.Post("MvcShipping/MsCwDesignStartusing/Save", new Dictionary<string, string> { { "body", "[{\"GID\":\"*\",\"STARTNAME\":\"E账套\",\"STARTMONTH\":\"2024-01-01\",\"ISENABLE\":false}]" } });
            // Two unique account ids built on the 1002 and 6001 prefixes. The income account's GID
            // is kept for the filters below.
            string bank = WebSession.Unique("1002", 12), income = WebSession.Unique("6001", 12), incomeGid = Guid.NewGuid().ToString();
            // Accounts are inserted as detailed and enabled. @p3 gives the direction, and @p4 and
            // @p5 give the parent group and its attribute.
            const string Account = "INSERT INTO cw_accitems_gl (GID, ACCID, ACCNAME, DETAILED, DC, [YEAR], [MONTH], ISENABLE, ISDELETE, PACCGID, ACCATTRIBUTE) VALUES (@p0, @p1, @p2, 1, @p3, '2024', '01', 1, 0, @p4, @p5)";
            WebSession.Execute(Account, Guid.NewGuid().ToString(), bank, "银行存款", "借", "ZC", "资产");
            WebSession.Execute(Account, incomeGid, income, "主营业务收入", "贷", "SY", "损益");
            // ORDNO "*" lets the server assign the voucher number. The body holds one debit of 800
            // to the bank account and one credit of 800 to income, so the voucher balances.
            string saved = vouchers.Call("SaveEdit", "opstatus", "add", "data", "{\"ORDNO\":\"*\",\"VOUNO\":\"1\",\"VKNO\":\"" + WebSession.Unique("记", 5) + "\",\"VOUDATE\":\"2024-03-15\",\"ATTACHS\":1}",
                "body", "[{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"" + bank + "\",\"ACCALL\":\"" + bank + "-银行存款\",\"AMTDR\":800,\"AMTCR\":0,\"DC\":\"借\",\"FCYNO\":\"RMB\"},"
                + "{\"GID\":\"*\",\"EXPLAN\":\"收运费\",\"ACCID\":\"" + income + "\",\"ACCALL\":\"" + income + "-主营业务收入\",\"AMTDR\":0,\"AMTCR\":800,\"DC\":\"贷\",\"FCYNO\":\"RMB\"}]", "DelBody", "[]");
            // The assigned ORDNO starts with VOU, and the regex captures it from the save's JSON
            // reply.
            string ordno = System.Text.RegularExpressions.Regex.Match(saved, "\"ORDNO\": \"(VOU\\w+)\"").Groups[1].Value;
            // setISCHECKED with iTYPE 1 audits the voucher, and the reply counts one success.
            Assert.Contains("成功：1条", vouchers.Call("setISCHECKED", "gids", ordno, "iTYPE", "1", "iOK", "0", "iSkip", "0"));

            // the trial balance's Excel button sends the screen's own query parts: the account filter (condition1), the period's
            // first and last month as the screen's GetDataList gets them (ACCDATEbgn, ACCDATEend: " and ACCDATE='yyyy-MM'"),
            // the accounting items (strCbHSKM), the currency and the closing kind (strCbJZFS)
            var balance = new MvcJob("MvcShipping/RptCwGenlegAccitems");
            // GetDataList for the income account over the voucher's month shows the 800 credit.
            Assert.Contains("\"AMTCR\": 800", balance.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "LINKGID='" + incomeGid + "'",
                "ACCDATEbgn", " and ACCDATE='2024-03'", "ACCDATEend", " and ACCDATE='2024-03'", "strCbHSKM", "", "strCURRENCY", "RMB", "strCbJZFS", ""));
            // Builds the export URL from the same parts as the screen. condition2 and condition3
            // are the first and last month fragments, condition5 is the currency, and condition4
            // and condition6 are empty.
            string Export(string month) => balance.Web.Get("Reports/RptExport.aspx?handle=RptCwGenlegAccitemsIndex&formname=RptCwGenlegAccitems&condition1=" + Uri.EscapeDataString("LINKGID='" + incomeGid + "'")
                + "&condition2=" + Uri.EscapeDataString(" and ACCDATE='" + month + "'") + "&condition3=" + Uri.EscapeDataString(" and ACCDATE='" + month + "'") + "&condition4=&condition5=RMB&condition6=");
            string march = Export("2024-03");
            Assert.False(march.TrimStart().StartsWith("<"));
            Assert.Contains(income, march);
            Assert.Contains("800.0000", march);
            // For the month before the voucher, the account is still listed but without the 800
            // figure.
            string february = Export("2024-02");
            Assert.Contains(income, february);
            Assert.DoesNotContain("800.0000", february);
        }

        [Fact]
        public void AFileWrittenOnTheServerIsSentBackAsItsDownload()
        {
            var web = WebSession.Admin();
            // a file of the site's own folder (src, which the server serves), as its exports write them
            string site = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(RatesCrmAndReportsTests).Assembly.Location), "..", "..", "..", "src"));
            string text = WebSession.Unique("export"), file = System.IO.Path.Combine(site, text + ".txt");
            System.IO.File.WriteAllText(file, text);
            try
            {
                // The file's full path is passed escaped, and the reply body must be exactly its
                // text.
                Assert.Equal(text, web.Get("Reports/FileExport.aspx?filename=" + Uri.EscapeDataString(file)));
            }
            finally { System.IO.File.Delete(file); }
        }

        [Fact]
        public void AFileOutsideTheSiteIsNotSentBack()
        {
            var web = WebSession.Admin();
            // Writes the same kind of file under the system temp folder, outside the site. The
            // reply must not contain its text.
            string text = WebSession.Unique("export"), file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), text + ".txt");
            System.IO.File.WriteAllText(file, text);
            try
            {
                Assert.DoesNotContain(text, web.Get("Reports/FileExport.aspx?filename=" + Uri.EscapeDataString(file)));
            }
            finally { System.IO.File.Delete(file); }
        }

        [Fact]
        public void TheSeaImportExportIsAnExcelSheetOfTheMatchingMasterBills()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("ZEN"), custno = WebSession.Unique("ZNO"), other = WebSession.Unique("ZNO");
            string bill = "INSERT INTO op_zenmerio (BSNO, MASTERNO, CUSTNO, CUSTOMERNAME, MBLNO, BSSTATUS, CORPID, OP, SALE) VALUES (@p0, @p0, @p1, N'进口客户', 'MBZEN01', 1, 'C0000000-0000-0000-0000-000000000001', N'管理员', N'管理员')";
            WebSession.Execute(bill, bsno, custno);
            // A second bill with another unique customer number, which the condition1 filter must
            // leave out.
            WebSession.Execute(bill, WebSession.Unique("ZEN"), other);

            string sheet = web.Get("Reports/RptExport.aspx?handle=MsOpZenmerioIndex&formname=MsOpZenmerio&condition1=" + Uri.EscapeDataString("B.CUSTNO='" + custno + "'"));
            Assert.False(sheet.TrimStart().StartsWith("<"));
            Assert.Contains(custno, sheet);
            Assert.DoesNotContain(other, sheet);
        }

        /// <summary>The rows that a print source's query gives, as the print program reads them.</summary>
        static System.Data.DataTable PrintRows(string sql)
        {
            // SqlDataAdapter.Fill opens the closed connection for the fill and closes it again,
            // and the using block disposes it. The query runs exactly as stored, so a print source
            // holding SQL the database rejects fails the calling test here with an exception.
            using (var conn = new System.Data.SqlClient.SqlConnection(WebSession.Database))
            {
                var table = new System.Data.DataTable();
                new System.Data.SqlClient.SqlDataAdapter(sql, conn).Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Builds the JSON the in-bill form posts in recvContainer: a group object holding one
        /// entity per line. Each line is "goods|a|b", split on '|'. v[0] goes to WmsIn4, v[1] to
        /// WmsIn7 and v[2] to WmsIn8; WmsIn1 is a new GUID and the other fields are fixed. The
        /// "$type" properties name the model types for the server's type-aware JSON reading. A line
        /// with fewer than three parts throws IndexOutOfRangeException.
        /// </summary>
        static string WmsInLines(params string[] lines)
        {
            var items = new List<string>();
            foreach (string line in lines)
            {
                string[] v = line.Split('|');
                items.Add("{\"$type\":\"CalbeRo.Models.JsonWmsInEntity, CalbeRo\",\"WmsIn1\":\"" + Guid.NewGuid() + "\",\"WmsIn2\":\"一号仓\",\"WmsIn3\":\"A区\",\"WmsIn4\":\"" + v[0]
                    + "\",\"WmsIn5\":\"M1\",\"WmsIn6\":\"吨\",\"WmsIn7\":\"" + v[1] + "\",\"WmsIn8\":\"" + v[2] + "\",\"WmsIn9\":\"30\",\"WmsIn10\":\"12\",\"WmsIn11\":\"\"}");
            }
            return "{\"$type\":\"CalbeRo.Models.JsonWmsInGroupEntity, CalbeRo\",\"JsonWmsInEntities\":[" + string.Join(",", items) + "]}";
        }

        [Fact]
        public void TheWarehouseInPrintsListTheLinesOfABillEnteredOnItsScreenWithTheClientsFullName()
        {
            var web = WebSession.Admin();
            Assert.Contains("PRITEVIK/WmsList.aspx", web.Get("Default.aspx"));
            string wmsno = WebSession.Unique("RKP"), client = WebSession.Unique("入库打印客户");
            // The client's full name goes into info_client's DESCRIPTION, and the prints show it
            // as FULLNAME.
            WebSession.Execute("INSERT INTO info_client (GId, SHORTNAME, DESCRIPTION) VALUES (@p0, @p1, N'入库打印客户有限公司')", Guid.NewGuid().ToString(), client);
            string form = "PRITEVIK/PriteVikInfo.aspx?handle=add";
            // Two lines are posted, with 10 and 5 as their third parts.
            web.PostBack(form, web.Get(form), "", new Dictionary<string, string> { { "tbWMSNO", wmsno }, { "tbCLIENTBSNO", "KH1" }, { "tbWMSDATE", "2026-10-05" },
                { "hd_comboCUSTOMERNAME", client }, { "hd_comboTRUCK", "装卸队" }, { "hd_comboWMSOP", "操作员" }, { "hd_comboSTOREMAN", "库管" }, { "recvContainer", WmsInLines("钢坯|4|10", "铁矿|2|5") } });
            string bill = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS WHERE WMSNO = @p0", wmsno));

            foreach (string handle in new[] { "printwmszxininfo", "printwmsinfo", "printwmszxin" })
            {
                string source = PrintSource(web, "Reports/ReportService.aspx?handle=" + handle + "&bsno=" + bill);
                var rows = PrintRows(PrintSql(source, 1));
                Assert.Equal(2, rows.Rows.Count);
                Assert.All(rows.Rows.Cast<System.Data.DataRow>(), r => Assert.Equal(wmsno, r["WMSNO"]));
                // GOODSRKSL sums to 15, which is 10 + 5, the third part of each posted line.
                Assert.Equal(15m, rows.Rows.Cast<System.Data.DataRow>().Sum(r => Convert.ToDecimal(r["GOODSRKSL"])));
                // FULLNAME is checked on every print except printwmszxin.
                if (handle != "printwmszxin") Assert.Equal("入库打印客户有限公司", rows.Rows[0]["FULLNAME"]);
            }
        }

        /// <summary>A lot in the warehouse and an outbound bill with one line taken from it, as the
        /// warehouse screens keep them (WMS, WMS_OUT, WMS_OUT_Detail by the bill's number).</summary>
        static string OutBill(string client, string goods, out string bsno, out string line)
        {
            // lot is the stock row's GID and gid the outbound bill's. The bill number and the
            // detail row's GID go back through the out parameters.
            string lot = Guid.NewGuid().ToString(), gid = Guid.NewGuid().ToString();
            bsno = WebSession.Unique("CKP");
            line = Guid.NewGuid().ToString();
            // The lot has 10 taken in, 6 in stock, and is locked. Its WMSNO is "WMS" plus the
            // first six characters of its GID.
            WebSession.Execute("INSERT INTO WMS (GID, WMSNO, WMSDATE, CUSTOMERNAME, STORAGENAME, GOODSNAME, GOODSMODEL, GOODSGRADE, CHARGEUNIT, GOODSRKSL, GOODSSTOCK, GOODSPACK, BLNO, CORPID, ISDELETE, ISLOCK) "
                + "VALUES (@p0, @p1, '2026-09-01', @p2, N'一号仓', @p3, 'M1', 'A', N'吨', 10, 6, 4, @p1, 'C0000000-0000-0000-0000-000000000001', 0, 1)", lot, "WMS" + lot.Substring(0, 6), client, goods);
            WebSession.Execute("INSERT INTO WMS_OUT (GID, BSNO, CUSTOMERNAME, DODATE, STORAGENAME, GOODSNAME, GOODSPFSL, GOODSPACKPFSL, TRUCKNAME, REMARK, ISLOCK, ISCHANGE, ISDELETE, CORPID, CREATEUSER) "
                + "VALUES (@p0, @p1, @p2, '2026-09-10', N'一号仓', @p3, 4, 1, N'运输公司', N'出库备注', 0, 0, 0, 'C0000000-0000-0000-0000-000000000001', 'U0000000-0000-0000-0000-000000000001')", gid, bsno, client, goods);
            // The detail row ties the lot and the bill together: INBSNO is the lot's GID, and both
            // OUTBSNO and BSNO are the bill number. It takes 4, with ARFEE 40 and APFEE 15.
            WebSession.Execute("INSERT INTO WMS_OUT_Detail (GID, INBSNO, OUTBSNO, BSNO, CUSTOMERNAME, DODATE, STORAGENAME, GOODSNAME, GOODSMODEL, CHARGEUNIT, GOODSPFSL, GOODSPACKPFSL, ARFEE, APFEE, CORPID, CREATEUSER) "
                + "VALUES (@p0, @p1, @p2, @p2, @p3, '2026-09-10', N'一号仓', @p4, 'M1', N'吨', 4, 1, 40, 15, 'C0000000-0000-0000-0000-000000000001', 'U0000000-0000-0000-0000-000000000001')", line, lot, bsno, client, goods);
            return gid;
        }

        [Fact]
        public void TheWarehouseOutPrintListsTheBillsLinesWithTheLotsTheyTakeFrom()
        {
            var web = WebSession.Admin();
            Assert.Contains("ZenmerioFee/WmsOutList.aspx", web.Get("Default.aspx"));
            string client = WebSession.Unique("出库打印客户"), bsno, line;
            string bill = OutBill(client, "钢管", out bsno, out line);
            // printwmszxoutinfo is given the outbound bill's GID.
            var rows = PrintRows(PrintSql(PrintSource(web, "Reports/ReportService.aspx?handle=printwmszxoutinfo&bsno=" + bill), 1));
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal(bsno, rows.Rows[0]["BSNO"]);
            Assert.Equal("钢管", rows.Rows[0]["GOODSNAME_OUT"]);
            Assert.Equal(4m, Convert.ToDecimal(rows.Rows[0]["GOODSPFSL_OUT"]));
            Assert.StartsWith("WMS", Convert.ToString(rows.Rows[0]["WMSNO"]));
            // Given the detail line's GID instead, the print finds no bill.
            Assert.Equal(0, PrintRows(PrintSql(PrintSource(web, "Reports/ReportService.aspx?handle=printwmszxoutinfo&bsno=" + line), 1)).Rows.Count);
        }

        [Fact]
        public void TheOutboundListPrintTakesTheChosenBillsLinesAndTheStepsOfTheirStorageRate()
        {
            var web = WebSession.Admin();
            Assert.Contains("handle=wmsoutlist", web.Get("ZenmerioFee/WmsOutList.aspx"));
            string client = WebSession.Unique("出库清单客户"), bsno, line, other, otherLine;
            string bill = OutBill(client, "钢板", out bsno, out line);
            // A second bill for the same client and goods, which the chosen-bill print must leave
            // out.
            OutBill(client, "钢板", out other, out otherLine);
            // Two storage rate steps on the detail line, linked through ASSOCIATEDNO: grade 1
            // covers 5 days at price 0, and grade 2 covers up to 30 days at 0.5. OUTFEE is stored
            // directly: 4 tons over the 5 days past the free ones at 0.5 gives 10.
            string step = "INSERT INTO WMS_RATE_Detail (GID, ASSOCIATEDNO, CUSTOMERNAME, FEETYPE, FEEGRADE, STARTBILLINGDATE, ENDBILLINGDATE, FEESCALE, FEEUNIT, FEEPRICE, GOODSPFSL, OUTFEE) VALUES (@p0, @p1, @p2, '1', @p3, '2026-09-01', '2026-09-10', @p4, N'吨天', @p5, 4, @p6)";
            WebSession.Execute(step, Guid.NewGuid().ToString(), line, client, 1, 5, 0m, 0m);
            WebSession.Execute(step, Guid.NewGuid().ToString(), line, client, 2, 30, 0.5m, 10m);

            string search = Uri.EscapeDataString("{\"cus\":\"" + client + "\"}");
            string source = PrintSource(web, "Reports/ReportService.aspx?handle=printwmsoutlist&search=" + search + "&bsno=" + bill);
            var lines = PrintRows(PrintSql(source, 1));
            Assert.Equal(1, lines.Rows.Count);
            Assert.Equal(bsno, lines.Rows[0]["出库单号"]);
            Assert.Equal(bill, lines.Rows[0]["出库GID"]);
            // The lot came in nine days before the issue date, which is 10 storage days counted
            // inclusively.
            Assert.Equal(10, Convert.ToInt32(lines.Rows[0]["仓储天数"]));
            Assert.Equal("出库备注", lines.Rows[0]["出库备注1"]);
            Assert.Equal(2, PrintRows(PrintSql(source, 2)).Rows.Count);
            var steps = PrintRows(PrintSql(source, 3));
            Assert.Equal(2, steps.Rows.Count);
            // The steps' fee column sums to 0 + 10 = 10.
            Assert.Equal(10m, steps.Rows.Cast<System.Data.DataRow>().Sum(r => Convert.ToDecimal(r["仓储费率仓储费"])));

            // without a chosen bill the list prints every bill of the client
            Assert.Equal(2, PrintRows(PrintSql(PrintSource(web, "Reports/ReportService.aspx?handle=printwmsoutlist&search=" + search), 1)).Rows.Count);
        }

        [Fact]
        public void TheOutboundListsSecondPrintNamesTheClientChargedForStorageOnABillEnteredOnItsForm()
        {
            var web = WebSession.Admin();
            // Sets the warehouse numbering rules for the two named number kinds, with prefixes CK
            // and CKMX, before any out bill is posted.
            ImportAndWarehouseScreensTests.WarehouseRule(web, "出库单号", "CK");
            ImportAndWarehouseScreensTests.WarehouseRule(web, "出库明细单号", "CKMX");
            string client = WebSession.Unique("出库二打印客户"), payer = WebSession.Unique("仓储费客户"), other = WebSession.Unique("出库二打印客户");
            ImportAndWarehouseScreensTests.StockLot(client);
            ImportAndWarehouseScreensTests.StockLot(other);
            const string Form = "ZenmerioFee/WmsOutEdit.aspx?handle=add&ischangecust=0";
            // Both clients get an out bill through the same form. Each bill's lines come from that
            // owner's stock rows as wmsinlist returns them.
            foreach (string owner in new[] { client, other })
            {
                string rows = web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=wmsinlist&search=" + Uri.EscapeDataString("{\"cus\":\"" + owner + "\"}"));
                // h_post_2 selects the save. In the out-bill JSON, the empty arclientwmsout is
                // replaced with the payer.
                web.PostBack(Form, web.Get(Form), "", new Dictionary<string, string> { { "h_post_2", "2" },
                    { "WoContainer", ImportAndWarehouseScreensTests.OutBillJson(owner, "", "2026-03-10", "3", "1", "出库").Replace("\"arclientwmsout\":\"\"", "\"arclientwmsout\":\"" + payer + "\"") },
                    { "WoDetailContainer", ImportAndWarehouseScreensTests.OutLines(rows, "1", "3", "12", "鲁A1", "") } });
            }
            string bill = Convert.ToString(WebSession.Scalar("SELECT GID FROM WMS_OUT WHERE CUSTOMERNAME = @p0", client));

            // Searched by the client, the print has one line; the other client's bill is left out.
            string source = PrintSource(web, "Reports/ReportService.aspx?handle=printwmsoutlist2&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}"));
            var lines = PrintRows(PrintSql(source, 1));
            Assert.Equal(1, lines.Rows.Count);
            Assert.Equal(payer, lines.Rows[0]["仓储费应收客户名称"]);
            Assert.Equal(client, lines.Rows[0]["货主"]);
            // OUTGID is the GID of the bill's detail line, found through the bill number.
            Assert.Equal(WebSession.Scalar("SELECT D.GID FROM WMS_OUT_Detail D JOIN WMS_OUT O ON O.BSNO = D.OUTBSNO WHERE O.GID = @p0", bill), lines.Rows[0]["OUTGID"]);
            Assert.Equal(3m, Convert.ToDecimal(lines.Rows[0]["出库量"]));
            Assert.Equal(12m, Convert.ToDecimal(lines.Rows[0]["应收账款"]));
            // the bills chosen on the list (their GIDs), whatever the client
            var chosen = PrintRows(PrintSql(PrintSource(web, "Reports/ReportService.aspx?handle=printwmsoutlist2&search=" + Uri.EscapeDataString("{\"cus\":\"出库二打印客户\"}") + "&bsno=" + bill), 1));
            Assert.Equal(1, chosen.Rows.Count);
            Assert.Equal(client, chosen.Rows[0]["货主"]);
        }

        [Fact]
        public void TheOutboundListPrintsLeaveTheUsersPasswordOut()
        {
            var web = WebSession.Admin();
            // A client name that has no rows, so only the user query matters.
            string search = Uri.EscapeDataString("{\"cus\":\"" + WebSession.Unique("出库清单客户") + "\"}");
            foreach (string print in new[] { "printwmsoutlist", "printwmsoutlist2" })
            {
                // Query 7 of each list print returns one user row, and its password column comes
                // back empty.
                var user = PrintRows(PrintSql(PrintSource(web, "Reports/ReportService.aspx?handle=" + print + "&search=" + search), 7));
                Assert.Equal(1, user.Rows.Count);
                Assert.Equal("", Convert.ToString(user.Rows[0]["登录密码"]));
            }
        }

        [Fact]
        public void TheSettlementListPrintsTakeAClientNameWithAComma()
        {
            var web = WebSession.Admin();
            // the lists' search as their page writes it (JSON.stringify of its boxes), the client typed with a comma
            string search = Uri.EscapeDataString("{\"cus\":\"" + WebSession.Unique("结算客户") + ",有限公司\",\"no\":\"\",\"billstatus\":\"\"}");
            foreach (string print in new[] { "printpaysettlelist", "printrecvfeeauditlist", "printpayfeeauditlist" })
            {
                // billno and gids are empty. Query 1 runs without error and finds nothing for the
                // unknown client.
                string source = PrintSource(web, "Reports/ReportService.aspx?handle=" + print + "&billno=&gids=&search=" + search);
                Assert.Equal(0, PrintRows(PrintSql(source, 1)).Rows.Count);
            }
        }

        [Fact]
        public void TheWarehouseDetailPrintTakesTheClientsLinesOfTheDaysAskedWithTheirLotsRates()
        {
            var web = WebSession.Admin();
            string client = WebSession.Unique("明细打印客户"), lot = ImportAndWarehouseScreensTests.Lot(client, "", "钢材", 10, 4, 0, 0, "2026-05-10");
            string edit = "ZenmerioInfo/WmsInfo.aspx?handle=edit&id=" + lot;
            // recvContainer_2 on the lot's edit form adds one rate step: grade 1, 5 days, price
            // 0.5.
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "recvContainer_2", "[{\"id\":\"" + Guid.NewGuid() + "\",\"fgrade\":\"1\",\"feetype\":\"1\",\"fscale\":\"5\",\"funit\":\"吨天\","
                + "\"fprice\":\"0.5\",\"addprice\":\"0\",\"capprice\":\"0\",\"endbillingdate\":\"2026-12-31\",\"remark\":\"\",\"cus\":\"" + client + "\"}]" } });
            // the lot taken in on May 10th and one taken in on June 10th, each with an issue
            string may = ImportAndWarehouseScreensTests.OutLine(lot, client, "钢材", 2, 1, 0, 0, "2026-05-20");
            ImportAndWarehouseScreensTests.OutLine(ImportAndWarehouseScreensTests.Lot(client, "", "钢材", 5, 2, 0, 0, "2026-06-10"), client, "钢材", 1, 1, 0, 0, "2026-06-20");

            // btime and etime cover only the month of the first lot's issue.
            string source = PrintSource(web, "Reports/ReportService.aspx?handle=printwmsdetail&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\",\"btime\":\"2026-05-01\",\"etime\":\"2026-05-31\"}"));
            var rows = PrintRows(PrintSql(source, 1));
            Assert.Equal(1, rows.Rows.Count);
            // The row's NID is the issue line that OutLine returned for that month.
            Assert.Equal(may, rows.Rows[0]["NID"]);
            var rates = PrintRows(PrintSql(source, 2));
            Assert.Equal(1, rates.Rows.Count);
            Assert.Equal(0.5m, Convert.ToDecimal(rates.Rows[0]["FEEPRICE"]));
            // Without btime and etime, both issues are printed.
            Assert.Equal(2, PrintRows(PrintSql(PrintSource(web, "Reports/ReportService.aspx?handle=printwmsdetail&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}")), 1)).Rows.Count);
        }

        [Fact]
        public void TheStorageFeeQueryPrintTakesTheUsersLastQueryWithItsLotsGrade()
        {
            var web = WebSession.Admin();
            string client = WebSession.Unique("仓租打印客户"), lot = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO WMS (GID, WMSNO, WMSDATE, CUSTOMERNAME, STORAGENAME, GOODSNAME, GOODSMODEL, GOODSGRADE, GOODSSTANDARD, CHARGEUNIT, GOODSRKSL, GOODSSTOCK, GOODSPACK, GOODSPACKSTOCK, CORPID, ISDELETE) "
                + "VALUES (@p0, @p1, '2026-08-01', @p2, N'一号仓', N'钢板', 'M1', 'B', 'S2', N'吨', 10, 10, 4, 4, 'C0000000-0000-0000-0000-000000000001', 0)", lot, "WMS" + lot.Substring(0, 6), client);
            // The rate edit page for the lot and client, posted with RateContainer and h_post=1.
            string rates = "ZenmerioFee/WmsRateEdit.aspx?id=" + lot + "&cust=" + Uri.EscapeDataString(client);
            // Two steps: grade 1 covers 5 days at price 0, and grade 2 covers up to 30 days at
            // 0.5.
            string steps = "[{\"id\":\"" + Guid.NewGuid() + "\",\"fgrade\":\"1\",\"fscale\":\"5\",\"fprice\":\"0\",\"funit\":\"吨天\",\"remark\":\"\",\"cus\":\"" + client + "\"},"
                + "{\"id\":\"" + Guid.NewGuid() + "\",\"fgrade\":\"2\",\"fscale\":\"30\",\"fprice\":\"0.5\",\"funit\":\"吨天\",\"remark\":\"\",\"cus\":\"" + client + "\"}]";
            web.PostBack(rates, web.Get(rates), "", new Dictionary<string, string> { { "RateContainer", steps }, { "h_post", "1" } });
            string search = Uri.EscapeDataString("{\"cus\":\"" + client + "\",\"blno\":\"\",\"customno\":\"\",\"outdate\":\"2026-08-10\",\"isout\":\"false\"}");
            Assert.Contains("ZenmerioFee/WmsFeeQuery.aspx", web.Get("Default.aspx"));
            // WmsFeeQuery runs with an out date nine days after the lot came in. The print further
            // down takes the user's last query, so this call must come first.
            Assert.Contains(client, web.Data("ZenmerioFee/WmsRateGridSource.aspx?handle=WmsFeeQuery&cur_page=1&show_page=30&search=" + search));

            string source = PrintSource(web, "Reports/ReportService.aspx?handle=printwmsfeequery&search=" + Uri.EscapeDataString("{\"cus\":\"" + client + "\"}"));
            var rows = PrintRows(PrintSql(source, 1));
            Assert.Equal(1, rows.Rows.Count);
            // 10 days counted inclusively, with the first 5 free, leave 5 days × 10 tons × 0.5 =
            // 25.
            Assert.Equal(25m, Convert.ToDecimal(rows.Rows[0]["GOODSOUTFEE"]));
            // The grade and the standard come from the lot row.
            Assert.Equal("B", rows.Rows[0]["GOODSGRADE"]);
            Assert.Equal("S2", rows.Rows[0]["GOODSSTANDARD"]);
            Assert.Equal(1, PrintRows(PrintSql(source, 2)).Rows.Count);
        }

        [Fact]
        public void TheSupplierStatementPrintListsThePayApplicationsFeesWithTheirBills()
        {
            var pay = new MvcJob("Account/Chfee_payapplication");
            string bs = WebSession.Unique("topseae"), carrier = WebSession.Unique("船东"), mbl = WebSession.Unique("MBL");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, CUSTOMERNAME, CORPID, BSSTATUS, FEESTATUS) VALUES (@p0, @p0, @p1, N'委托客户', 'C0000000-0000-0000-0000-000000000001', 0, 0)", bs, mbl);
            // Both fees are FeeType 2 for the unique carrier, with every settled and invoiced
            // amount at 0.
            string fee = "INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, FeeStatus, Settlement, OrderAmount, OrderSettlement, Invoice, OrderInvoice, ORDERINVSETTLEMENT, IsInvoice) VALUES (@p0, @p1, 2, @p2, @p3, @p4, 'RMB', 1, 0, 0, 0, 0, 0, 0, 0, 0)";
            WebSession.Execute(fee, Guid.NewGuid().ToString(), bs, "海运费", carrier, 700m);
            WebSession.Execute(fee, Guid.NewGuid().ToString(), bs, "港杂费", carrier, 300m);
            // Saves a pay application for the carrier. Its BILLNO and GID are then read back by
            // customer name.
            Assert.Contains("\"Success\": true", pay.Call("Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + carrier + "\",\"BILLSTATUS\":1,\"CURR\":\"RMB\",\"SETTLETYPE\":1,\"PAYTYPE\":1,\"INVDATE\":\"\",\"COMPANYID\":\"C0000000-0000-0000-0000-000000000001\"}"));
            string app = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_payapplication WHERE CUSTOMERNAME = @p0", carrier));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM ch_fee_payapplication WHERE BILLNO = @p0", app));
            // AddBill puts the fees matching feesql, the bill's BSNO, into the application. Its
            // reply is not checked; the print is.
            pay.Call("AddBill", "billno", app, "billcust", carrier, "billcurr", "RMB", "feesql", "f.BSNO='" + bs + "'", "storeCurrExrate", "[]");

            string source = PrintSource(pay.Web, "Reports/ReportService.aspx?handle=printpayfeeauditreport2&gids=" + gid);
            var rows = PrintRows(PrintSql(source, 1));
            Assert.Equal(2, rows.Rows.Count);
            Assert.All(rows.Rows.Cast<System.Data.DataRow>(), r => Assert.Equal(mbl, r["MBLNO"]));
            // The sort key n == second name sorts the other fee name first, so the check does not
            // depend on the print's row order.
            Assert.Equal(new[] { "海运费", "港杂费" }, rows.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["FEENAME"])).OrderBy(n => n == "港杂费"));
            // 700 + 300 = 1000.
            Assert.Equal(1000m, rows.Rows.Cast<System.Data.DataRow>().Sum(r => Convert.ToDecimal(r["AMOUNT"])));
            Assert.Equal(2, PrintRows(PrintSql(source, 2)).Rows.Count);
            // The other report takes the GID through bsno, and its third query also returns both
            // fees.
            Assert.Equal(2, PrintRows(PrintSql(PrintSource(pay.Web, "Reports/ReportService.aspx?handle=printpayfeeauditreport&bsno=" + gid), 3)).Rows.Count);
        }
        /// <summary>What a list's Excel button sends back: its grid source's export query (as the page's script fetches it) run into a sheet.</summary>
        static string Export(WebSession web, string page, string filter)
        {
            // The page must reference its excel handle before the query is fetched.
            Assert.Contains("GridSource.aspx?handle=excel", web.Get(page + ".aspx"));
            // strsel=1 is always added, so the sales lists' locked-only filter applies. filter is
            // appended after it.
            string sql = web.Data(page + "GridSource.aspx?handle=excel&strsel=1&" + filter);
            // The sheet comes back from the page post: hdSQL carries the query, hdNAMES the header
            // text, and btExcel1 the button. Callers check that the reply starts with the hdNAMES
            // value.
            return web.PostBack(page + ".aspx", web.Get(page + ".aspx"), "", new Dictionary<string, string> { { "hdSQL", sql }, { "hdNAMES", "NAMES" }, { "btExcel1", "Excel1" } });
        }

        [Fact]
        public void EachRateListAndQueryLogExportsItsChosenRowsAsASheet()
        {
            var web = WebSession.Admin();
            string carrier = WebSession.Unique("XLS");
            foreach (string type in new[] { "FCL", "LCL", "LC" })
            {
                AddRate(carrier, type, 0); AddRate(carrier, type, 1);
                // The log rows take the carrier string as PODLOAD, because the EB pages filter by
                // podload.
                WebSession.Execute("INSERT INTO crm_price_carrier_log (GID, TYPE, PODLOAD, PORTDISCHARGE, CARRIER, LANE, LOGTIME, CORPID) VALUES (@p0, @p1, @p2, 'HAMBURG', 'COSCO', 'EU', GETDATE(), 'C0000000-0000-0000-0000-000000000001')", Guid.NewGuid().ToString(), type, carrier);
            }
            // the rate lists take both rates of their kind, the sales lists only the locked one; each log its own kind
            foreach (var list in new Dictionary<string, int> { { "CrmPriceCarrierList", 2 }, { "CrmPriceCarrierLCLList", 2 }, { "CrmPriceCarrierLCList", 2 }, { "CrmPriceCarrierSellList", 1 },
                { "CrmPriceCarrierSellLCLList", 1 }, { "CrmPriceCarrierSellLCList", 1 }, { "EBPricequeryLogList", 1 }, { "EBPricequeryLogLCLList", 1 }, { "EBPricequeryLogLCList", 1 } })
            {
                string sheet = Export(web, "PriceCarrier/" + list.Key, (list.Key.StartsWith("EB") ? "podload=" : "carrier=") + carrier);
                Assert.StartsWith("NAMES", sheet);
                // Counts the sheet's lines that contain the carrier string, splitting on newline.
                Assert.Equal(list.Value, sheet.Split('\n').Count(l => l.Contains(carrier)));
            }
        }

        [Fact]
        public void TheBookingSiteRateListLocksKeepsFromDeletionUnlocksDeletesLogsAQueryAndExports()
        {
            var web = Open("PriceCarrier/EBPricequeryList.aspx");
            const string page = "PriceCarrier/EBPricequeryList.aspx";
            // A unique string, used here as the rate's carrier and below as the searched port of
            // loading.
            string pol = WebSession.Unique("EBQ"), rate = AddRate(pol, "FCL", 0), form = web.Get(page);
            // post sends the same GID as the lock target and the delete target, with value as the
            // lock state. button chooses btSubmit for a lock change or btDel for a delete.
            Func<string, string, string> post = (button, value) => web.PostBack(page, form, "", new Dictionary<string, string> { { "hdLOCKFLAGGID", rate }, { "isLOCKFLAGGID", value }, { "hid_id", rate }, { button, button } });
            // Lock, then a delete that is refused, then unlock, which the table confirms.
            Assert.Contains("操作成功", post("btSubmit", "1"));
            Assert.Contains("业务已锁定，不允许删除", post("btDel", ""));
            Assert.Contains("操作成功", post("btSubmit", "0"));
            Assert.False(Convert.ToBoolean(WebSession.Scalar("SELECT LOCKFLAG FROM crm_price_carrier WHERE GID = @p0", rate)));
            // The unlocked rate is deleted, and a second delete of the missing row answers with
            // the page's delete error text.
            post("btDel", "");
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_price_carrier WHERE GID = @p0", rate)));
            Assert.Contains("删除出错", post("btDel", ""));

            // a search by port of loading is logged as a visitor's query of full containers
            web.PostBack(page, form, "", new Dictionary<string, string> { { "hd_comboPODLOAD", pol }, { "btSelect", "Select" } });
            // The logged query is found in the full-container log by the port.
            Assert.Contains("\"" + pol + "\"", web.Data("PriceCarrier/EBPricequeryLogListGridSource.aspx?handle=list&cur_page=1&show_page=30&strsel=1&podload=" + pol));
            // A level "3" rate, which the export then takes.
            WebSession.Execute("INSERT INTO eb_pricequery (GID, TYPE, PODLOAD, PORTDISCHARGE, CARRIER, LANE, [20GP], [LEVEL], CORPID) VALUES (@p0, 'FCL', @p1, 'HAMBURG', 'COSCO', 'EU', '1350', '3', 'C0000000-0000-0000-0000-000000000001')", "EBPQ" + Guid.NewGuid().ToString("N"), pol);
            Assert.Contains("\t1350\t", Export(web, "PriceCarrier/EBPricequeryList", "podload=" + pol));
        }
        [Fact]
        public void AClientAppliedForIsApprovedOnTheAssignmentListOrAskedAboutWhenThePoolHasIt()
        {
            var web = WebSession.Admin();
            const string assign = "CRM/CRMClientAssignListGridSource.aspx?handle=";
            // Both clients start with ISJHCU 0 and no salesman.
            string name = WebSession.Unique("转正"), pooled = WebSession.Unique("池中"), client = AddClient(name, ""), other = AddClient(pooled, "");
            // Approval on the assignment list is refused while ISJHCU is 0.
            Assert.Equal("有已转正或未申请转正的客户，不允许转正！", web.Data(assign + "isjhcu&gids=" + client));
            // The client list's isjhcu applies for both clients, setting ISJHCU to 1.
            foreach (string gid in new[] { client, other }) web.Data("CRM/CRMClientListGridSource.aspx?handle=isjhcu&gids=" + gid);
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT ISJHCU FROM crm_info_client WHERE GID = @p0", other)));
            // A row in t_crm_client carrying the pooled client's short name.
            WebSession.Execute("INSERT INTO t_crm_client ([客户简称]) VALUES (@p0)", pooled);
            // Approving both moves the first client to 2. The pooled one stays at 1, and the reply
            // asks about overwriting, with the pooled client's GID appended.
            Assert.Equal("有1个客户转正成功！有1个客户已有信息，是否覆盖原信息？" + other, web.Data(assign + "isjhcu&gids=" + client + "," + other));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT ISJHCU FROM crm_info_client WHERE GID = @p0", client)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT ISJHCU FROM crm_info_client WHERE GID = @p0", other)));
            // isjhcuupdate approves the pooled client, moving it to 2.
            Assert.Equal("有1个客户转正成功！", web.Data(assign + "isjhcuupdate&gids=" + other));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT ISJHCU FROM crm_info_client WHERE GID = @p0", other)));
        }
        [Fact]
        public void TheBillAndLetterPrintsOfASeaBillKeepQueriesThatFindIt()
        {
            var web = WebSession.Admin();
            string bsno = WebSession.Unique("PRB"), letter = Guid.NewGuid().ToString(), order = Guid.NewGuid().ToString(), bl = WebSession.Unique("BLI");
            // The same bill number goes into both op_seae and op_zenmerio, so prints reading
            // either table find it.
            foreach (string table in new[] { "op_seae", "op_zenmerio" })
                WebSession.Execute("INSERT INTO " + table + " (BSNO, CUSTNO, CUSTOMERNAME, CORPID) VALUES (@p0, @p0, N'打印客户', 'C0000000-0000-0000-0000-000000000001')", bsno);
            WebSession.Execute("INSERT INTO op_letter (LE_ID, BSNO, HEAD_TO, INPUTBY) VALUES (@p0, @p1, N'收件方', N'管理员')", letter, bsno);
            // Each letter sub-table gets a row with the letter's LE_ID.
            foreach (string table in new[] { "op_letter_change", "op_letter_yard", "op_letter_sur", "op_letter_truck" })
                WebSession.Execute("INSERT INTO " + table + " (LE_ID) VALUES (@p0)", letter);
            // A bill-manage row whose AS_ID is the order id, and an issue row keyed by BSINKNO,
            // both pointing at the bill.
            WebSession.Execute("INSERT INTO op_seae_billmanage (AS_ID, BSNO) VALUES (@p0, @p1)", order, bsno);
            WebSession.Execute("INSERT INTO op_blissue (BSINKNO, BSNO, BLSTATUS, DELFLAG) VALUES (@p0, @p1, N'申请提单', 0)", bl, bsno);
            // each print's first query finds the bill from the id it is given; its other queries run too
            foreach (var print in new Dictionary<string, string> { { "printseaop", bsno }, { "printseai", bsno }, { "printseaebilloflading", order }, { "printseaebusinesschange", letter },
                { "printseaebusinessintogoods", letter }, { "printseaebusinesssur", letter }, { "printseaibusinesstruck", letter }, { "printseaeblissue", bl } })
            {
                string source = PrintSource(web, "Reports/ReportService.aspx?handle=" + print.Key + "&oplb=op_Seae&bsno=" + print.Value);
                // Each print is given the id its handle uses: the bill number, the order AS_ID,
                // the letter LE_ID or the BSINKNO. The first row of query 1 must carry BSNO.
                Assert.Equal(bsno, PrintRows(PrintSql(source, 1)).Rows[0]["BSNO"]);
                // Queries 2 to 6 that exist are run only to show the database accepts them.
                for (int n = 2; n <= 6; n++) if (PrintSql(source, n) != "") PrintRows(PrintSql(source, n));
            }
        }
        [Fact]
        public void ARateEnteredOnItsFormIsChangedCopiedAndAFreshFormOffered()
        {
            var web = WebSession.Admin();
            string carrier = WebSession.Unique("FRM"), add = "PriceCarrier/CrmPriceCarrierInfo.aspx?handle=add", form = web.Get(add);
            // The add form already carries, in hdGid, the GID the rate will get, so it is read
            // before saving.
            string gid = System.Text.RegularExpressions.Regex.Match(form, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            // post always sends hdEnter=1 and the 20GP price field, then overlays any extra
            // fields.
            Func<string, string, string, IDictionary<string, string>, string> post = (url, page, value, more) => {
                var fields = new Dictionary<string, string> { { "hdEnter", "1" }, { "tb20GP0", value } };
                foreach (var f in more) fields[f.Key] = f.Value;
                return web.PostBack(url, page, "", fields); };
            Assert.Contains("reloadParent('" + gid + "','add')", post(add, form, "1100", new Dictionary<string, string> { { "hd_comboCARRIER", carrier }, { "hd_comboPODLOAD", "QINGDAO" }, { "tbEFFECTIVEDATE", "2026-03-01" } }));
            // price reads the [20GP0] of the FCL row with that GID and carrier. A missing row
            // gives null, which Convert.ToDecimal turns into 0.
            Func<string, decimal> price = id => Convert.ToDecimal(WebSession.Scalar("SELECT [20GP0] FROM crm_price_carrier WHERE GID = @p0 AND CARRIER = @p1 AND TYPE = 'FCL'", id, carrier));
            Assert.Equal(1100m, price(gid));

            // a change saves without the dates that were left empty; the full copy is a new rate with the form's values
            string edit = "PriceCarrier/CrmPriceCarrierInfo.aspx?handle=edit&isenabled=1&id=" + gid, changed = post(edit, web.Get(edit), "1150", new Dictionary<string, string> { { "tbEFFECTIVEDATE", "" } });
            Assert.Contains("reloadParent('" + gid + "','edit')", changed);
            Assert.Equal(1150m, price(gid));
            // EFFECTIVEDATE comes back as DBNull, and the as-cast to DateTime? makes it null.
            Assert.Null(WebSession.Scalar("SELECT EFFECTIVEDATE FROM crm_price_carrier WHERE GID = @p0", gid) as DateTime?);
            // The full-copy image button is posted on the page the edit save returned, and the
            // reply carries a new hdGid.
            string copy = web.PostBack(edit, changed, "", new Dictionary<string, string> { { "ibFullAdd.x", "1" }, { "ibFullAdd.y", "1" } });
            string copied = System.Text.RegularExpressions.Regex.Match(copy, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            Assert.NotEqual(gid, copied);
            // The copy page is posted to the edit URL, but its state makes this an 'addfull' save
            // under the copied GID.
            string saved = post(edit, copy, "1200", new Dictionary<string, string>());
            Assert.Contains("reloadParent('" + copied + "','addfull')", saved);
            Assert.Equal(1200m, price(copied));
            Assert.Equal(1150m, price(gid));
            // ibAdd on the saved page opens a fresh form with hdHandle 'add'.
            Assert.Contains("id=\"hdHandle\" type=\"hidden\" value=\"add\"", web.PostBack(edit, saved, "", new Dictionary<string, string> { { "ibAdd.x", "1" }, { "ibAdd.y", "1" } }));
        }
        [Fact]
        public void ASailingScheduleAndAnAgentNoticeAreCopiedInFullUnderANewTitle()
        {
            var web = WebSession.Admin();
            foreach (var kind in new Dictionary<string, string> { { "PriceCarrier/OpSailingDateInfo.aspx", "op_sailingdate" }, { "PriceCarrier/CrmProxyMailInfo.aspx", "crm_proxy_mail" } })
            {
                string title = WebSession.Unique("原"), copyTitle = WebSession.Unique("副本"), add = kind.Key + "?handle=add";
                web.PostBack(add, web.Get(add), "", new Dictionary<string, string> { { "tbTITLE", title }, { "tbCONTENTS", "TUE QINGDAO-ROTTERDAM" }, { "hdEnter", "1" } });
                string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM " + kind.Value + " WHERE TITLE = @p0", title)), edit = kind.Key + "?handle=edit&id=" + gid;
                // ibFullAdd switches the form to hdHandle addfull.
                string copy = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibFullAdd.x", "1" }, { "ibFullAdd.y", "1" } });
                Assert.Contains("id=\"hdHandle\" type=\"hidden\" value=\"addfull\"", copy);
                // Only the title changes; the contents carry over from the copy.
                web.PostBack(edit, copy, "", new Dictionary<string, string> { { "tbTITLE", copyTitle }, { "hdEnter", "1" } });
                // The copy is found by its new title and a GID that differs from the original's.
                Assert.Equal("TUE QINGDAO-ROTTERDAM", WebSession.Scalar("SELECT CONTENTS FROM " + kind.Value + " WHERE TITLE = @p0 AND GID <> @p1", copyTitle, gid));
                Assert.Equal(title, WebSession.Scalar("SELECT TITLE FROM " + kind.Value + " WHERE GID = @p0", gid));
            }
        }
        [Fact]
        public void TheInvoiceSettlementAndWarehousePrintsKeepQueriesTheDatabaseRuns()
        {
            var web = WebSession.Admin();
            // One unique id is passed under every name the prints take: bsno, billno, invoiceid,
            // the old and new fee ids, and the searched client. Each print therefore builds its
            // queries even though nothing matches.
            string id = WebSession.Unique("PRQ"), query = "&bsno=" + id + "&billno=" + id + "&invoiceid=" + id + "&oldfeeid=" + id + "&newfeeid=" + id + "&gids=&search=" + Uri.EscapeDataString("{\"cus\":\"" + id + "\"}");
            foreach (string print in new[] { "printinvoice", "printinvoiceapplication", "printinvoicedetail", "printrecvappsettle", "printrecvsettle", "printrecvsettlelist", "printpaysettle",
                "printpayappsettle", "printpaysettlelist", "printmodify", "printrecvfeeauditlist", "printpayfeeauditlist", "printwmsin", "printwmsout", "printwmsDetailstock" })
            {
                string source = PrintSource(web, "Reports/ReportService.aspx?handle=" + print + query);
                // Up to eight stored queries per print. Each non-empty one is run, and PrintRows
                // throws on SQL the database rejects.
                for (int n = 1; n <= 8; n++) if (PrintSql(source, n) != "") Assert.NotNull(PrintRows(PrintSql(source, n)));
            }
        }
        [Fact]
        public void AClientIsDeletedFromItsFormUnlessASalesmanHasIt()
        {
            var web = WebSession.Admin();
            string sale = Guid.NewGuid().ToString(), attr = Guid.NewGuid().ToString(), salesman = WebSession.Unique("销售");
            WebSession.Execute("INSERT INTO [user] (GID, USERNAME, CODENAME, PASSWORD, SHOWNAME) VALUES (@p0, @p1, @p1, '1', @p1)", sale, salesman);
            WebSession.Execute("INSERT INTO user_company (USERID, COMPANYID) VALUES (@p0, 'C0000000-0000-0000-0000-000000000001')", sale);
            WebSession.Execute("INSERT INTO user_attribute (GID, NAME, DESCRIPTION, DEFAULTVALUE) VALUES (@p0, 'issaleman', N'是否销售', 'false')", attr);
            WebSession.Execute("INSERT INTO user_userattribute (GID, USERID, ATTRIBUTEID, VALUE) VALUES (@p0, @p1, @p2, 'true')", Guid.NewGuid().ToString(), sale, attr);
            // add posts the client add form with a unique code as both CODENAME and short name,
            // and returns the saved GID found by that code.
            Func<string> add = () => {
                string code = WebSession.Unique("DK"), form = web.Get("CRM/CRMClientInfo.aspx?handle=add");
                web.PostBack("CRM/CRMClientInfo.aspx?handle=add", form, "", new Dictionary<string, string> { { "btnEnter", "save" }, { "hd_Code", code }, { "hd_Name", "删除客户有限公司" }, { "hd_ShortName", code } });
                return Convert.ToString(WebSession.Scalar("SELECT GID FROM crm_info_client WHERE CODENAME = @p0", code)); };
            string kept = add(), gone = add();
            // Only kept is given the salesman.
            Assert.Equal("", web.Data("CRM/CRMClientAssignListGridSource.aspx?handle=setassign&gids=" + kept + "&sale=" + Uri.EscapeDataString(salesman)));
            // delete posts the image delete button on the client's edit form and returns the
            // reply.
            Func<string, string> delete = gid => { string edit = "CRM/CRMClientInfo.aspx?handle=edit&id=" + gid; return web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } }); };
            Assert.Contains("已经分配销售的客户，不允许删除", delete(kept));
            Assert.Contains("删除成功", delete(gone));
            // Of the two clients, only kept remains, as the next line confirms by GID.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM crm_info_client WHERE GID IN (@p0, @p1)", kept, gone)));
            Assert.Equal(kept, WebSession.Scalar("SELECT GID FROM crm_info_client WHERE GID IN (@p0, @p1)", kept, gone));
        }
    }
}
