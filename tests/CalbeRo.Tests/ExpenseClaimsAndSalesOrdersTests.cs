/*
 * Runs OA expense claims and Import sales orders through their controllers with MvcJob and checks
 * both the JSON answers and the table rows. Tag gives each test a random J4 value, used as the
 * claim's BXNO or as the sales contract, and every lookup filters on it. SaveSale adds one order
 * for a contract with a single line of 10 × 5 = 50. The sales tests then check its numbering, the
 * audit through SetSaleStatus, the delete, and the refusal to unlock once a delivery exists.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>OA's expense claims and Import's sales orders, each reached from its menu entry.</summary>
    public class ExpenseClaimsAndSalesOrdersTests
    {
        static string Tag()
        {
            // Next(1000000) gives 0 to 999999, so a tag is J4 plus up to six digits.
            return "J4" + new Random().Next(1000000);
        }

        [Fact]
        public void ExpenseClaimGetsItsBillNumberWithItsPaymentRowsAndIsDeleted()
        {
            var job = new MvcJob("OA/Baoxiao");
            string tag = Tag();
            // BXGID is empty on add, and the one payment row carries an empty BXGID too; the
            // server fills in the claim's id.
            string saved = job.Call("Save", "opstatus", "add",
                "data", "{\"BXGID\":\"\",\"COMPANY\":\"DEMO\",\"DEPTNAME\":\"IT\",\"BXNO\":\"" + tag + "\",\"REMARK\":\"出差\",\"AMOUNT\":\"120\"}",
                "FeeBody", "[]", "FeeDelBody", "[]", "PayDelbody", "[]", "feeUnUnionBody", "[]",
                "Paybody", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"BXGID\":\"\",\"AMOUNT\":\"50\"}]");
            Assert.Contains("\"Success\": true", saved);
            // The expected id is BX followed by the year and month of DateTime.Now in yyyyMM form.
            Assert.Contains("\"BXGID\": \"BX" + DateTime.Now.ToString("yyyyMM"), saved);
            Assert.Contains("\"CREATEUSER\": \"管理员\"", saved);
            // The claim's BXGID is read from the table by its tag rather than parsed from the
            // answer.
            string bxgid = (string)WebSession.Scalar("SELECT BXGID FROM OA_Baoxiao WHERE BXNO = @p0", tag);

            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BXNO='" + tag + "'");
            Assert.Contains("\"totalProperty\": 1", list);
            // A claim with an unpaid payment row lists ISPAYED as 否.
            Assert.Contains("\"ISPAYED\": \"否\"", list);
            string pays = job.Call("GetPayList", "BXGID", bxgid);
            Assert.Contains("\"totalProperty\": 1", pays);
            // Only the start of the amount is matched, so the decimals it is formatted with do not
            // matter.
            Assert.Contains("\"AMOUNT\": \"50", pays);

            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"BXGID\":\"" + bxgid + "\"}", "USERID", "U0000000-0000-0000-0000-000000000001"));
            Assert.Contains("\"totalProperty\": 0", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BXNO='" + tag + "'"));
        }

        /// <summary>
        /// Adds an order under the contract with one line. The server appends a sequence to
        /// SALESNO, -01 for the first and -02 for the second, as the next test checks.
        /// </summary>
        static string SaveSale(MvcJob job, string contract)
        {
            return job.Call("Save", "opstatus", "add",
                "data", "{\"SALESNO\":\"" + contract + "\",\"CUSTOMERNAME\":\"宁波客户\",\"CURRENCY\":\"USD\",\"EXCHANGERATE\":\"7\"}",
                "SaleDetailList", "[{\"GID\":\"" + Guid.NewGuid() + "\",\"SALESNO\":\"\",\"WEIGHT\":\"10\",\"PRICE\":\"5\",\"AMOUNT\":\"50\"}]",
                "chfeebody", "[]", "chfeedelbody", "[]");
        }

        [Fact]
        public void SalesOrderIsNumberedAfterItsContractAuditedAndDeletedWithItsLines()
        {
            var job = new MvcJob("Import/ImportSales");
            string contract = Tag();
            Assert.Contains("\"SALESNO\": \"" + contract + "-01\"", SaveSale(job, contract));
            Assert.Contains("\"SALESNO\": \"" + contract + "-02\"", SaveSale(job, contract));
            string salesno = contract + "-02";

            string lines = job.Call("GetDetailList", "start", "0", "limit", "20", "sort", "", "condition", "s.SALESNO='" + salesno + "'");
            Assert.Contains("\"TotalCount\": 1", lines);
            // The line shows the header's exchange rate 7 with four decimals.
            Assert.Contains("\"EXCHANGERATE\": \"7.0000\"", lines);

            // SALESTATUS 1 audits the order, and the list then shows both MAINSTATE and SALESTATUS
            // as 1.
            Assert.Contains("\"Success\": true", job.Call("SetSaleStatus", "SALESNO", salesno, "SALESTATUS", "1"));
            string audited = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "SALESNO='" + salesno + "'");
            Assert.Contains("\"MAINSTATE\": \"1\"", audited);
            Assert.Contains("\"SALESTATUS\": \"1\"", audited);

            string gid = (string)WebSession.Scalar("SELECT GID FROM Import_Sales WHERE SALESNO = @p0", salesno);
            // Deleting the order removes its lines too, so GetDetailList finds none.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"GID\":\"" + gid + "\",\"SALESNO\":\"" + salesno + "\"}"));
            Assert.Contains("\"TotalCount\": 0", job.Call("GetDetailList", "start", "0", "limit", "20", "sort", "", "condition", "s.SALESNO='" + salesno + "'"));
        }

        [Fact]
        public void ASaleWithADeliveryMayNotBeUnlocked()
        {
            var job = new MvcJob("Import/ImportSales");
            string contract = Tag(), salesno = contract + "-01";
            SaveSale(job, contract);
            job.Call("SetSaleStatus", "SALESNO", salesno, "SALESTATUS", "1");
            // A delivery line for the order, inserted directly, is what blocks unlocking.
            WebSession.Execute("INSERT INTO Import_Deliverydetail (GID, DELIVERYNO, SALESNO, WEIGHT) VALUES (@p0, @p1, @p2, 4)", Guid.NewGuid().ToString(), contract + "-D", salesno);

            // Unlocking is SALESTATUS 0; it is refused with the message below and the order stays
            // at 1.
            string refused = job.Call("SetSaleStatus", "SALESNO", salesno, "SALESTATUS", "0");
            Assert.Contains("\"Success\": false", refused);
            Assert.Contains("已经进行出库操作，不能解锁", refused);
            Assert.Contains("\"SALESTATUS\": \"1\"", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "SALESNO='" + salesno + "'"));
        }
    }
}
