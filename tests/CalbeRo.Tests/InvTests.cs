/*
 * Issues an invoice for a sea-export bill that has a receivable fee of 900 (type 1) and a payable
 * fee of 200 (type 2). The invoice head is saved empty, and its GID and BILLNO are read back.
 * AddBill then pulls the bill's fees in as detail lines. The expected amount nets the payable fee
 * against the receivable one.
 */
using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>An invoice issued on Account/Chfee_invoice: the goods lines' unit (ch_fee_invoicedetail, db/120_account.sql) and the amount p_update_invoice nets (db/230_bill_totals.sql).</summary>
    public class InvTests
    {
        [Fact]
        public void AnInvoiceListsEachFeeAsAGoodsLineAndNetsThePayableOne()
        {
            var job = new MvcJob("Account/Chfee_invoice");
            // Unique bill, customer and invoice numbers keep repeated runs from finding each
            // other's rows.
            string bs = WebSession.Unique("topseae"), customer = WebSession.Unique("客户"), no = WebSession.Unique("INV", 10);
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTNO, MBLNO, CUSTOMERNAME, CORPID, BSSTATUS, FEESTATUS) VALUES (@p0, @p0, @p0, @p1, 'C0000000-0000-0000-0000-000000000001', 0, 0)", bs, customer);
            foreach (var fee in new[] { new { Type = 1, Amount = 900 }, new { Type = 2, Amount = 200 } })
                WebSession.Execute("INSERT INTO ch_fee (GId, BsNo, FeeType, FeeName, CustomerName, Amount, Currency, ExChangerate, FeeStatus, Invoice, OrderInvoice, ORDERINVSETTLEMENT, IsInvoice) VALUES (@p0, @p1, @p2, N'运费', @p3, @p4, 'RMB', 1, 0, 0, 0, 0, 0)", Guid.NewGuid().ToString(), bs, fee.Type, customer, fee.Amount);
            string head = "{\"CUSTOMERNAME\":\"" + customer + "\",\"CURRENCY\":\"RMB\",\"INVOICENO\":\"" + no + "\",\"ETD\":\"\",\"EXCHANGERATE\":0}";
            Assert.Contains("\"Success\": true", job.Call("Save", "opstatus", "add", "data", head, "body", "[]"));
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM ch_fee_invoice WHERE INVOICENO = @p0", no));
            string bill = Convert.ToString(WebSession.Scalar("SELECT BILLNO FROM ch_fee_invoice WHERE GID = @p0", gid));
            // Reuses the saved head with GID and BILLNO added after its opening brace, so AddBill
            // adds to the invoice just saved rather than to a new one.
            string data = head.Replace("{", "{\"GID\":\"" + gid + "\",\"BILLNO\":\"" + bill + "\",");

            // The feesql filter restricts the fees pulled in to this bill's two.
            Assert.Contains("\"Success\": true", job.Call("AddBill", "bill", data, "feesql", "f.BSNO='" + bs + "'", "storeCurrExrate", "[]", "islist", "true", "GID", gid));
            Assert.Equal(2, Convert.ToInt32(WebSession.Scalar("SELECT COUNT(*) FROM ch_fee_invoicedetail WHERE PID = @p0 AND UNIT = N'票'", gid)));
            // 900 receivable less 200 payable gives 700.
            Assert.Equal(700m, Convert.ToDecimal(WebSession.Scalar("SELECT AMOUNT FROM ch_fee_invoice WHERE GID = @p0", gid)));
        }
    }
}
