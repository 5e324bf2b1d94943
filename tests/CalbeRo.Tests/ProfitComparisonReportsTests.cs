using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>
    /// The profit share report (MsRptOpProfitPerCent): the bills listed under a summary's figure keep, as
    /// the summary does, to the bills of the user's data range, and their totals are the summary's.
    /// </summary>
    public class ProfitComparisonReportsTests
    {
        const string Demo = "C0000000-0000-0000-0000-000000000001", PerCent = "MvcShipping/MsRptOpProfitPerCent/";

        /// <summary>A sea export bill of the company given with a receivable fee in RMB.</summary>
        static void Bill(string corp, string mbl, string lane, string sale, int fee)
        {
            string bsno = WebSession.Unique("PC", 20);
            WebSession.Execute("INSERT INTO op_seae (BSNO, MBLNO, CUSTOMERNAME, LANE, SALE, BSDATE, CORPID) VALUES (@p0, @p1, N'测试客户', @p2, @p3, '2025-03-10', @p4)", bsno, mbl, lane, sale, corp);
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, Amount, Currency, ExChangerate, FeeStatus) VALUES (@p0, @p1, 1, N'运费', @p2, 'RMB', 1, 1)", Guid.NewGuid().ToString(), bsno, fee);
        }

        /// <summary>A user of DEMO who sees his company's bills in the profit share report.</summary>
        static WebSession CompanyUser()
        {
            return BillFormsListsAndViewsTests.UserWithoutDepartment(WebSession.Unique("pc", 6), "modProfitpercentRange", 1, 1);
        }

        static string Sums(WebSession web, string objname, string condition)
        {
            return web.Post(PerCent + "SumListData", new Dictionary<string, string> { { "start", "0" }, { "limit", "20" }, { "condition", condition }, { "sort", "" },
                { "printstr", "" }, { "objname", objname }, { "sumfieldtype", "利润" } });
        }

        [Fact]
        public void ALanesBillsListedUnderItsProfitAreThoseOfTheUsersCompany()
        {
            var web = CompanyUser();
            string lane = WebSession.Unique("航线"), first = WebSession.Unique("MB"), second = WebSession.Unique("MB"), other = WebSession.Unique("MB");
            Bill(Demo, first, lane, "管理员", 500);
            Bill(Demo, second, lane, "管理员", 300);
            Bill(WebSession.Unique("CORP"), other, lane, "管理员", 9000);
            // the lane's profit in the summary: his company's two bills
            Assert.Matches("\"OBJNUM\": 800\\b", Sums(web, "B.LANE", "B.LANE='" + lane + "'"));
            // the bills under it: the same two, with the same total
            string bills = web.Post(PerCent + "GetCompareLaneGainInfo", new Dictionary<string, string> { { "objName", lane } });
            Assert.Contains("MBLNO:\"" + first + "\"", bills);
            Assert.Contains("MBLNO:\"" + second + "\"", bills);
            Assert.DoesNotContain(other, bills);
            Assert.Contains("SUMTTLAMOUNT:\"800.00\"", bills);
        }

        [Fact]
        public void ASalesmansBillsListedUnderHisProfitAreThoseOfTheUsersCompany()
        {
            var web = CompanyUser();
            string sale = WebSession.Unique("业务"), first = WebSession.Unique("MB"), second = WebSession.Unique("MB"), other = WebSession.Unique("MB");
            Bill(Demo, first, "", sale, 200);
            Bill(Demo, second, "", sale, 300);
            Bill(WebSession.Unique("CORP"), other, "", sale, 7000);
            Assert.Matches("\"OBJNUM\": 500\\b", Sums(web, "B.SALE", "B.SALE='" + sale + "'"));
            string bills = web.Post(PerCent + "GetCompareSaleGainInfo", new Dictionary<string, string> { { "objName", sale } });
            Assert.Contains("MBLNO:\"" + first + "\"", bills);
            Assert.Contains("MBLNO:\"" + second + "\"", bills);
            Assert.DoesNotContain(other, bills);
            Assert.Contains("SUMTTLAMOUNT:\"500.00\"", bills);
        }
    }
}
