/*
 * Checks finance and report pages. It inserts rows straight into their tables, then drives the
 * pages through the admin session's Get, Data and PostBack. ImageClick fakes a click on an image
 * button, and the exports are raised this way. Each test makes unique keys and inserts two records
 * that differ in one respect. Whether each one shows up in a list or an export tells which filter
 * took effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The vouchers' export, the accounts' debit/credit, quotations, the four fee reports.</summary>
    public class VoucherExportAccountsQuotationAndFeeReportsTests
    {
        /// <summary>
        /// An image button posts its name with .x and .y coordinates instead of a value. Setting
        /// both fields makes the postback raise that button's click, so the postback is given an
        /// empty event target.
        /// </summary>
        private static void ImageClick(Dictionary<string, string> fields, string button) { fields[button + ".x"] = "1"; fields[button + ".y"] = "1"; }

        [Fact]
        public void TheVouchersListExportsTheChosenVouchersAsADbfFile()
        {
            var web = WebSession.Admin();
            string chosen = WebSession.Unique("VOU"), other = WebSession.Unique("VOU");
            // The export below runs with FSOFTCODE 2 on every cw_design row.
            WebSession.Execute("UPDATE cw_design SET FSOFTCODE = 2");
            foreach (string ordno in new[] { chosen, other })
            {
                // The two vouchers are alike except for ORDNO. Each has one debit item whose
                // EXPLAN is EX plus the ORDNO, so the export's content shows which vouchers went
                // in.
                WebSession.Execute("INSERT INTO cw_vouchers (ORDNO, VOUNO, VKNO, VOUDATE, ACCYEAR, ACCMONTH, ATTACHS, PREPARED) VALUES (@p0, '12', N'记', '2026-03-15', '2026', '03', 1, N'张三')", ordno);
                WebSession.Execute("INSERT INTO cw_vouitems (GID, ORDNO, ITEMNO, ACCID, DC, AMTDR, AMTCR, FCYNO, FCYEXRATE, FCYDR, FCYCR, EXPLAN) VALUES (@p0, @p1, 1, '1122', N'借', 650.5, 0, 'RMB', 1, 0, 0, @p2)",
                    Guid.NewGuid().ToString(), ordno, "EX" + ordno);
            }
            string page = web.Get("CW/CwVouchersList.aspx");
            // hdGid carries the chosen voucher's ORDNO to the ibAdd export.
            var fields = new Dictionary<string, string> { { "hdGid", chosen } };
            ImageClick(fields, "ibAdd");
            string answer = web.PostBack("CW/CwVouchersList.aspx", page, "", fields);
            // The answer must not be the page's file-missing message. It must hold the chosen
            // voucher's EXPLAN and not the other one's.
            Assert.DoesNotContain("文件缺失", answer);
            Assert.Contains("EX" + chosen, answer);
            Assert.DoesNotContain("EX" + other, answer);
        }

        [Fact]
        public void TheAccountsListShowsEachAccountsDebitOrCreditAsItsSelectsValue()
        {
            var web = WebSession.Admin();
            string gid = Guid.NewGuid().ToString();
            // The new account's DC is 贷; the second argument gives a unique ACCID.
            WebSession.Execute("INSERT INTO cw_accitems (GID, ACCID, ACCNAME, DC, ISFCY, ISDEPTACC, ISEMPLACC, ISCORPACC, ISITEMACC, DETAILED) VALUES (@p0, @p1, N'贷方科目', N'贷', 0, 0, 0, 0, 0, 1)", gid, WebSession.Unique("9", 8));
            // the grid source gives the cell its value and the choices; the page keeps the select's chosen value, not its text
            Assert.Contains("<row id=\"" + gid + "\">", web.Data("ParameterSet/ATCwAccitemsSetGridSource.aspx?read=1"));
            // Within this account's row, the DC cell holds the value 贷 followed by the two options
            // 借 and 贷.
            Assert.Matches("<cell[^>]*>贷<option value=\"借\">借</option><option value=\"贷\">贷</option></cell>", web.Data("ParameterSet/ATCwAccitemsSetGridSource.aspx?read=1").Split(new[] { "<row id=\"" + gid + "\">" }, StringSplitOptions.None)[1].Split(new[] { "</row>" }, StringSplitOptions.None)[0]);
            string page = web.Get("ParameterSet/ATCwAccitemsSet.aspx");
            // The page reads a DC cell through its select's value and falls back to the cell's
            // text when the cell has no select.
            Assert.Contains("value = (dc.getElementsByTagName(\"select\")[0] || { value: dc.textContent }).value;", page);
            Assert.DoesNotContain("charAt(0)", page);
        }

        [Fact]
        public void AQuotationWithAnRmbRowEditsAndSavesAndAFeeRowDeletes()
        {
            var web = WebSession.Admin();
            string goods = WebSession.Unique("GQ"), page = web.Get("CRM/CRMClientQuotationInfo.aspx?handle=add&clientgid=");
            // the page's own names of the RMB rows, as its script builds payContainer from them
            string[] payNames = Regex.Matches(Regex.Match(page, "payNames = \\[([^\\]]*)\\]").Groups[1].Value, "\"(\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Func<string[], string> row = cells => "{" + string.Join(",", payNames.Select((n, i) => "\"" + n + "\":\"" + cells[i] + "\"")) + "}";
            // Posts a new quotation with two RMB rows. Each row is "0" followed by the fee name,
            // unit, price and remark, in the page's name order.
            web.PostBack("CRM/CRMClientQuotationInfo.aspx?handle=add&clientgid=", page, "", new Dictionary<string, string> { { "tbGOODSNAME", goods }, { "h_post", "1" },
                { "recvContainer", "{\"rows\":[]}" }, { "payContainer", "{\"rows\":[" + row(new[] { "0", "FEEA", "UNIT", "200", "RA" }) + "," + row(new[] { "0", "FEEB", "UNIT", "300", "RB" }) + "]}" } });
            string gid = (string)WebSession.Scalar("SELECT GID FROM crm_quotation WHERE GOODSNAME = @p0", goods);
            // Each fee is read back as name, price and remark joined with slashes. The price comes
            // back with four decimals, so 200 reads as 200.0000.
            Assert.Equal("FEEA/200.0000/RA,FEEB/300.0000/RB", string.Join(",", new[] { "FEEA", "FEEB" }.Select(f => WebSession.Scalar("SELECT FEENAME + '/' + CAST(UNITPRICE AS varchar(20)) + '/' + REMARK FROM crm_quotation_detail WHERE LINKGID = @p0 AND FEENAME = @p1 AND FEETYPE = N'人民币费用'", gid, f))));

            // the edit sends the stored rows back as the grid source shows them (5 cells)
            string edit = "CRM/CRMClientQuotationInfo.aspx?handle=edit&id=" + gid;
            // Each grid row's id and cell texts become a pay row. Substring(1) drops row's opening
            // brace, so the id goes into the same object.
            var rows = Regex.Matches(web.Data("CRM/CRMClientQuotationListGridSource.aspx?handle=cells&type=2&linkgid=" + gid), "<row id=\"([^\"]+)\">(.*?)</row>").Cast<Match>()
                .Select(m => "{\"id\":\"" + m.Groups[1].Value + "\"," + row(Regex.Matches(m.Groups[2].Value, "<cell[^>]*>([^<]*)").Cast<Match>().Select(c => c.Groups[1].Value).ToArray()).Substring(1)).ToList();
            Assert.Equal(2, rows.Count);
            // Posting the rows with their ids edits the quotation. The new goods name is stored
            // and FEEB keeps its price of 300.
            web.PostBack(edit, web.Get(edit), "", new Dictionary<string, string> { { "tbGOODSNAME", goods + "E" }, { "h_post", "1" }, { "recvContainer", "{\"rows\":[]}" }, { "payContainer", "{\"rows\":[" + string.Join(",", rows) + "]}" } });
            Assert.Equal(goods + "E", WebSession.Scalar("SELECT GOODSNAME FROM crm_quotation WHERE GID = @p0", gid));
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT UNITPRICE FROM crm_quotation_detail WHERE LINKGID = @p0 AND FEENAME = 'FEEB'", gid)));

            // the form's 删除费用 deletes the chosen row through handle=delete
            Assert.Contains("handle=delete&feegid=", web.Get(edit));
            string feeb = (string)WebSession.Scalar("SELECT GID FROM crm_quotation_detail WHERE LINKGID = @p0 AND FEENAME = 'FEEB'", gid);
            // handle=delete with FEEB's GID removes that detail, leaving FEEA.
            web.Data("CRM/CRMClientQuotationListGridSource.aspx?handle=delete&feegid=" + feeb);
            Assert.Equal("FEEA", WebSession.Scalar("SELECT FEENAME FROM crm_quotation_detail WHERE LINKGID = @p0", gid));
        }

        [Fact]
        public void TheFeeReportsNarrowByTheirChoicesAndExportWhatTheyList()
        {
            var web = WebSession.Admin();
            string a = WebSession.Unique("KA"), b = WebSession.Unique("KB"), sale = WebSession.Unique("S");
            // Bill a goes into op_seae with the unique sale, and bill b goes into op_zenmerio with
            // another sale. Each gets one RMB fee of 100.
            foreach (var bill in new[] { new[] { a, "op_seae", sale }, new[] { b, "op_zenmerio", "OTHER" } })
            {
                WebSession.Execute("INSERT INTO " + bill[1] + " (BSNO, CUSTOMERNAME, MBLNO, SALE, CORPID, ACCDATE, BSSTATUS, FEESTATUS, GOODSNAME) VALUES (@p0, @p0, @p0, @p1, 'C0000000-0000-0000-0000-000000000001', '2026-12', 0, 0, @p0)", bill[0], bill[2]);
                WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, Settlement, Invoice, FeeStatus) VALUES (@p0, @p1, 1, N'海运费', @p1, 100, 'RMB', 1, 0, 0, 0)", Guid.NewGuid().ToString(), bill[0]);
            }
            // DRReport: BSTYPE offers the kinds, the filters go into hid_sel, and Excel sends handle=excel's query
            string page = web.Get("Shipping/DRReport.aspx");
            Assert.Contains("<option value=\"海运进口\">海运进口</option>", page);
            // The page adds a SALE clause to sel only when a sale is chosen.
            Assert.Contains("if (sale != \"\") sel += \" and SALE='\"", page);
            Assert.Contains("return excel();", page);
            // These are the same clauses the page would build, kind and sale. Only bill a matches
            // both.
            string sel = Uri.EscapeDataString(" and bstype='海运出口' and SALE='" + sale + "'");
            string list = web.Data("Shipping/DRReportGridSource.aspx?handle=list&cur_page=1&show_page=30&hid_sel=" + sel);
            Assert.Contains(a, list);
            Assert.Contains(sale, list);
            Assert.DoesNotContain(b, list);
            // handle=excel returns the list's query, which the page keeps in hdSQL. Posting it
            // with ibExcel's click exports exactly those rows, so the file holds a and not b.
            var fields = new Dictionary<string, string> { { "hdSQL", web.Data("Shipping/DRReportGridSource.aspx?handle=excel&hid_sel=" + sel) } };
            ImageClick(fields, "ibExcel");
            string xls = web.PostBack("Shipping/DRReport.aspx", page, "", fields);
            Assert.Contains(a, xls);
            Assert.DoesNotContain(b, xls);

            // ProfitReport: the lock states and kinds are offered; Excel2 exports the chosen bills' fees
            page = web.Get("Shipping/ProfitReport.aspx");
            Assert.Contains("<option value=\"1\">锁定</option>", page);
            Assert.Contains("&tradetype=", page);
            Assert.Contains("return excel(&#39;excel2&#39;);", page);
            // With the import kind and b's goods name, b is listed. With the export kind, the same
            // goods name gives an empty rows list.
            Assert.Contains(b, web.Data("Shipping/ProfitReportGridSource.aspx?handle=list&cur_page=1&show_page=30&RangeViewId=0&hidsel=1&ddlBSTYPE=" + Uri.EscapeDataString("海运进口") + "&goodname=" + b + "&ddlBSSTATUS=0"));
            Assert.Equal("{rows:[]}", web.Data("Shipping/ProfitReportGridSource.aspx?handle=list&cur_page=1&show_page=30&RangeViewId=0&hidsel=1&ddlBSTYPE=" + Uri.EscapeDataString("海运出口") + "&goodname=" + b));
            // Gives a's fee an entering operator before excel2's query is fetched. The export of
            // that query is then expected to contain a.
            WebSession.Execute("UPDATE ch_fee SET ENTEROPERATOR = 'U0000000-0000-0000-0000-000000000001' WHERE BsNo = @p0", a);
            fields = new Dictionary<string, string> { { "hdSQL", web.Data("Shipping/ProfitReportGridSource.aspx?handle=excel2&RangeViewId=0&hidsel=1&goodname=" + a) } };
            ImageClick(fields, "ibExcel2");
            Assert.Contains(a, web.PostBack("Shipping/ProfitReport.aspx", page, "", fields));
        }
    }
}
