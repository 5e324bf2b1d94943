/*
 * Tests drive MVC controllers through MvcJob, naming an action and then alternating form field
 * names and values, and check the JSON text it answers, whose fields print as "NAME": value. Fixed
 * bill numbers are used instead of unique ones. So each test first deletes the rows those numbers
 * could have left behind and then inserts its own. The lists are expected to join in data from
 * other tables: settlement numbers through the link table, and a bill's numbers through its BSNO.
 */
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Account's pay application list: each request with the settlements it went into; OA's
    /// loans with the business bill they were drawn for.</summary>
    public class PayApplicationsAndLoansTests
    {
        /// <summary>
        /// User and company ids written into every inserted row and into the saved loan.
        /// </summary>
        const string User = "U0000000-0000-0000-0000-000000000001";
        const string Company = "C0000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Builds one pay request linked to one settlement: the link row in
        /// ch_fee_do_payapplication carries the settlement number as BILLNO and the request number
        /// as PAYBILLNO, with 500 matching the request's AMOUNTRMB.
        /// </summary>
        static void AddRequest(string payno, string stlno)
        {
            // The three deletes clear leftovers of these fixed numbers, so a rerun still finds
            // exactly one request, settlement and link.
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
            // condition is a where clause on the request's BILLNO; start and limit ask for the
            // first 20 rows.
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "BILLNO='R2PAY0001'");
            Assert.Contains("\"BILLNO\": \"R2PAY0001\"", list);
            // BALBILLNO holds the settlement number, reached through the link row.
            Assert.Contains("\"BALBILLNO\": \"R2STL0001\"", list);
        }
    
        [Fact]
        public void LoanIsListedWithTheBlNoAndJobNoOfItsBill()
        {
            WebSession.Execute("DELETE FROM op_seae WHERE BSNO = @p0", "R2BS0001");
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, CUSTOMERNAME, CORPID) VALUES (@p0, @p1, @p2, N'R2客户', @p3)",
                "R2BS0001", "R2JOB0001", "R2MBL0001", Company);
            var job = new MvcJob("OA/Jiekuan");
            // Saving with opstatus add and an empty GID creates a new loan for bill R2BS0001, with
            // no cheque rows added or deleted.
            string saved = job.Call("Save", "opstatus", "add",
                "data", "{\"GID\":\"\",\"ENTEROPERATOR\":\"" + User + "\",\"ENTERDATE\":\"2026-12-13\",\"COMPANYID\":\"" + Company + "\",\"AMOUNT\":\"800\",\"BSNO\":\"R2BS0001\",\"JKSTATUS\":\"0\",\"REMARK\":\"R2\"}",
                "CHEQUEBody", "[]", "CHEQUEDelBody", "[]");
            Assert.Contains("\"Success\": true", saved);
            // The alias jk is the loan table; MBLNO and CUSTNO come from the op_seae bill matched
            // by BSNO.
            string list = job.Call("GetDataList", "start", "0", "limit", "20", "sort", "", "condition", "jk.BSNO='R2BS0001'");
            Assert.Contains("\"MBLNO\": \"R2MBL0001\"", list);
            Assert.Contains("\"CUSTNO\": \"R2JOB0001\"", list);
        }
    
        [Fact]
        public void PayApplicationFeePickerShowsEachFeeWithItsBill()
        {
            WebSession.Execute("DELETE FROM op_seae WHERE BSNO = @p0", "R2BS0002");
            WebSession.Execute("DELETE FROM ch_fee WHERE BSNO = @p0", "R2BS0002");
            // the user sees the fees of the bills he works on (OP): his own range, as he has no other
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, CUSTOMERNAME, CORPID, OP) VALUES (@p0, @p1, @p2, N'R2客户', @p3, N'管理员')",
                "R2BS0002", "R2JOB0002", "R2MBL0002", Company);
            // A fee of type 2 on the bill for 300, with SETTLEMENT 100.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, AMOUNT, SETTLEMENT, CURRENCY, EXCHANGERATE, FEESTATUS) VALUES (NEWID(), @p0, 2, N'海运费', N'R2船东', 300, 100, 'RMB', 1, 0)",
                "R2BS0002");
            var job = new MvcJob("Account/Chfee_payapplication");
            string fees = job.Call("GetFeeDataList", "start", "0", "limit", "20", "sort", "", "condition", "f.BSNO='R2BS0002'");
            Assert.Contains("\"MBLNO\": \"R2MBL0002\"", fees);
            // OPLBNAME is the business type label the list gives op_seae bills.
            Assert.Contains("\"OPLBNAME\": \"海运出口\"", fees);
            Assert.Contains("R2船东", fees);
        }
    }
}
