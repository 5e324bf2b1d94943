/*
 * Presses WebForms buttons by posting a page back with the button's field filled in, then checks
 * the database rows the press should change. Each test seeds what it needs with direct SQL or by
 * saving forms first. Rows are keyed by WebSession.Unique values that the later queries filter on.
 * Saving goes through Enter and deleting from a list goes through DeleteFromList. Both GET the
 * page and post it back with the given name and value pairs, and Count reads how many rows hold a
 * column value afterwards.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The buttons of the WebForms pages that no other test presses: a pay settlement's cancel, an order's audit, the code
    /// lists' and forms' deletes, an arrears module's fields, an announcement's issue.</summary>
    public class WebFormsButtonsTests
    {
        // Settlements/DoPaySettlement.aspx: a customer's bills chosen for paying (Settlements/CommonSettlement.aspx's
        // source), posted at once, then its "Cancel settlement" button: the settlement is deleted, its fees open again
        [Fact]
        public void APostedPaySettlementIsCancelledFromItsScreen()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("付费客户"), bsno = WebSession.Unique("BS"), fee = Guid.NewGuid().ToString(), cache = WebSession.Unique("cancel");
            // A bill for the customer the settlement search looks up.
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO) VALUES (@p0, @p1, @p2, @p3)", bsno, customer, "M" + bsno, "H" + bsno);
            // It carries one fee of 300 with nothing settled, invoiced or ordered and FEESTATUS 0.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, SETTLEMENT, ORDERAMOUNT, INVOICE, ORDERINVOICE, FEESTATUS) "
                + "VALUES (@p0, @p1, 2, N'海运费', @p2, 'RMB', 300, 0, 0, 0, 0, 0)", fee, bsno, customer);

            // what CommonSettlement.aspx's script does: the customer's bills found, chosen, posted to the next screen
            string source = "Settlements/SettlementGridSource.aspx?do=paysettle", search = "&search=" + Uri.EscapeDataString("{\"cus\":\"" + customer + "\"}");
            // The search must return at least one row before any bill can be chosen.
            Assert.StartsWith("{rows:[{id:\"", web.Data(source + "&handle=ordersearch" + search));
            // Four cache names are built from cache plus a letter. The one ending in p is the obj
            // the settle screen reads next.
            string cached = source + "&ordercachename=" + cache + "o&bsnocachename=" + cache + "b&totalcachename=" + cache + "t&postsession=" + cache + "p";
            // op=check marks the found bills as chosen, and the reply carries state 1 when it
            // does.
            Assert.Contains("\"state\":1", web.Data(cached + "&handle=cacheorder&op=check" + search));
            // postpaysettle replies 1 once the chosen bills are posted under the session named in
            // postsession.
            Assert.Equal("1", web.Data(cached + "&handle=postpaysettle"));

            // obj names that posted session, and the currency and two rates ride on the URL.
            string url = "Settlements/DoPaySettlement.aspx?obj=" + cache + "p&currency=1&uex=0.15&rex=6.8";
            // Posts the settle screen's own HTML back with h_enter, settle mode and remark filled
            // in; the reply page is kept for the cancel press.
            string posted = web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "2" }, { "sel_settlemode", "3" }, { "txt_remark", "付费结算" } });
            Assert.Contains("结算提交成功", posted);
            // The settlement is found through ch_fee_do, whose BILLNO links it to the fee.
            // AMOUNTRMB 300 equals the fee's amount.
            string settle = Convert.ToString(WebSession.Scalar("SELECT s.GID FROM ch_fee_settlement s INNER JOIN ch_fee_do d ON d.BILLNO = s.BILLNO WHERE d.FEEID = @p0 AND s.BILLTYPE = 2 AND s.AMOUNTRMB = 300 AND s.ISDELETE = 0", fee));
            // An empty string means no matching settlement row was found.
            Assert.NotEqual("", settle);
            // The fee's SETTLEMENT now equals its 300, and its FEESTATUS is 9.
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 9", fee)));

            // The cancel is posted against the reply page itself, so the button carries the
            // settled screen's state.
            Assert.Contains("撤销结算成功", web.PostBack(url, posted, "", new Dictionary<string, string> { { "btn_cancelsettle", "Cancel settlement" } }));
            // The cancel flags the settlement and the ch_fee_do link as deleted rather than
            // removing them. It also returns the fee to 0 settled with status 0.
            Assert.Equal(true, WebSession.Scalar("SELECT ISDELETE FROM ch_fee_settlement WHERE GID = @p0", settle));
            Assert.Equal(0m, Convert.ToDecimal(WebSession.Scalar("SELECT SETTLEMENT FROM ch_fee WHERE GID = @p0 AND FEESTATUS = 0", fee)));
            Assert.Equal(true, WebSession.Scalar("SELECT ISDELETED FROM ch_fee_do WHERE FEEID = @p0", fee));
        }

        // Shipping/SeaeOrderInfo.aspx, as the order list opens it (Shipping/SeaeOrderEdit.aspx): a submitted
        // booking order entered through the form is audited with its Audit button and becomes a sea export bill
        [Fact]
        public void ASubmittedOrderIsAuditedFromItsForm()
        {
            var web = WebSession.Admin();
            string customer = WebSession.Unique("客户"), page = web.Get("Shipping/SeaeOrderInfo.aspx?handle=add");
            // The add page already holds the new order's id in hdGid. The regex takes it so the
            // saved row and the edit URL can use it.
            string ordno = System.Text.RegularExpressions.Regex.Match(page, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            // One container line: type, count 2, a remark, and the order id in the last field as
            // its link to the order.
            string ctn = "{\"$type\":\"CalbeRo.Models.JsonCrmSeaeorderctnGroupEntity, CalbeRo\",\"JsonCrmSeaeorderctnEntities\":[{\"$type\":\"CalbeRo.Models.JsonCrmSeaeorderctnEntity, CalbeRo\",\"CrmSeaeorderctn1\":\""
                + Guid.NewGuid() + "\",\"CrmSeaeorderctn2\":\"40HQ\",\"CrmSeaeorderctn3\":2,\"CrmSeaeorderctn4\":\"备注\",\"CrmSeaeorderctn5\":\"" + ordno + "\"}]}";
            web.PostBack("Shipping/SeaeOrderInfo.aspx?handle=add", page, "", new Dictionary<string, string> {
                { "hdEnter", "1" }, { "hd_comboOP", "李四" }, { "hd_comboDOC", "王五" }, { "hd_comboSALE", "张三" }, { "hd_comboCUSTOMERNAME", customer }, { "hd_comboCARRIER", "COSCO" },
                { "tbETD", "2026-12-20" }, { "tbPKGS", "10" }, { "tbKGS", "1000" }, { "tbCBM", "5" }, { "tbSHIPPER", "SHIPPER A" }, { "recvContainer", ctn } });
            // Saved through the form, the order has ORSTATUS 9.
            Assert.Equal("9", WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE ORDNO = @p0 AND CUSTOMERNAME = @p1", ordno, customer));
            // submitting needs fees (ShippingScreensTests.ABookingOrderIsEnteredWithItsContainers): the order is marked submitted here
            WebSession.Execute("UPDATE crm_seaeorder SET ORSTATUS = '1' WHERE ORDNO = @p0", ordno);

            // the frame writes 'shipping/...', which its CreateTab (loaderframework.js) opens under the frame's own folder
            string form = "Shipping/SeaeOrderInfo.aspx?handle=edit&isAudit=&id=" + ordno;
            // Form starts with Shipping, so s plus everything after its first letter is the
            // lowercased URL the edit page writes.
            Assert.Contains("s" + form.Substring(1), web.Get("Shipping/SeaeOrderEdit.aspx?handle=edit&id=" + ordno));
            page = web.Get(form);
            // The page replies to the audit with reloadParent and the order id.
            Assert.Contains("reloadParent('" + ordno + "'", web.PostBack(form, page, "", new Dictionary<string, string> { { "btAudit", "Audit" } }));
            // After the audit, ORSTATUS is 0.
            Assert.Equal("0", WebSession.Scalar("SELECT ORSTATUS FROM crm_seaeorder WHERE ORDNO = @p0", ordno));
            // An op_seae row now exists with the order's id as BSNO, the customer, ORDERTYPE 销售订舱
            // and the OP chosen at entry.
            Assert.Equal(customer, WebSession.Scalar("SELECT CUSTOMERNAME FROM op_seae WHERE BSNO = @p0 AND ORDERTYPE = N'销售订舱' AND OP = N'李四'", ordno));
        }

        /// <summary>Opens a code form and saves it as its Enter button does (hdEnter set, the fields given).</summary>
        private static string Enter(WebSession web, string form, params string[] fields)
        {
            // hdEnter 1 is what the form's Enter button sets before it posts.
            var values = new Dictionary<string, string> { { "hdEnter", "1" } };
            // fields are name and value pairs. A trailing name with no value is skipped, since i +
            // 1 must stay in range, and a repeated name keeps its last value.
            for (int i = 0; i + 1 < fields.Length; i += 2) values[fields[i]] = fields[i + 1];
            // A fresh GET each time, so the post carries the page's current state.
            return web.PostBack(form, web.Get(form), "", values);
        }

        /// <summary>A code list's Del button as its script presses it: the chosen row's id in hid_id.</summary>
        private static string DeleteFromList(WebSession web, string list, string id, params string[] fields)
        {
            // The chosen row's id and the Del button's own name and value, as a browser sends a
            // pressed button.
            var values = new Dictionary<string, string> { { "hid_id", id }, { "btDel", "Del" } };
            // Extra pairs are written after the defaults, so they can override hid_id or btDel as
            // well.
            for (int i = 0; i + 1 < fields.Length; i += 2) values[fields[i]] = fields[i + 1];
            return web.PostBack(list, web.Get(list), "", values);
        }

        private static int Count(string table, string column, string value)
        {
            // table and column are joined into the SQL text, and only value is passed as a
            // parameter, so callers give fixed table and column names.
            return Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM " + table + " WHERE " + column + " = @p0", value));
        }

        // ParameterSet code lists (ports, packages, goods and their details, fees, storage areas, countries):
        // a row entered through its form is deleted with the list's Del button; a fee in use is kept
        [Fact]
        public void CodesEnteredThroughTheirFormsAreDeletedFromTheirLists()
        {
            var web = WebSession.Admin();
            string port = WebSession.Unique("DPORT ");
            // A save's reply writes a reloadParent script, which shows the form accepted the row.
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeDisportSetInfo.aspx?handle=add", "tbPORT", port, "tbCNAME", port + "港", "hd_comboCOUNTRY", "ITALY"));
            // The new row's id is read back by the port name just saved.
            string id = Convert.ToString(WebSession.Scalar("SELECT PORTID FROM code_disport WHERE PORT = @p0", port));
            // The list's reply is not checked; the count after it is.
            DeleteFromList(web, "ParameterSet/CodeDisportSet.aspx", id);
            Assert.Equal(0, Count("code_disport", "PORTID", id));

            port = WebSession.Unique("LPORT ");
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeLoadportSetInfo.aspx?handle=add", "tbPORT", port, "tbCNAME", port + "港"));
            id = Convert.ToString(WebSession.Scalar("SELECT PORTID FROM code_loadport WHERE PORT = @p0", port));
            DeleteFromList(web, "ParameterSet/CodeLoadportSet.aspx", id);
            Assert.Equal(0, Count("code_loadport", "PORTID", id));

            string pkgs = WebSession.Unique("PK", 8);
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodePackageSetInfo.aspx?handle=add", "tbPKGS", pkgs, "tbCEXPLAIN", "木箱"));
            id = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_package WHERE PKGS = @p0", pkgs));
            DeleteFromList(web, "ParameterSet/CodePackageSet.aspx", id);
            Assert.Equal(0, Count("code_package", "GID", id));

            // A goods code is saved first, then a detail linked to it by name through
            // hd_comboGOODSNAME. The detail is found by a LINKGID equal to the goods' GID.
            string code = WebSession.Unique("G"), goods = WebSession.Unique("钢管"), detail = WebSession.Unique("无缝管");
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeGoodsSetInfo.aspx?handle=add", "tbGOODCODE", code, "tbGOODNAME", goods,
                "tbARRATE", "1", "tbAPRATE", "1", "tbAROUTRATE", "0", "tbAPOUTRATE", "0"));
            Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeGoodsDetailSetInfo.aspx?handle=add", "hd_comboGOODSNAME", goods, "tbGOODSDETAILNAME", detail));
            id = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_goods WHERE GOODCODE = @p0", code));
            string detailId = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_goods_detail WHERE LINKGID = @p0", id));
            // The detail is deleted first, then its goods.
            DeleteFromList(web, "ParameterSet/CodeGoodsDetailSet.aspx", detailId);
            Assert.Equal(0, Count("code_goods_detail", "GID", detailId));
            DeleteFromList(web, "ParameterSet/CodeGoodsSet.aspx", id);
            Assert.Equal(0, Count("code_goods", "GID", id));

            // a fee whose name a bill's fee uses is kept; an unused one goes
            string used = WebSession.Unique("用费"), unused = WebSession.Unique("闲费");
            // Both fees are saved the same way, with the name in tbNAME and hdNAME; only used gets
            // a ch_fee row naming it.
            foreach (string fee in new[] { used, unused })
                Assert.Contains("<script>reloadParent(", Enter(web, "ParameterSet/CodeFeeSetInfo.aspx?handle=add", "tbFEECODE", WebSession.Unique("F"), "tbNAME", fee, "hdNAME", fee,
                    "hd_comboDEFAULTCURR", "RMB", "ddlDEFAULTUNIT", "5", "ddlDEFAULTDEBIT", "5", "ddlDEFAULTCREDIT", "1"));
            // A bill's fee whose FEENAME is used puts that fee name in use.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT) VALUES (@p0, @p1, 1, @p2, N'客户', 'RMB', 10)", Guid.NewGuid().ToString(), WebSession.Unique("BS"), used);
            string usedId = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_fee WHERE NAME = @p0", used)), unusedId = Convert.ToString(WebSession.Scalar("SELECT GID FROM code_fee WHERE NAME = @p0", unused));
            // The list answers the used fee with its refusal message and keeps the row.
            Assert.Contains("费用名称已经启用，因此不允许删除", DeleteFromList(web, "ParameterSet/CodeFeeSetList.aspx", usedId));
            Assert.Equal(1, Count("code_fee", "GID", usedId));
            DeleteFromList(web, "ParameterSet/CodeFeeSetList.aspx", unusedId);
            Assert.Equal(0, Count("code_fee", "GID", unusedId));

            // a storage area that a stock-in names is kept; once unused it goes
            string area = WebSession.Unique("库区"), areaCode = WebSession.Unique("A");
            // This page saves through the image button ibEnter, posted as its x and y click
            // coordinates.
            var values = new Dictionary<string, string> { { "hd_comboSTORAGENAME", "一号仓库" }, { "tbAREACODE", areaCode }, { "tbAREANAME", area }, { "tbACREAGE", "50" }, { "ibEnter.x", "1" }, { "ibEnter.y", "1" } };
            Assert.Contains("<script>reloadParent(", web.PostBack("ParameterSet/CodeWmsStorageAreaSet.aspx?handle=add", web.Get("ParameterSet/CodeWmsStorageAreaSet.aspx?handle=add"), "", values));
            id = Convert.ToString(WebSession.Scalar("SELECT GID FROM wms_storage_area WHERE AREACODE = @p0", areaCode));
            string stockIn = Guid.NewGuid().ToString();
            // A stock-in row holding only a GID and the area's name is enough to block the delete.
            WebSession.Execute("INSERT INTO wms_in (GID, AREANAME) VALUES (@p0, @p1)", stockIn, area);
            // While that stock-in names the area, the list refuses with its message and the row
            // stays.
            Assert.Contains("库位名称已经启用，因此不允许删除", DeleteFromList(web, "ParameterSet/CodeWmsStorageAreaSetList.aspx", id));
            Assert.Equal(1, Count("wms_storage_area", "GID", id));
            // With the stock-in removed, the same Del goes through.
            WebSession.Execute("DELETE FROM wms_in WHERE GID = @p0", stockIn);
            DeleteFromList(web, "ParameterSet/CodeWmsStorageAreaSetList.aspx", id);
            Assert.Equal(0, Count("wms_storage_area", "GID", id));

            // countries have no form of their own: the list's row is the reference row
            string country = Guid.NewGuid().ToString();
            // Inserted directly, since countries have no entry form; the list's Del is given its
            // GID.
            WebSession.Execute("INSERT INTO code_country (GID, COUNTRYID, COUNTRY, CAPITAL) VALUES (@p0, 'ZD', @p1, 'ZDCITY')", country, WebSession.Unique("ZD"));
            DeleteFromList(web, "ParameterSet/CodeCountrySet.aspx", country);
            Assert.Equal(0, Count("code_country", "GID", country));
        }

        // ParameterSet code forms (loading ports, packages, services): a row entered, opened again and
        // deleted with the form's Del button
        [Fact]
        public void CodesEnteredThroughTheirFormsAreDeletedOnThem()
        {
            var web = WebSession.Admin();
            string port = WebSession.Unique("LPORT "), pkgs = WebSession.Unique("PK", 8), service = WebSession.Unique("服务");
            // The saves' replies are not checked here; the id lookup in the loop is.
            Enter(web, "ParameterSet/CodeLoadportSetInfo.aspx?handle=add", "tbPORT", port, "tbCNAME", port + "港");
            Enter(web, "ParameterSet/CodePackageSetInfo.aspx?handle=add", "tbPKGS", pkgs, "tbCEXPLAIN", "纸箱");
            Enter(web, "ParameterSet/CodeServiceSetInfo.aspx?handle=add", "tbSERVICE", service);
            // Each entry holds the form page, the table, the id column, the name column and the
            // saved name.
            foreach (string[] row in new[] {
                new[] { "CodeLoadportSetInfo", "code_loadport", "PORTID", "PORT", port },
                new[] { "CodePackageSetInfo", "code_package", "GID", "PKGS", pkgs },
                new[] { "CodeServiceSetInfo", "code_service", "GID", "SERVICE", service } })
            {
                // The id is read back by the saved name. An empty string means the save made no
                // row.
                string id = Convert.ToString(WebSession.Scalar("SELECT " + row[2] + " FROM " + row[1] + " WHERE " + row[3] + " = @p0", row[4]));
                Assert.NotEqual("", id);
                string form = "ParameterSet/" + row[0] + ".aspx?handle=edit&id=" + id;
                // Opens the saved row's edit form and posts ibDel as click coordinates, the same
                // way ibEnter is posted.
                web.PostBack(form, web.Get(form), "", new Dictionary<string, string> { { "ibDel.x", "1" }, { "ibDel.y", "1" } });
                Assert.Equal(0, Count(row[1], row[2], id));
            }
        }

        // ParameterSet/CodeOwefeeModuleSet.aspx (its page loads with or without fee codes): a new module's fields,
        // all the business fields taken at once (全部栏位), one removed (移除栏位), the rest saved and loaded again
        [Fact]
        public void AnArrearsModuleTakesAllFieldsLessTheOneRemoved()
        {
            var web = WebSession.Admin();
            const string url = "ParameterSet/CodeOwefeeModuleSet.aspx";
            // box returns the inner HTML of the select with the given id, across lines, or an
            // empty string when there is no such select.
            Func<string, string, string> box = (html, id) => System.Text.RegularExpressions.Regex.Match(html, "id=\"" + id + "\"[^>]*>(.*?)</select>", System.Text.RegularExpressions.RegexOptions.Singleline).Groups[1].Value;
            // options counts the option tags in that HTML.
            Func<string, int> options = html => System.Text.RegularExpressions.Regex.Matches(html, "<option ").Count;
            string page = web.Get(url);
            // fields is how many business fields ListBox1 offers. The counts below are measured
            // against it.
            int fields = options(box(page, "ListBox1"));
            Assert.Contains("<option value=\"hblno\">hblno</option>", box(page, "ListBox1"));
            // imgadd adds a module. Its GID is then read from the value of the gv_gid input on the
            // reply.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "imgadd.x", "1" }, { "imgadd.y", "1" } });
            string module = System.Text.RegularExpressions.Regex.Match(System.Text.RegularExpressions.Regex.Match(page, "<input[^>]*id=\"gv_gid\"[^>]*>").Value, "value=\"([^\"]*)\"").Groups[1].Value;
            Assert.Equal(1, Count("code_owefee_module", "GID", module));
            // Posting btgvfee as the event target with gv_gid chooses that module. A new module
            // has no fields in ListBox2.
            page = web.PostBack(url, page, "btgvfee", new Dictionary<string, string> { { "gv_gid", module } });
            Assert.Equal(0, options(box(page, "ListBox2")));

            // 全部栏位 moves every field, so ListBox2's count equals ListBox1's.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "Button1", "全部栏位" } });
            Assert.Equal(fields, options(box(page, "ListBox2")));
            // hblno is chosen in ListBox2 and removed with 移除栏位, which leaves fields minus one.
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "ListBox2", "hblno" }, { "Button4", "移除栏位" } });
            Assert.DoesNotContain("\"hblno\"", box(page, "ListBox2"));
            Assert.Contains("<option value=\"mblno\">mblno</option>", box(page, "ListBox2"));
            page = web.PostBack(url, page, "", new Dictionary<string, string> { { "Button5", "保存栏位" } });
            // The saved rows number fields minus 1, none of them fee fields. mblno is stored with
            // its name as both FIELDS and FIELDNAME.
            Assert.Equal(fields - 1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_owefee_module_detail WHERE LINKGID = @p0 AND ISFEEFIELD = 0", module)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_owefee_module_detail WHERE LINKGID = @p0 AND FIELDS = 'mblno' AND FIELDNAME = 'mblno' AND ISFEEFIELD = 0", module)));
            Assert.Equal(0, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM code_owefee_module_detail WHERE LINKGID = @p0 AND FIELDS = 'hblno'", module)));
            // the module chosen again lists the saved fields
            page = web.PostBack(url, page, "btgvfee", new Dictionary<string, string> { { "gv_gid", module } });
            // Chosen again, the module lists the saved fields and still lacks hblno.
            Assert.Equal(fields - 1, options(box(page, "ListBox2")));
            Assert.DoesNotContain("\"hblno\"", box(page, "ListBox2"));
            // The detail rows are removed before their module, leaving none of this test's rows
            // behind.
            WebSession.Execute("DELETE FROM code_owefee_module_detail WHERE LINKGID = @p0", module);
            WebSession.Execute("DELETE FROM code_owefee_module WHERE GID = @p0", module);
        }

        // Message/SysAnnounceInfo.aspx: an announcement entered through the form, then issued and withdrawn
        // with its 发布 button
        [Fact]
        public void AnAnnouncementIsIssuedAndWithdrawnFromItsForm()
        {
            var web = WebSession.Admin();
            string text = WebSession.Unique("公告"), add = "Message/SysAnnounceInfo.aspx?handle=add", form = web.Get(add);
            // The add page holds the new announcement's id in hdGid, which the regex takes in the
            // same way as for orders.
            string gid = System.Text.RegularExpressions.Regex.Match(form, "id=\"hdGid\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            web.PostBack(add, form, "", new Dictionary<string, string> { { "hdEnter", "1" }, { "rblTYPE", "1" }, { "tbDESCRIPTION", text }, { "tbANNOUNCECONTENT", "正文" },
                { "tbBEGINTIME", "2026-01-01" }, { "tbENDTIME", "2099-12-31" } });
            // Saved through the form, the announcement is not yet issued.
            Assert.Equal(false, WebSession.Scalar("SELECT ISISSUE FROM sys_announce WHERE GID = @p0 AND DESCRIPTION = @p1", gid, text));

            // The value posted for btISISSUE decides the action. 发布 issues it, and the reply is
            // kept for the next press.
            string edit = "Message/SysAnnounceInfo.aspx?handle=edit&id=" + gid, page = web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "btISISSUE", "发布" } });
            // The page replies to the issue with reloadParent and the announcement's id.
            Assert.Contains("reloadParent('" + gid + "'", page);
            Assert.Equal(true, WebSession.Scalar("SELECT ISISSUE FROM sys_announce WHERE GID = @p0", gid));
            // Posted against the reply page, the same button with 取消发布 withdraws the announcement
            // again.
            web.PostBack(edit, page, "", new Dictionary<string, string> { { "btISISSUE", "取消发布" } });
            Assert.Equal(false, WebSession.Scalar("SELECT ISISSUE FROM sys_announce WHERE GID = @p0", gid));
        }
    }
}
