using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A fee's change request (issue 47): asked for, approved under the seeded fee-change flow, and reported.</summary>
    public class FmTests
    {
        [Fact]
        public void AnApprovedFeeChangeTakesItsNewAmountAndIsReported()
        {
            var audit = new MvcJob("Account/Chfee_Audit");
            string bsno = WebSession.Unique("FM"), fee = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeStatus, FeeName, CustomerName, Unit, UnitPrice, Quantity, Amount, Currency, ExChangerate) VALUES (@p0, @p1, 1, 0, N'海运费', N'测试客户', N'票', 100, 2, 200, 'RMB', 1)", fee, bsno);
            Func<int, string> json = amount => "{\"GId\":\"" + fee + "\",\"BsNo\":\"" + bsno + "\",\"FeeType\":1,\"FeeName\":\"海运费\",\"CustomerName\":\"测试客户\",\"Unit\":\"票\",\"UnitPrice\":" + amount / 2 + ",\"Quantity\":2,\"Amount\":" + amount + ",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Reason\":\"改价\"}";
            Assert.Contains("申请修改成功", audit.Call("ShenModify", "data", json(240), "olddata", json(200), "optype", "op_Seae"));
            Assert.Equal(3, Convert.ToInt32(WebSession.Scalar("SELECT FeeStatus FROM ch_fee WHERE GId = @p0", fee)));
            Assert.Contains("批准申请成功", audit.Call("AuditShen", "optype", "op_seae", "bill", fee, "Feestatus", "3", "bsno", bsno));
            Assert.Equal(240m, Convert.ToDecimal(WebSession.Scalar("SELECT Amount FROM ch_fee WHERE GId = @p0 AND FeeStatus = 0", fee)));
            Assert.Contains("\"APPLYTYPEREF\": \"申请修改\"", new MvcJob("MvcShipping/MsRptFeeModify").Call("GetFeeModify", "condition", "ch_fee_modify.BSNO='" + bsno + "'"));
        }
    }
}
