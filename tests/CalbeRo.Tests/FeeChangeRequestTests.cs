/*
 * Seeds one fee row through WebSession, asks Chfee_Audit to change its amount, and then reads the
 * list back to check that the request is pending.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A fee's change request: asked for under the seeded fee-change flow, it waits for the admin's approval.</summary>
    public class FeeChangeRequestTests
    {
        [Fact]
        public void AFeeChangeRequestWaitsForTheAdminsApprovalUnderItsStatus()
        {
            var audit = new MvcJob("Account/Chfee_Audit");
            // Unique bsno and a fresh GUID keep this row apart from rows left by other runs.
            string bsno = WebSession.Unique("FM"), fee = Guid.NewGuid().ToString();
            // The seeded row has FeeStatus 0 and Amount 200, from UnitPrice 100 times Quantity 2.
            WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeStatus, FeeName, CustomerName, Unit, UnitPrice, Quantity, Amount, Currency, ExChangerate, EnteroPerator, Settlement, OrderAmount, OrderSettlement, Invoice, OrderInvoice, ORDERINVSETTLEMENT, IsInvoice, Commissionrate, LineNum) VALUES (@p0, @p1, 1, 0, N'海运费', N'测试客户', N'票', 100, 2, 200, 'RMB', 1, 'U0000000-0000-0000-0000-000000000001', 0, 0, 0, 0, 0, 0, 0, 0, 0)", fee, bsno);
            // UnitPrice is amount / 2 with integer division, so json(240) sends 120 × 2 = 240.
            Func<int, string> json = amount => "{\"GId\":\"" + fee + "\",\"BsNo\":\"" + bsno + "\",\"FeeType\":1,\"FeeName\":\"海运费\",\"CustomerName\":\"测试客户\",\"Unit\":\"票\",\"UnitPrice\":" + amount / 2 + ",\"Quantity\":2,\"Amount\":" + amount + ",\"Currency\":\"RMB\",\"ExChangerate\":1,\"Reason\":\"改价\"}";
            // olddata json(200) matches the seeded row; data json(240) asks for the new amount.
            Assert.Contains("申请修改成功", audit.Call("ShenModify", "data", json(240), "olddata", json(200), "optype", "op_Seae"));
            string waiting = audit.Call("GetDataList", "bsno", bsno, "type", "0", "optype", "op_seae", "isAll", "1", "condition", "");
            // The listed row must now carry the requested status and an IsAudit flag of "1".
            Assert.Contains("\"FeeStatus_Ref\": \"申请修改\"", waiting);
            Assert.Contains("\"IsAudit\": \"1\"", waiting);
        }
    }
}
