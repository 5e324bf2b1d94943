using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Account's pay application list: each request with the settlements it went into.</summary>
    public class AccountR2Tests
    {
        const string User = "U0000000-0000-0000-0000-000000000001";
        const string Company = "C0000000-0000-0000-0000-000000000001";

        static void AddRequest(string payno, string stlno)
        {
            WebSession.Execute("DELETE FROM ch_fee_payapplication WHERE BILLNO = @p0", payno);
            WebSession.Execute("DELETE FROM ch_fee_do_payapplication WHERE PAYBILLNO = @p0", payno);
            WebSession.Execute("DELETE FROM ch_fee_Settlement WHERE BILLNO = @p0", stlno);
            WebSession.Execute("INSERT INTO ch_fee_payapplication (GID, BILLNO, BILLSTATUS, CUSTOMERNAME, CURR, AMOUNTRMB, AMOUNTUSD, APPLICANT, APPLYTIME, COMPANYID) VALUES (NEWID(), @p0, 0, N'R2客户', 'RMB', 500, 0, @p1, GETDATE(), @p2)",
                payno, User, Company);
            WebSession.Execute("INSERT INTO ch_fee_Settlement (GID, BILLNO, CUSTOMERNAME, BILLSTATUS, COMPANYID, ISDELETE) VALUES (NEWID(), @p0, N'R2客户', 0, @p1, 0)",
                stlno, Company);
            WebSession.Execute("INSERT INTO ch_fee_do_payapplication (GID, BILLNO, PAYBILLNO, CREATETIME, PAYDOAMOUNT) VALUES (NEWID(), @p0, @p1, GETDATE(), 500)",
                stlno, payno);
        }

        [Fact]
        public void PayApplicationListShowsTheSettlementsOfEachRequest()
        {
            AddRequest("R2PAY0001", "R2STL0001");
            var job = new MvcJob("Account/Chfee_payapplication");
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BILLNO='R2PAY0001'");
            Assert.Contains("\"BILLNO\": \"R2PAY0001\"", list);
            Assert.Contains("\"BALBILLNO\": \"R2STL0001\"", list);
        }
    }
}
