/*
 * Drives the sub-company order screen (MsOpSubSeaOrder) and the web booking audit (MsSeaeOrder)
 * through the same actions their views post, then reads the database through Scalar to check what
 * each action stored. Order saves a one-container order and returns its BSNO. Row reads that order
 * back from the audit list as the bare JSON object the audit actions take, so Order must run
 * before Row for the same MBL. Bill numbers come from WebSession.Unique, so a condition on MBLNO
 * or BSNO finds only the rows the test itself made.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>MsOpSubSeaOrder, MsSeaeOrder: the screens of the orders' audit, container statuses, arrivals, yards,
    /// company fees and web bookings, each doing its job through the actions that its view calls.</summary>
    public class SubCompanyOrdersAndWebBookingsTests
    {
        /// <summary>
        /// The fragment every successful action reply is expected to contain, including the space
        /// after the colon; a reply written without that space would fail every Contains check that
        /// uses it.
        /// </summary>
        const string Ok = "\"Success\": true";

        static object Scalar(string sql, params object[] values) { return WebSession.Scalar(sql, values); }

        /// <summary>A sub-company's order with one container, saved as Edit's 保存 sends it; its BSNO.</summary>
        static string Order(MvcJob job, string mbl)
        {
            // A fresh GUID is the order's key, so later queries can find this order by BSNO alone.
            string bsno = Guid.NewGuid().ToString();
            // The header goes in data, the second part of the form in data2, and the single
            // container in body with BSNO "*" rather than the new key. The container number is the
            // first 11 characters of mbl, so a shorter mbl makes Substring throw
            // ArgumentOutOfRangeException before anything is saved.
            Assert.Contains(Ok, job.Call("Save", "opstatus", "add", "data", "{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mbl + "\",\"BILLTYPE\":\"0\",\"ORTYPE\":\"0\"}",
                "data2", "{\"CUSTOMERNAME\":\"客户\",\"VESSEL\":\"MSC\",\"VOYNO\":\"V1\",\"ETD\":\"2026-12-20\"}",
                "body", "[{\"BSNO\":\"*\",\"CTNALL\":\"20GP\",\"CNTRNO\":\"" + mbl.Substring(0, 11) + "\"}]", "fee", "[]", "feecarrier", "[]", "ortype", "0"));
            return bsno;
        }

        static string Row(MvcJob job, string mbl)
        {
            // Asks for the first ten rows of the billtype 0 audit list, unsorted, filtered to this
            // MBL, so only the order made by Order should come back.
            string list = job.Call("GetAuditDataList", "start", "0", "limit", "10", "sort", "", "condition", "MBLNO='" + mbl + "'", "billtype", "0");
            // Finds the first "{" after the "Data" key, which opens the first row. If the reply
            // has no "Data" key, the inner IndexOf returns -1, the outer call throws, and the test
            // fails there.
            int at = list.IndexOf("{", list.IndexOf("\"Data\""));
            // Cuts from that brace to the last "}" before the last "]", which drops the array
            // brackets. With one matching row this is exactly one object; with several, it would
            // be all of them separated by commas.
            return list.Substring(at, list.LastIndexOf("}", list.LastIndexOf("]")) - at + 1);
        }

        [Fact]
        public void TwoOrdersAreSubmittedThenOneMadeIntoASeaExportBillAndTheOtherSentBack()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            // Opening AuditImport only redirects, using location.replace, to the Audit page with
            // billtype 1.
            Assert.Contains("location.replace", job.Web.Get("MvcShipping/MsOpSubSeaOrder/AuditImport"));
            Assert.Contains("Audit?billtype=1", job.Web.Get("MvcShipping/MsOpSubSeaOrder/AuditImport"));
            // The Index page has no arrival saving. Arrivals are saved by the separate action the
            // next test calls.
            Assert.DoesNotContain("SaveArrival", job.Web.Get("MvcShipping/MsOpSubSeaOrder/Index"));
            string m1 = WebSession.Unique("A62M", 16), m2 = WebSession.Unique("B62M", 16), b1 = Order(job, m1), b2 = Order(job, m2);
            // Each order is submitted on its own, as a single object and not an array.
            foreach (string m in new[] { m1, m2 }) Assert.Contains(Ok, job.Call("SubmitAudit", "data", Row(job, m)));
            Assert.Equal("1|0", Convert.ToString(Scalar("SELECT ORSTATUS + '|' + CAST(ORTYPE AS varchar(5)) FROM op_sub_seaorder WHERE BSNO = @p0", b2)));   // an own order stays ortype 0

            // The export audit page (billtype 0) offers AddSeae.
            Assert.Contains("AddSeae", job.Web.Get("MvcShipping/MsOpSubSeaOrder/Audit?billtype=0"));
            // AddSeae takes an array, so the single row is wrapped in brackets; accdate, op and
            // custservice are posted alongside it.
            Assert.Contains(Ok, job.Call("AddSeae", "data", "[" + Row(job, m1) + "]", "accdate", "2026-12", "op", "管理员", "custservice", "管理员"));
            // Once the order is made into a bill, its status is back to 0.
            Assert.Equal("0", Convert.ToString(Scalar("SELECT ORSTATUS FROM op_sub_seaorder WHERE BSNO = @p0", b1)));
            // Exactly one container is joined to an op_seae row with the order's own BSNO, the
            // posted operator and the same MBL. This shows that the sea export bill keeps the
            // order's key and takes its container.
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM op_ctn c JOIN op_seae s ON s.BSNO = c.BSNO WHERE s.BSNO = @p0 AND s.OP = N'管理员' AND s.MBLNO = @p1", b1, m1)));
            // The second order is sent back instead of being converted.
            Assert.Contains(Ok, job.Call("SubmitAuditBack", "data", Row(job, m2)));
            // A sent-back order has status 9, which sets it apart from 1 (submitted) and 0
            // (converted).
            Assert.Equal("9", Convert.ToString(Scalar("SELECT ORSTATUS FROM op_sub_seaorder WHERE BSNO = @p0", b2)));
        }

        [Fact]
        public void AnOrdersArrivalIsSavedWithTwoFeesBesideAYardAndTwoContainersGetTheirStatus()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            // Only the first order's BSNO is kept. The second order matters only as the second
            // container in the status check.
            string m1 = WebSession.Unique("C62M", 16), m2 = WebSession.Unique("D62M", 16), b1 = Order(job, m1);
            Order(job, m2);
            // Arrivals are keyed by the order's ORDNO and not its BSNO, so the number is read from
            // the saved order.
            string ordno = Convert.ToString(Scalar("SELECT ORDNO FROM op_sub_seaorder WHERE BSNO = @p0", b1));
            // For an arrival not yet saved, the edit data carries the placeholder GID "*".
            Assert.Contains("\"GID\": \"*\"", job.Call("GetArrivalData", "handle", "edit", "condition", "ORDNO='" + ordno + "'", "ordno", ordno));
            // Both the arrival and its fee rows are posted with "*" in place of their keys.
            Assert.Contains(Ok, job.Call("SaveArrival", "opstatus", "add", "data", "{\"GID\":\"*\",\"ORDNO\":\"" + ordno + "\",\"REFNO\":\"\",\"ETA\":\"2027-01-05\",\"MARKS\":\"N/M\"}",
                "fee", "[{\"ORDNO\":\"*\",\"FeeName\":\"THC\",\"AmountJpy\":\"20000\"},{\"ORDNO\":\"*\",\"FeeName\":\"DOC\",\"AmountJpy\":\"5000\"}]"));
            // 20000 + 5000 = 25000 shows that both fee rows were stored under this order's ORDNO.
            Assert.Equal(25000m, Convert.ToDecimal(Scalar("SELECT SUM(AMOUNTJPY) FROM op_sub_seaorder_arrivalfee WHERE ORDNO = @p0", ordno)));
            string yard = WebSession.Unique("Y62");
            // A yard is saved on its own, apart from any arrival.
            Assert.Contains(Ok, job.Call("SaveArrivalYard", "opstatus", "add", "data", "{\"GID\":\"*\",\"YARDCODE\":\"" + yard + "\",\"DESCRIP\":\"东京\"}"));
            Assert.Equal(1, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM op_sub_seaorder_arrival_yard WHERE YARDCODE = @p0", yard)));

            // The condition refers to the order table by the alias b and covers both orders'
            // containers.
            string ctns = job.Call("GetCtnStatusList", "condition", "b.MBLNO in ('" + m1 + "','" + m2 + "')", "billtype", "0");
            // Unlike Row, this keeps the array brackets, because CtnOpStatus takes the whole list
            // of containers.
            int at = ctns.IndexOf("[", ctns.IndexOf("\"Data\""));
            // Type 2 is posted with an operation time that becomes part of the stored status text.
            Assert.Contains(Ok, job.Call("CtnOpStatus", "data", ctns.Substring(at, ctns.LastIndexOf("]") - at + 1), "type", "2", "opdatetime", "2026-12-14 10:00"));
            // Each container's CTNSTATUS must equal the exact text: a leading space, "Receipt ON
            // ", then the posted time. Both containers of the two orders are counted, so a status
            // missing on either gives 1 and not 2.
            Assert.Equal(2, Convert.ToInt32(Scalar("SELECT COUNT(*) FROM op_seaorder_ctn c JOIN op_sub_seaorder o ON o.BSNO = c.BSNO WHERE o.MBLNO IN (@p0, @p1) AND c.CTNSTATUS = ' Receipt ON 2026-12-14 10:00'", m1, m2)));
        }

        [Fact]
        public void TheCompanysOrderFeesAreReplacedByTheListSaved()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            // The company fee edit page posts to SaveCompanyFee.
            Assert.Contains("SaveCompanyFee", job.Web.Get("MvcShipping/MsOpSubSeaOrder/CompanyOrderFeeEdit"));
            string fee = WebSession.Unique("订舱费");
            // The reply lists the saved fees, so the unique fee name appears in it.
            Assert.Contains(fee, job.Call("SaveCompanyFee", "fee", "[{\"FEENAME\":\"" + fee + "\",\"UNIT\":\"票\",\"UNITPRICE\":\"150\",\"CURRENCY\":\"RMB\",\"EXCHANGERATE\":\"1\",\"SORT\":\"1\",\"AGENTFEE\":\"1\"}]"));
            // The fee is stored in company_orderfee under its name and unit with the posted unit
            // price.
            Assert.Equal(150m, Convert.ToDecimal(Scalar("SELECT UNITPRICE FROM company_orderfee WHERE FEENAME = @p0 AND UNIT = N'票'", fee)));
        }

        [Fact]
        public void ASeaExportBillWithItsWeightInWordsIsTakenInAsAnImportOrderAndMadeIntoASeaImportBill()
        {
            var job = new MvcJob("MvcShipping/MsOpSubSeaOrder");
            // ImportSeae takes export bill rows that carry their own BSNO, so the test picks the
            // key itself.
            string bsno = Guid.NewGuid().ToString(), mbl = WebSession.Unique("E62M", 16);
            // GROSSWEIGHT is posted as text that includes its unit.
            Assert.Contains(Ok, job.Call("ImportSeae", "data", "[{\"BSNO\":\"" + bsno + "\",\"MBLNO\":\"" + mbl + "\",\"CUSTOMERNAME\":\"客户\",\"GROSSWEIGHT\":\"12KGS\"}]"));
            // The weight is stored unchanged as "12KGS", and the order is marked BILLTYPE 1, which
            // puts it on the import audit list.
            Assert.Equal("12KGS|1", Convert.ToString(Scalar("SELECT GROSSWEIGHT + '|' + CAST(BILLTYPE AS varchar(5)) FROM op_sub_seaorder WHERE BSNO = @p0", bsno)));
            // Row only reads the billtype 0 list, so the billtype 1 list is read here and cut the
            // same way.
            string list = job.Call("GetAuditDataList", "start", "0", "limit", "10", "sort", "", "condition", "MBLNO='" + mbl + "'", "billtype", "1");
            int at = list.IndexOf("{", list.IndexOf("\"Data\""));
            // AddZenmerio, like AddSeae, takes an array of rows together with accdate, op and
            // custservice.
            Assert.Contains(Ok, job.Call("AddZenmerio", "data", "[" + list.Substring(at, list.LastIndexOf("}", list.LastIndexOf("]")) - at + 1) + "]", "accdate", "2026-12", "op", "管理员", "custservice", "管理员"));
            // The sea import bill in op_zenmerio keeps the order's BSNO and its weight text.
            Assert.Equal("12KGS", Convert.ToString(Scalar("SELECT GROSSWEIGHT FROM op_zenmerio WHERE BSNO = @p0", bsno)));
        }

        [Fact]
        public void AWebBookingListedOnWebAuditIsAcceptedAsASeaExportBill()
        {
            var job = new MvcJob("MvcShipping/MsSeaeOrder");
            // The WebAudit page posts to AuditWebOrder, while the Index page carries no form for
            // it.
            Assert.Contains("AuditWebOrder", job.Web.Get("MvcShipping/MsSeaeOrder/WebAudit"));
            Assert.DoesNotContain("AuditWebOrderBillForm", job.Web.Get("MvcShipping/MsSeaeOrder/Index"));
            // The key is also used as the booking's MBLNO.
            string bsno = WebSession.Unique("WB", 20);
            // The booking is inserted directly with a starting BSSTATUS code and a sailing date
            // (ETD).
            WebSession.Execute("INSERT INTO BookingCargoSpace (BSNO, BSDATE, BSSTATUS, FORWARDER, MBLNO, VESSEL, VOYNO, PKGS, KGS, CBM, ETD) VALUES (@p0, '2026-12-01', 'CI20150711000002', 'FWD', @p0, 'MSC', 'V1', 10, 120, 3, '2026-12-20')", bsno);
            string list = job.Call("GetWebDataList", "start", "0", "limit", "10", "sort", "", "condition", "B.BSNO='" + bsno + "'");
            // This list puts its rows under "rows" and not "Data", so the search key differs from
            // Row's.
            int at = list.IndexOf("{", list.IndexOf("\"rows\""));
            // AuditWebOrder takes a single object and not an array.
            Assert.Contains(Ok, job.Call("AuditWebOrder", "data", list.Substring(at, list.LastIndexOf("}", list.LastIndexOf("]")) - at + 1), "accdate", "2026-12", "op", "管理员", "custservice", "管理员"));
            // The accepted booking becomes an op_seae bill with the same BSNO, the posted operator
            // and ORDERTYPE 网上订舱.
            Assert.Equal("网上订舱", Convert.ToString(Scalar("SELECT ORDERTYPE FROM op_seae WHERE BSNO = @p0 AND OP = N'管理员'", bsno)));
            // Accepting the booking moves its BSSTATUS from the starting code to another code.
            Assert.Equal("CI20150711000006", Convert.ToString(Scalar("SELECT BSSTATUS FROM BookingCargoSpace WHERE BSNO = @p0", bsno)));
            // a booking with no sailing date yet is accepted too
            string undated = WebSession.Unique("WB", 20);
            // This insert leaves out ETD, so the booking's sailing date is null.
            WebSession.Execute("INSERT INTO BookingCargoSpace (BSNO, BSDATE, BSSTATUS, FORWARDER, MBLNO, VESSEL, VOYNO, PKGS, KGS, CBM) VALUES (@p0, '2026-12-01', 'CI20150711000002', 'FWD', @p0, 'MSC', 'V1', 10, 120, 3)", undated);
            list = job.Call("GetWebDataList", "start", "0", "limit", "10", "sort", "", "condition", "B.BSNO='" + undated + "'");
            at = list.IndexOf("{", list.IndexOf("\"rows\""));
            // Success here shows that a null sailing date does not stop the acceptance.
            Assert.Contains(Ok, job.Call("AuditWebOrder", "data", list.Substring(at, list.LastIndexOf("}", list.LastIndexOf("]")) - at + 1), "accdate", "2026-12", "op", "管理员", "custservice", "管理员"));
        }
    }
}
