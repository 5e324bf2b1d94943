/*
 * Exercises several MVC views through MvcJob and the admin session. Most tests first check a line
 * in the page or in Scripts/views.js that the view relies on. They then save through the
 * controller and count the rows stored. Field pulls a string field out of a JSON answer, so one
 * call's key (a GID or a BillNo) can drive the next call. WebSession.Unique keeps each test's rows
 * apart.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>The MVC views: new sub-list rows, search boxes, saves of new records, dispatches, enum values, the borrower.</summary>
    public class ViewsSubListsSearchesAndNewRecordsTests
    {
        private static string Field(string json, string name)
        {
            // Takes the first value written as "name": "value". For {"GID": "a1"} and GID it gives
            // a1; with no match, Groups[1].Value is an empty string.
            return Regex.Match(json, "\"" + name + "\": \"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void ContainersAddedAfterChoosingOneAreNewRows()
        {
            var job = new MvcJob("MvcShipping/MsOpSeae");
            // a new row takes the keys its caller gives (a new CTN_ID, BSNO *), not the chosen row's that the row form holds
            Assert.Contains("for (var k in keep || {}) row[k] = keep[k];", job.Web.Get("Scripts/views.js"));
            // body gathers the rows as comma-joined JSON, and a comma is added only once body is
            // non-empty.
            string bsno = WebSession.Unique("C53", 20), body = "";
            foreach (string no in new[] { "CN1", "CN2", "CN3" })
                body += (body == "" ? "" : ",") + "{\"CTN_ID\":\"" + Guid.NewGuid() + "\",\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CTNNUM\":1,\"CNTRNO\":\"" + no + "\"}";
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"M" + bsno + "\",\"ETD\":\"2026-01-02\"}",
                "data2", "{\"VESSEL\":\"V\"}", "data3", "{\"PKGS\":1}", "body", "[" + body + "]"));
            Assert.Equal(3, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_ctn WHERE BSNO=@p0", bsno)));
        }

        [Fact]
        public void SearchBoxesNameColumnsTheirListsQueryHas()
        {
            var web = WebSession.Admin();
            // Each entry is a controller and a field separated by a space. The controller's Index
            // page must have no search box named by that field.
            foreach (string box in new[] { "MvcShipping/MsCodeFeeTemplate OPTYPEREF", "MvcShipping/MsCodeYardDataSet YARDCODEREF", "MvcShipping/CRM_QUOTATION_CUST BLSTATUS_REF",
                "MvcShipping/CRM_QUOTATION_CARRIER BLSTATUS_REF", "MvcShipping/MsOpBulk TimeMark", "TruckMng/MsJhSparepart PluCode_Ref", "TruckMng/MsLsKc OrgCode_Ref",
                "TruckMng/MsLsKcPc OrgCode_Ref", "OA/Jiekuan BILLNO", "OA/Jiekuan2 JKTYPE_REF", "OA/Wms_StockTake CUSTOMERNAME" })
                Assert.DoesNotContain("name=\"" + box.Split(' ')[1] + "\"", web.Get(box.Split(' ')[0] + "/Index"));
            var job = new MvcJob("OA/Wms_StockTake");
            // The stock-take page names its contract box with the vws alias. The list accepts a
            // condition that mixes vs and vws columns.
            Assert.Contains("name=\"vws.CONTRACTNO\"", job.Web.Get("OA/Wms_StockTake/Index"));
            Assert.Contains("\"Success\": true", job.Call("GetDataList", "start", "0", "limit", "100", "sort", "",
                "condition", "vs.CUSTNO like '%1%' and vws.CUSTOMERNAME like '%1%' and vws.CONTRACTNO like '%1%'"));
        }

        [Fact]
        public void ANewCwItemSavedTwiceIsOneRow()
        {
            var job = new MvcJob("MvcShipping/MsCwItem");
            // The add form keys a new item by its ITEMCODE.
            Assert.Contains("View.key(\"ITEMCODE\", rec.ITEMCODE)", job.Web.Get("MvcShipping/MsCwItem/Edit?handle=add"));
            string code = WebSession.Unique("I53");
            // The first save, with GID "*", creates the item. The second sends the stored GID that
            // GetData reads back. Both counts below expect one row with the new name, so the
            // second save updated the row.
            Assert.Contains("\"Success\": true", job.Call("Save", "body", "[{\"GID\":\"*\",\"ITEMCODE\":\"" + code + "\",\"ITEMNAME\":\"甲\",\"FINANCESOFTCODE\":\"F1\"}]"));
            string gid = Field(job.Call("GetData", "handle", "edit", "condition", "ITEMCODE='" + code + "'"), "GID");
            Assert.Contains("\"Success\": true", job.Call("Save", "body", "[{\"GID\":\"" + gid + "\",\"ITEMCODE\":\"" + code + "\",\"ITEMNAME\":\"乙\",\"FINANCESOFTCODE\":\"F1\"}]"));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_item WHERE ITEMCODE=@p0 AND ITEMNAME=N'乙'", code)));
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM cw_item WHERE ITEMCODE=@p0", code)));
        }

        /// <summary>
        /// Saves a truck bill with two container rows, two fixed-fee rows and no charge rows.
        /// Callers read the new BillNo from the answer.
        /// </summary>
        private static string SaveBill(MvcJob job, string mbl)
        {
            return job.Call("Save", "opstatus", "add", "data", "{\"CustCode\":\"KH001\",\"CustName\":\"测试客户\",\"MblNo\":\"" + mbl + "\"}",
                "ctnbody", "[{\"SerialNo\":1,\"ContainerNo\":\"A" + mbl + "\",\"ContainerQty\":1},{\"SerialNo\":2,\"ContainerNo\":\"B" + mbl + "\",\"ContainerQty\":1}]", "ctndelbody", "[]",
                "fixbody", "[{\"SerialNo\":1,\"FeeTypeName\":\"海运费\",\"FsTotal\":100},{\"SerialNo\":2,\"FeeTypeName\":\"报关费\",\"FsTotal\":200}]", "fixdelbody", "[]",
                "chfeebody", "[]", "chfeedelbody", "[]");
        }

        [Fact]
        public void ATruckBillKeepsTwoFeesAndTwoContainers()
        {
            var job = new MvcJob("TruckMng/ValreRelBs");
            // The add pages of both bill forms build their sub-list rows with addSerialRow.
            Assert.Contains("View.addSerialRow(", job.Web.Get("TruckMng/ValreRelBs/Edit?handle=add"));
            Assert.Contains("View.addSerialRow(", job.Web.Get("TruckMng/ValreRelBs_HT/Edit?handle=add"));
            string mbl = WebSession.Unique("B53"), bill = Field(SaveBill(job, mbl), "BillNo");
            // The BillNo assigned by the save links the rows in both sub-tables, two in each.
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tValreRelBsCtn WHERE BillNo=@p0", bill)));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tValreRelBsFixed WHERE BillNo=@p0", bill)));
        }

        [Fact]
        public void ADispatchFromABillIsListedOnItsReportAndOpensFromIt()
        {
            var bills = new MvcJob("TruckMng/ValreRelBs");
            string mbl = WebSession.Unique("P53"), bill = Field(SaveBill(bills, mbl), "BillNo");
            // The dispatch points at the bill through RefBillNo, which is also the column the
            // report query filters on below.
            Assert.Contains("\"Success\": true", bills.Web.Post("TruckMng/ValreRelPc/Save", new System.Collections.Generic.Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"RefBillNo\":\"" + bill + "\",\"MblNo\":\"" + mbl + "\"}" }, { "ctnbody", "[]" }, { "ctndelbody", "[]" }, { "fixbody", "[]" }, { "fixdelbody", "[]" },
                { "chfeebody", "[]" }, { "chfeedelbody", "[]" } }));
            var report = new MvcJob("RptMng/MsRptPcHeadQry");
            // The report page links its rows to the dispatch edit form.
            Assert.Contains("/TruckMng/ValreRelPc/Edit", report.Web.Get("RptMng/MsRptPcHeadQry/Index"));
            Assert.Contains(bill, report.Call("QryData", "start", "0", "limit", "100", "sort", "", "condition", "A.RefBillNo='" + bill + "'"));
        }

        [Fact]
        public void NewEnumValuesAreStoredUnderTheFormsType()
        {
            var job = new MvcJob("SysMng/Enum");
            // The add form deletes EnumTypeID from each body row before sending it, so the values
            // take the head's type.
            Assert.Contains("delete body[i].EnumTypeID", job.Web.Get("SysMng/Enum/Edit?handle=add"));
            // Next(9999) gives 0 to 9998, so the type falls between 70000 and 79998. Its old rows
            // are deleted first, so the count below sees only this save.
            string type = (70000 + new Random(Guid.NewGuid().GetHashCode()).Next(9999)).ToString();
            WebSession.Execute("DELETE FROM tSysEnumValue WHERE EnumTypeID=@p0", type);
            WebSession.Execute("DELETE FROM tSysEnumType WHERE EnumTypeID=@p0", type);
            // The value rows carry no EnumTypeID, yet both are expected to be stored under the
            // head's type.
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"LangID\":0,\"EnumTypeID\":" + type + ",\"EnumTypeName\":\"T" + type + "\"}",
                "body", "[{\"LangID\":0,\"EnumValueID\":\"1\",\"EnumValueName\":\"甲\"},{\"LangID\":0,\"EnumValueID\":\"2\",\"EnumValueName\":\"乙\"}]", "Delbody", "[]"));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM tSysEnumValue WHERE EnumTypeID=@p0", type)));
        }

        [Fact]
        public void ALoanShowsItsBorrowerOnTheList()
        {
            var job = new MvcJob("OA/Jiekuan");
            // The add form maps ENTEROPERATOR to a user's GID.
            Assert.Contains("{ ENTEROPERATOR: \"GID\" }", job.Web.Get("OA/Jiekuan/Edit?handle=add"));
            string remark = WebSession.Unique("J53");
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"ENTEROPERATOR\":\"U0000000-0000-0000-0000-000000000001\",\"AMOUNT\":100,\"REMARK\":\"" + remark + "\"}",
                "CHEQUEBody", "[]", "CHEQUEDelBody", "[]"));
            // The list, found through the unique REMARK, shows the borrower's name for the stored
            // GID.
            Assert.Contains("管理员", job.Call("GetDataList", "start", "0", "limit", "100", "sort", "", "condition", "jk.REMARK='" + remark + "'"));
        }

        [Fact]
        public void ADispatchKeepsTwoFixedFeesAndShowsThem()
        {
            // The dispatch pages are reached through the Web of a bills job.
            var web = new MvcJob("TruckMng/ValreRelBs").Web;   // dispatches are made from the bills (派车)
            // The dispatch form loads its sub-lists with the loaded head's GId as billno.
            Assert.Contains("billno: View.col(loaded, \"GId\")", web.Get("TruckMng/ValreRelPc/Edit?handle=add"));
            foreach (string v in new[] { "ValreRelPc", "ValreRelDjPc", "KfCg", "MsKfJh", "MsKfLy", "MsKfWx", "ValreRelCk", "ValreRelRk" })
                Assert.Contains("View.addSerialRow(", web.Get("TruckMng/" + v + "/Edit?handle=add"));
            // The new dispatch's GId, read from the save answer, is the billno for the fee list
            // query.
            string gid = Field(web.Post("TruckMng/ValreRelPc/Save", new System.Collections.Generic.Dictionary<string, string> { { "opstatus", "add" },
                { "data", "{\"MblNo\":\"" + WebSession.Unique("F53") + "\"}" }, { "ctnbody", "[]" }, { "ctndelbody", "[]" }, { "chfeebody", "[]" }, { "chfeedelbody", "[]" },
                { "fixbody", "[{\"SerialNo\":1,\"FeeTypeName\":\"过路费\",\"FsTotal\":10},{\"SerialNo\":2,\"FeeTypeName\":\"停车费\",\"FsTotal\":20}]" }, { "fixdelbody", "[]" } }), "GId");
            // Counting SerialNo keys counts the fixed-fee rows returned, which must be two.
            Assert.Equal(2, Regex.Matches(web.Post("TruckMng/ValreRelPc/GetFeeFixBodyList", new System.Collections.Generic.Dictionary<string, string> { { "billno", gid } }), "\"SerialNo\"").Count);
        }

        [Fact]
        public void AZenmerioBillWithoutDatesIsStored()
        {
            var job = new MvcJob("MvcShipping/MsOpZenmerio");
            // The add form turns a missing BSDATE into an empty string before saving.
            Assert.Contains("if (rec.BSDATE === undefined) rec.BSDATE = \"\";", job.Web.Get("MvcShipping/MsOpZenmerio/Edit?handle=add"));
            string bsno = Guid.NewGuid().ToString(), mbl = WebSession.Unique("Z53");
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mbl + "\",\"ETD\":\"\"}",
                "data2", "{\"CUSTOMERNAME\":\"C\"}", "data3", "{\"BSDATE\":\"\"}", "body", "[]"));
            // ETD and BSDATE are sent empty, yet the stored row's BSDATE is not null, so the save
            // fills it.
            Assert.Equal(1, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM op_zenmerio WHERE BSNO=@p0 AND MBLNO=@p1 AND BSDATE IS NOT NULL", bsno, mbl)));
        }
    }
}
