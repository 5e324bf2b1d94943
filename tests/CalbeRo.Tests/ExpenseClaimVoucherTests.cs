/*
 * Saves an expense claim through OA/Baoxiao, then asks TruckMng/Baoxiao to build its voucher and
 * expects a refusal. The claim's BXGID is looked up by its random BXNO tag and sent as feesql,
 * quoted and in parentheses. The voucher call must answer Success false with the 没有设置项目编号 message,
 * so it reads the voucher settings before it writes anything.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>An expense claim's voucher (TruckMng/Baoxiao's CreateVoucher): the voucher settings it reads.</summary>
    public class ExpenseClaimVoucherTests
    {
        [Fact]
        public void ClaimsVoucherReadsTheVoucherSettingsAndAnswersItsOwnCheck()
        {
            var bx = new MvcJob("OA/Baoxiao");
            string tag = "JL" + new Random().Next(1000000);
            Assert.Contains("\"Success\": true", bx.Call("Save", "opstatus", "add",
                "data", "{\"BXGID\":\"\",\"DEPTNAME\":\"操作部\",\"BXNO\":\"" + tag + "\",\"AMOUNT\":\"100\"}",
                "FeeBody", "[{\"FeeName\":\"油费\",\"Amount\":\"100\",\"Currency\":\"RMB\",\"Reason\":\"成本\"}]",
                "FeeDelBody", "[]", "Paybody", "[]", "PayDelbody", "[]", "feeUnUnionBody", "[]"));
            string bxgid = (string)WebSession.Scalar("SELECT BXGID FROM OA_Baoxiao WHERE BXNO = @p0", tag);

            var voucher = new MvcJob("TruckMng/Baoxiao");
            string answer = voucher.Call("CreateVoucher", "VoucherDate", "2026-12-14", "UsdExrate", "7", "User", "", "useRate", "1",
                "feesql", "('" + bxgid + "')", "DEPTGID", "D0000000-0000-0000-0000-000000000001", "zhaiyao", "报销");
            Assert.Contains("\"Success\": false", answer);
            Assert.Contains("没有设置项目编号", answer);
        }
    }
}
