using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Account's month close: the period that comes next, and undoing the last close.</summary>
    public class AccountTests
    {
        const string Company = "C0000000-0000-0000-0000-000000000001";

        [Fact]
        public void NextPeriodFollowsTheLastClosedOneAndUndoingTheCloseRemovesIt()
        {
            var job = new MvcJob("Account/ChMonthClose");
            WebSession.Scalar("DELETE FROM Period WHERE PERIOD = '2031-05'");
            WebSession.Scalar("INSERT INTO Period (PERIOD, PYEAR, PMONTH, FDAY, TDAY, CLOSED, COMPANYID) VALUES ('2031-05', 2031, 5, '2031-05-01', '2031-05-31', '1', '" + Company + "')");

            string next = job.Call("GetNowPeriod", "condition", "");
            Assert.Contains("\"PERIOD\": \"2031-06\"", next);
            Assert.Contains("\"FDAY\": \"2031-06-01\"", next);
            Assert.Contains("\"TDAY\": \"2031-06-30\"", next);
            Assert.Contains("\"CLOSEPERIOD\": \"2031-05\"", next);

            string undone = job.Call("Save", "type", "-1",
                "data", "{\"PERIOD\":\"2031-06\",\"PYEAR\":2031,\"PMONTH\":6,\"FDAY\":\"2031-06-01\",\"TDAY\":\"2031-06-30\",\"COMPANYID\":\"" + Company + "\"}");
            Assert.Contains("\"Success\": true", undone);
            Assert.Equal(0, System.Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM Period WHERE PERIOD = '2031-05'")));
            Assert.DoesNotContain("2031-06", job.Call("GetNowPeriod", "condition", ""));
        }

        [Fact]
        public void AnExpiredSessionMayNotCloseTheMonth()
        {
            string answer = new WebSession().Post("Account/ChMonthClose/Save", new Dictionary<string, string> {
                { "type", "1" }, { "data", "{\"PERIOD\":\"2031-06\",\"PYEAR\":2031,\"PMONTH\":6}" } });
            Assert.Contains("\"Success\": false", answer);
            Assert.Contains("登录超时，请退出系统重新登录！", answer);
        }
    }
}
