/*
 * Drives the month-close and management-fee controllers through MvcJob calls, with rows set up and
 * checked by raw SQL through WebSession. Each test seeds Period, sys_param_set or ch_custbalance
 * rows, calls an action such as GetNowPeriod or Save, and matches text in the JSON it gets back.
 * Tests that leave rows behind remove them in finally blocks. The first test instead deletes
 * before it inserts and ends with its own undo step. AddFee is shared by the two fee tests and
 * returns the GL bill number that Save reports. The last test posts from a session that never
 * signed in.
 */
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Account's month close: the period that comes next, and undoing the last close.</summary>
    public class AccountTests
    {
        /// <summary>
        /// Company id written into the seeded Period rows. The next-period checks below expect
        /// GetNowPeriod to follow this company's last closed period and to ignore rows of any other
        /// company.
        /// </summary>
        const string Company = "C0000000-0000-0000-0000-000000000001";

        [Fact]
        public void NextPeriodFollowsTheLastClosedOneAndUndoingTheCloseRemovesIt()
        {
            // MvcJob is bound to the controller path, so each Call below names only the action and
            // its name/value parameters.
            var job = new MvcJob("Account/ChMonthClose");
            // Deletes first, so a row left by an earlier run cannot clash with the INSERT that
            // follows.
            WebSession.Scalar("DELETE FROM Period WHERE PERIOD = '2031-05'");
            // Seeds May 2031 as closed (CLOSED '1'), making it the latest closed period that the
            // next call builds on.
            WebSession.Scalar("INSERT INTO Period (PERIOD, PYEAR, PMONTH, FDAY, TDAY, CLOSED, COMPANYID) VALUES ('2031-05', 2031, 5, '2031-05-01', '2031-05-31', '1', '" + Company + "')");

            // An empty condition asks for the period after the last closed one.
            string next = job.Call("GetNowPeriod", "condition", "");
            // Worked example: closed 2031-05 gives next period 2031-06, running from 06-01 to
            // 06-30 because June has 30 days. CLOSEPERIOD names the month just closed.
            Assert.Contains("\"PERIOD\": \"2031-06\"", next);
            Assert.Contains("\"FDAY\": \"2031-06-01\"", next);
            Assert.Contains("\"TDAY\": \"2031-06-30\"", next);
            Assert.Contains("\"CLOSEPERIOD\": \"2031-05\"", next);

            // type -1 undoes a close. Posting the open period 2031-06 is expected to remove the
            // closed 2031-05 row, as the count below checks.
            string undone = job.Call("Save", "type", "-1",
                "data", "{\"PERIOD\":\"2031-06\",\"PYEAR\":2031,\"PMONTH\":6,\"FDAY\":\"2031-06-01\",\"TDAY\":\"2031-06-30\",\"COMPANYID\":\"" + Company + "\"}");
            Assert.Contains("\"Success\": true", undone);
            // Counted straight from the table rather than trusted from the response.
            Assert.Equal(0, System.Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Period WHERE PERIOD = '2031-05'")));
            // With 2031-05 gone, nothing leads to 2031-06, so the answer must not mention it at
            // all.
            Assert.DoesNotContain("2031-06", job.Call("GetNowPeriod", "condition", ""));
        }

        [Fact]
        public void TheNextPeriodOfAConditionNamingTwoPeriodsFollowsTheCompanysOwn()
        {
            var job = new MvcJob("Account/ChMonthClose");
            // A random company id, so the 2038-02 row belongs to a company other than Company.
            string other = System.Guid.NewGuid().ToString();
            WebSession.Scalar("DELETE FROM Period WHERE PERIOD IN ('2038-01', '2038-02')");
            WebSession.Scalar("INSERT INTO Period (PERIOD, PYEAR, PMONTH, FDAY, TDAY, CLOSED, COMPANYID) VALUES ('2038-01', 2038, 1, '2038-01-01', '2038-01-31', '1', '" + Company + "')");
            // Only the other company closed 2038-02. The own company's latest closed period is
            // 2038-01.
            WebSession.Scalar("INSERT INTO Period (PERIOD, PYEAR, PMONTH, FDAY, TDAY, CLOSED, COMPANYID) VALUES ('2038-02', 2038, 2, '2038-02-01', '2038-02-28', '1', '" + other + "')");
            try
            {
                // The condition's OR names both periods. The expected next period 2038-02 is the
                // one after the company's own 2038-01, so the other company's closed 2038-02 must
                // not be read as the last close. If it were, the answer would be 2038-03.
                Assert.Contains("\"PERIOD\": \"2038-02\"", job.Call("GetNowPeriod", "condition", "PERIOD='2038-01' or PERIOD='2038-02'"));
            }
            finally
            {
                // Cleanup runs even when the assertion fails, so later runs see neither row.
                WebSession.Scalar("DELETE FROM Period WHERE PERIOD IN ('2038-01', '2038-02')");
            }
        }

        [Fact]
        public void AFebruaryPeriodEndsOnItsLastDayWhenTheMonthIsClosedOnThe31st()
        {
            var job = new MvcJob("Account/ChMonthClose");
            // GID of the parameter row, so the finally block deletes exactly this row and no other
            // MONTHCLOSEDATE setting.
            string param = System.Guid.NewGuid().ToString();
            WebSession.Scalar("DELETE FROM Period WHERE PERIOD = '2035-01'");
            WebSession.Scalar("INSERT INTO Period (PERIOD, PYEAR, PMONTH, FDAY, TDAY, CLOSED, COMPANYID) VALUES ('2035-01', 2035, 1, '2035-01-01', '2035-01-31', '1', '" + Company + "')");
            // MONTHCLOSEDATE 31 sets month end on the 31st, a day February does not have.
            WebSession.Scalar("INSERT INTO sys_param_set (GID, PARAMNAME, PARAMVALUE) VALUES ('" + param + "', 'MONTHCLOSEDATE', '31')");
            try
            {
                // Worked example: closed 2035-01, so the next period is 2035-02. A closing day of
                // 31 would overrun February, so TDAY is expected to fall on 2035-02-28, as 2035 is
                // not a leap year.
                Assert.Contains("\"TDAY\": \"2035-02-28\"", job.Call("GetNowPeriod", "condition", ""));
            }
            finally
            {
                WebSession.Scalar("DELETE FROM sys_param_set WHERE GID = '" + param + "'");
                WebSession.Scalar("DELETE FROM Period WHERE PERIOD = '2035-01'");
            }
        }

        [Fact]
        public void ClosingAMonthKeepsOtherCompaniesBalancesAndASecondCloseOfItFails()
        {
            var job = new MvcJob("Account/ChMonthClose");
            // Another company's id. Its balance row must survive the close of Company's month.
            string other = System.Guid.NewGuid().ToString();
            // The same period JSON is posted for both closes, so the second close repeats the
            // first exactly.
            string period = "{\"PERIOD\":\"2035-02\",\"PYEAR\":2035,\"PMONTH\":2,\"FDAY\":\"2035-02-01\",\"TDAY\":\"2035-02-28\",\"COMPANYID\":\"" + Company + "\"}";
            // Clears a leftover 2035-02 period so the first close starts from no closed row.
            WebSession.Scalar("DELETE FROM Period WHERE PERIOD = '2035-02'");
            // A 2035-02 customer balance owned by the other company (CORPID). CUSTOMERNAME reuses
            // the id only to be distinct.
            WebSession.Scalar("INSERT INTO ch_custbalance (YEAR, MONTH, CORPID, CUSTOMERNAME, MONTHDRBAL) VALUES (2035, 2, '" + other + "', '" + other + "', 100)");
            try
            {
                // type 1 closes the month described in the JSON.
                Assert.Contains("\"Success\": true", job.Call("Save", "type", "1", "data", period));
                // Counted right after the first close and before the second save.
                string kept = System.Convert.ToString(WebSession.Scalar("SELECT COUNT(*) FROM ch_custbalance WHERE CORPID = '" + other + "'"));
                string again = job.Call("Save", "type", "1", "data", period);
                // One combined assertion. "1 False" means the other company's balance row is still
                // there (COUNT gives "1") and the repeated close did not report success (bool
                // prints "False").
                Assert.Equal("1 False", kept + " " + again.Contains("\"Success\": true"));
            }
            finally
            {
                WebSession.Scalar("DELETE FROM Period WHERE PERIOD = '2035-02'");
                // Removes every 2035 balance row, whichever company owns it.
                WebSession.Scalar("DELETE FROM ch_custbalance WHERE YEAR = 2035");
            }
        }

        /// <summary>
        /// Saves a new management fee with one body row whose gid is the caller's row id, asserts
        /// success and returns the new bill number parsed from the answer. Feeid is posted empty in
        /// both header and row, so the number is the one the server gives. The regex takes GL
        /// followed by digits. Without a match, Groups[1].Value is an empty string.
        /// </summary>
        static string AddFee(MvcJob job, string row)
        {
            // opstatus "add" together with an empty FeeDelBody posts a new bill with nothing to
            // delete. AMOUNT 350 is sent as text in both header and row.
            string saved = job.Call("Save", "opstatus", "add",
                "data", "{\"Feeid\":\"\",\"FEETYPE\":\"2\",\"AMOUNT\":\"350\",\"CREATEDATE\":\"2026-12-13\",\"FEEDATE\":\"2026-12-13\",\"ACCDATE\":\"2026-12\",\"FEESTATUS\":\"1\",\"CURRENCY\":\"RMB\",\"EXCHANGERATE\":\"1\"}",
                "FeeBody", "[{\"gid\":\"" + row + "\",\"Feeid\":\"\",\"FEENAME\":\"办公费\",\"AMOUNT\":\"350\"}]", "FeeDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            // The answer's JSON puts a space after the colon, which the pattern expects.
            return System.Text.RegularExpressions.Regex.Match(saved, "\"Feeid\": \"(GL\\d+)\"").Groups[1].Value;
        }

        [Fact]
        public void ManagementFeeGetsItsBillNumberWithItsRowsAndIsDeletedWithThem()
        {
            var job = new MvcJob("Account/Chfee_management");
            string row = System.Guid.NewGuid().ToString();
            string feeid = AddFee(job, row);
            // Expected prefix: GL plus the current year and month (yyyyMM) taken from the clock
            // when the test runs, not from the posted FEEDATE or ACCDATE.
            Assert.StartsWith("GL" + System.DateTime.Now.ToString("yyyyMM"), feeid);

            // The list reports AMOUNT with four decimals (350 becomes 350.0000), so the match is
            // on that exact text.
            Assert.Contains("\"AMOUNT\": \"350.0000\"", job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "Feeid='" + feeid + "'"));
            Assert.Contains("\"FEEDATE\": \"2026-12-13\"", job.Call("GetData", "handle", "edit", "condition", "Feeid='" + feeid + "'"));
            // GetFeeList returns the body rows, each keeping the gid the caller chose and the fee
            // name.
            string rows = job.Call("GetFeeList", "condition", "Feeid='" + feeid + "'");
            Assert.Contains("\"gid\": \"" + row + "\"", rows);
            Assert.Contains("办公费", rows);

            // Delete takes the bill id in a JSON object. The empty USERID still succeeds.
            Assert.Contains("\"Success\": true", job.Call("Delete", "data", "{\"Feeid\":\"" + feeid + "\"}", "USERID", ""));
            // The body rows in ch_fee_mbody must go with the bill.
            Assert.Equal(0, System.Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_mbody WHERE Feeid = '" + feeid + "'")));
        }

        [Fact]
        public void AFeeIsApprovedOnlyAfterItWasSubmitted()
        {
            var job = new MvcJob("Account/Chfee_management");
            // The fee list is a JSON array of bill ids, the form AccountAudit/Audit takes in
            // chfeelist.
            string fee = "[{\"Feeid\":\"" + AddFee(job, System.Guid.NewGuid().ToString()) + "\"}]";
            var web = job.Web;
            // Posts one status change for the same fee. Each call changes or is refused from the
            // state the previous call left, so the calls below must run in this order.
            System.Func<string, string> audit = status => web.Post("Account/AccountAudit/Audit",
                new Dictionary<string, string> { { "newStatus", status }, { "chfeelist", fee } });

            // Status "0" (approve) on a fee still in entry state is refused. The message says the
            // operation is allowed only in the 'submitted for audit' state.
            string refused = audit("0");
            Assert.Contains("\"Success\": false", refused);
            Assert.Contains("只有在‘提交审核’状态下才能进行此操作", refused);
            // Status "2" submits, and Data names the new state 提交审核 (submitted for audit).
            Assert.Contains("\"Data\": \"提交审核\"", audit("2"));
            // Approval is accepted once the fee is submitted. Data then reads 审核通过 (approved).
            Assert.Contains("\"Data\": \"审核通过\"", audit("0"));
            // Submitting again after approval is refused: only fees in entry or rejected state may
            // be submitted.
            Assert.Contains("只有在'录入状态'和'驳回提交'状态下才能提交审核操作", audit("2"));
        }

        [Fact]
        public void AnExpiredSessionMayNotCloseTheMonth()
        {
            // A new WebSession that never signed in. The close is refused with the login-timeout
            // message before any period is touched.
            string answer = new WebSession().Post("Account/ChMonthClose/Save", new Dictionary<string, string> {
                { "type", "1" }, { "data", "{\"PERIOD\":\"2031-06\",\"PYEAR\":2031,\"PMONTH\":6}" } });
            Assert.Contains("\"Success\": false", answer);
            Assert.Contains("登录超时，请退出系统重新登录！", answer);
        }
    }
}
