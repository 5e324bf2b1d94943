/*
 * Drives MVC and WebForms endpoints with form posts and checks the rows they leave behind. Client
 * saves a client through MsExchangesUnit/Save and returns its GID read back by code. The contact
 * test builds on that client. The bill-type and WMS tests save, list and delete rows on their own
 * screens, and the WMS test ends with an issue turned into a new receipt. Call turns a flat
 * name/value list into a form post, and Scalar reads a single database value for the assertions.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A client saved on 往来单位 offered by the WebForms customer choices and its received amounts reopened,
    /// a client's contacts, the Index buttons over other rows moved to their own screens (bill types, fee groups, WMS rates and issues).</summary>
    public class ClientsBillTypesAndWarehouseRatesTests
    {
        /// <summary>
        /// Demo is the company id that the edit view must show as its corpid and that is sent as
        /// CORPID. Admin is the user written as CREATEUSER in rows inserted directly.
        /// </summary>
        const string Demo = "C0000000-0000-0000-0000-000000000001", Admin = "U0000000-0000-0000-0000-000000000001";

        static string Call(WebSession web, string path, params string[] fields)
        {
            var form = new Dictionary<string, string>();
            // fields alternate name and value. For example, ("a","1","b","2") posts a=1 and b=2. A
            // trailing name with no value is dropped, and a repeated name keeps its last value.
            for (int i = 0; i + 1 < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            return web.Post(path, form);
        }

        /// <summary>
        /// A short alias so the assertions below read like the other test files' WebSession.Scalar
        /// calls.
        /// </summary>
        static object Scalar(string sql, params object[] values) { return WebSession.Scalar(sql, values); }

        /// <summary>A client saved on MsExchangesUnit's form as its view sends it (seven parts; CORPID the saving user's company, as the view fills it).</summary>
        static string Client(WebSession web, string code, string stldate)
        {
            // Checked before the save, so the CORPID sent in data3 matches what the add view would
            // fill in itself.
            Assert.Contains("var corpid = \"" + Demo + "\"", web.Get("MvcShipping/MsExchangesUnit/Edit?handle=add"));
            // The form's parts travel as seven separate JSON fields, data through data7. Here only
            // code, short name, full name, company and settlement date carry values, and the rest
            // are empty strings.
            string r = Call(web, "MvcShipping/MsExchangesUnit/Save", "opstatus", "add", "data", "{\"CODENAME\":\"" + code + "\",\"SHORTNAME\":\"简" + code + "\"}",
                "data2", "{\"DESCRIPTION\":\"全" + code + "\"}", "data3", "{\"CORPID\":\"" + Demo + "\"}", "data4", "{\"STLDATE\":\"" + stldate + "\"}", "data5", "{\"EMAIL\":\"\"}", "data6", "{\"WEB\":\"\"}", "data7", "{\"REMARK\":\"\"}");
            // The save answers JSON with a Success flag but not the new GID. The GID is therefore
            // read back by CODENAME, which every caller takes from Unique.
            Assert.Contains("\"Success\": true", r);
            return Convert.ToString(Scalar("SELECT GID FROM info_client WHERE CODENAME = @p0", code));
        }

        [Fact]
        public void ClientsSavedOnExchangesUnitAreOfferedAndTheirReceivedAmountsReopen()
        {
            var web = WebSession.Admin();
            // KH001 must already exist before the test runs. The adapter answers "code | short
            // name" options for the typed mask.
            Assert.Contains("KH001 | 测试客户", web.Data("FeeCodes/WebCrmClientAdapter.aspx?mask=KH&pos=0"));
            // STLDATE is saved as text here; the receipt page below must read the client back
            // despite that text value.
            string code = WebSession.Unique("C63"), gid = Client(web, code, "月结");
            // The saved CORPID must equal the company that the view showed, not any other company.
            Assert.Equal(Demo, Convert.ToString(Scalar("SELECT CORPID FROM info_client WHERE GID = @p0", gid)));
            // The new client is found with its own code as the mask. This shows that a client
            // saved on the MVC screen joins the WebForms lookup at once.
            Assert.Contains(code + " | 简" + code, web.Data("FeeCodes/WebCrmClientAdapter.aspx?mask=" + code + "&pos=0"));
            // The invoice application page must build its customer picker through the shared Combo
            // helper.
            Assert.Contains("Combo.customers(\"sel_customer\")", web.Get("Invoice/CommonInvoiceApplication.aspx"));

            string recv = Guid.NewGuid().ToString();
            // A received amount is inserted straight into the table, with NO set to the client
            // code and CLIENTID pointing at the client. The edit page then has a row to reopen.
            WebSession.Execute("INSERT INTO ch_fee_recvamount (GID, NO, CLIENTID, CUSTOMERNAME, RECVAMOUNT, DOAMOUNT, CURRENCY, SETTLETYPE, CREATEUSER, CREATETIME, COMPANYID, ISDELETE, ISFINISH) VALUES (@p0, @p1, @p2, @p3, 100, 0, 'RMB', 3, @p4, GETDATE(), @p5, 0, 0)",
                recv, code, gid, "简" + code, Admin, Demo);
            string page = web.Get("Settlements/LaborTimeEdit.aspx?id=" + recv);
            Assert.Contains("value=\"" + gid + "\"", page);   // h_clientid: the client read back with its text STLDATE
        }

        [Fact]
        public void AClientKeepsTwoContactsAndOneIsDeleted()
        {
            var web = WebSession.Admin();
            // An empty settlement date is passed so the contact test depends on nothing but the
            // client's existence.
            string code = WebSession.Unique("K63"), gid = Client(web, code, "");
            // Both rows carry GID "*", and both are expected to end up as separate contacts under
            // LINKID.
            Assert.Contains("\"Success\": true", Call(web, "MvcShipping/MsExchangesUnit/SaveContact", "LINKID", gid, "body", "[{\"GID\":\"*\",\"SHOWNAME\":\"甲" + code + "\"},{\"GID\":\"*\",\"SHOWNAME\":\"乙" + code + "\"}]"));
            string list = Call(web, "MvcShipping/MsExchangesUnit/GetDataListContact", "start", "0", "limit", "100", "sort", "", "condition", "LINKID='" + gid + "'");
            Assert.Contains("乙" + code, list);
            // The first contact's GID is read back by its unique show name so that only that one
            // is deleted.
            string first = Convert.ToString(Scalar("SELECT GID FROM info_client_contact WHERE SHOWNAME = @p0", "甲" + code));
            Assert.Contains("\"Success\": true", Call(web, "MvcShipping/MsExchangesUnit/DeleteContact", "LINKID", gid, "data", "{\"GID\":\"" + first + "\"}"));
            // Exactly one contact remains after the delete: the second one.
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM info_client_contact WHERE LINKID = @p0", gid)));
            // a client and a contact whose status, flags and numbers are NULL are still listed
            WebSession.Execute("UPDATE info_client SET STATUS = NULL, ISCARRIER = NULL, ISSTOP = NULL, MaxAmountCredit = NULL, USDExchangeRate = NULL WHERE GID = @p0", gid);
            // The contact's flags and birthday are nulled too, so both contact lists below must
            // read NULL in those columns without failing.
            WebSession.Execute("UPDATE info_client_contact SET ISOTHER = NULL, ISSTOP = NULL, BIRTHDAYDAY = NULL WHERE LINKID = @p0", gid);
            // The client is looked up through both the MsExchangesUnit and the MsInfoClient list,
            // each with a GID condition. Each must still return the nulled client.
            Assert.Contains("简" + code, Call(web, "MvcShipping/MsExchangesUnit/GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'"));
            Assert.Contains("乙" + code, Call(web, "MvcShipping/MsExchangesUnit/GetDataListContact", "start", "0", "limit", "100", "sort", "", "condition", "LINKID='" + gid + "'"));
            Assert.Contains("简" + code, Call(web, "MvcShipping/MsInfoClient/GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "GID='" + gid + "'"));
        }

        [Fact]
        public void BillTypesAreSavedAndDeletedInTheirOwnList()
        {
            var web = WebSession.Admin();
            // The index page must carry the detail-save action that the second save below posts
            // to.
            Assert.Contains("SaveBillTypeDetail", web.Get("MvcShipping/MsSysBillNoSet/Index"));
            string name = WebSession.Unique("类型"), gid = Guid.NewGuid().ToString();
            // The JSON of one bill type is reused twice. It is first saved under its own GID, and
            // then a copy of it is saved through the detail endpoint.
            string type = "{\"GID\":\"" + gid + "\",\"BillCode\":\"963\",\"BillName\":\"" + name + "\",\"IsRule\":\"1\",\"NoLength\":12,\"IsPrefix\":\"1\",\"PrefixLen\":2,\"PrefixNo\":\"TT\",\"IsDate\":\"1\",\"DateFmt\":\"YYYYMM\",\"SerialLen\":4,\"MaxSerial\":0,\"BillHeadTbl\":\"t\"}";
            Assert.Contains("\"Success\": true", Call(web, "MvcShipping/MsSysBillNoSet/SaveBillType", "opstatus", "add", "data", type));
            // The GID becomes "*" and the name becomes name+"b". This gives a second row whose
            // BillName also starts with name, so the LIKE count is 2, and 1 after the first GID is
            // deleted.
            Assert.Contains("\"Success\": true", Call(web, "MvcShipping/MsSysBillNoSet/SaveBillTypeDetail", "body", "[" + type.Replace(gid, "*").Replace(name, name + "b") + "]"));
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tSysBillType WHERE BillName LIKE @p0", name + "%")));
            Assert.Contains("\"Success\": true", Call(web, "MvcShipping/MsSysBillNoSet/DeleteBillType", "data", "{\"GID\":\"" + gid + "\"}"));
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM tSysBillType WHERE BillName LIKE @p0", name + "%")));
        }

        [Fact]
        public void AReceiptKeepsItsRatesAloneAndAnIssueBecomesATransferReceipt()
        {
            var web = WebSession.Admin();
            string cust = WebSession.Unique("W63");
            // The receipt carries quantity and stock 10. Its in-detail and rate bodies are sent as
            // empty arrays, so it is saved with no child rows.
            Assert.Contains("\"Success\": true", Call(web, "MvcShipping/WMS/Save", "opstatus", "add", "data", "{\"CUSTOMERNAME\":\"" + cust + "\",\"WMSDATE\":\"2026-12-01\",\"GOODSNAME\":\"钢材\",\"GOODSRKSL\":\"10\",\"GOODSSTOCK\":\"10\",\"STARTBILLINGDATE\":\"2026-12-01\",\"ASSOCIATEDNO\":\"\"}",
                "WMSINBody", "[]", "WMSINBodyDel", "[]", "WMSRATEBody", "[]", "WMSRATEBodyDel", "[]"));
            // The receipt's GID is read back by its unique customer name and then used as BSNO for
            // its rates.
            string wms = Convert.ToString(Scalar("SELECT GID FROM wms WHERE CUSTOMERNAME = @p0", cust));
            // Both rates carry BSNO "*". They must be stored under the receipt's GID given in the
            // BSNO field, which the count by BSNO checks.
            Assert.Contains("\"Success\": true", Call(web, "MvcShipping/WMS/SaveRate", "BSNONAME", "BSNO", "BSNO", wms, "WMSRATEBodyDel", "[]",
                "WMSRATEBody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"FEETYPE\":\"1\",\"FEENAME\":\"仓储费\",\"FEEPRICE\":2},{\"GID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"FEETYPE\":\"2\",\"FEENAME\":\"装卸费\",\"FEEPRICE\":3}]"));
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM WMS_RATE WHERE BSNO = @p0", wms)));

            string outGid = Guid.NewGuid().ToString();
            // The issue is inserted directly. ASSOCIATEDNO reuses the issue's own GID, the issued
            // quantity is 3 and ISCHANGE is 1, and SetHZWMS turns that into a new receipt.
            WebSession.Execute("INSERT INTO WMS_OUT (GID, BSNO, ASSOCIATEDNO, CUSTOMERNAME, CLIENTNAMEOLD, GOODSNAME, GOODSPFSL, GOODSPACKPFSL, CORPID, CREATEUSER, CREATETIME, ISCHANGE) VALUES (@p0, @p1, @p0, @p2, @p2, N'钢材', 3, 0, @p3, @p4, GETDATE(), 1)",
                outGid, WebSession.Unique("CK"), cust, Demo, Admin);
            // INGIDNEW is sent empty. The answer must report the receipt as made, and
            // WMS_OUT.INGIDNEW must then point at a new wms row.
            Assert.Contains("生成WMS成功", Call(web, "MvcShipping/WMS/SetHZWMS", "OpStatus", "edit", "data", "{\"GID\":\"" + outGid + "\",\"INGIDNEW\":\"\",\"CUSTOMERNAME\":\"" + cust + "\",\"GOODSPFSL\":\"3\",\"GOODSPACKPFSL\":\"0\",\"DODATE\":\"2026-12-10\"}"));
            // The subquery follows the issue to its new receipt, whose received quantity equals
            // the 3 issued.
            Assert.Equal(3m, Convert.ToDecimal(Scalar("SELECT GOODSRKSL FROM wms WHERE GID = (SELECT INGIDNEW FROM WMS_OUT WHERE GID = @p0)", outGid)));
        }
    }
}
