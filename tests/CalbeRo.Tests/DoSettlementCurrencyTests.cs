/*
 * Runs a settlement in two currencies through the web pages and checks what Account's list reads
 * back. Two receivable fees, 100 RMB and 15 USD, are inserted for a fresh sea export bill. They
 * are posted as a JSON cache to CommonPaySettlement, and then settled on DoSettlement with one
 * settle line per currency. The bill number is scraped from the answer page and used for a direct
 * query of ch_fee_settlement and for Account's GetDataList.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A settlement made on 费用结算 → DoSettlement (FeeDoDA.InsertFeeDo) keeps CURR as
    /// Account's lists read it ("" when it holds both), so Account 收费结算 shows its AMOUNTUSD.</summary>
    public class DoSettlementCurrencyTests
    {
        // CommonPaySettlement's Settle of a 收 fee of 100 RMB and one of 15 USD, then DoSettlement's Settle of both
        [Fact]
        public void ADoSettlementInTwoCurrenciesShowsBothOnAccount()
        {
            var web = WebSession.Admin();
            // The customer and bill number come from WebSession.Unique, and every later insert and
            // query filters on them; fees collects the JSON objects built in the loop.
            string customer = WebSession.Unique("八六丙"), bsno = WebSession.Unique("BS"), fees = "";
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO, OP) VALUES (@p0, @p1, @p2, @p2, N'管理员')", bsno, customer, "M" + bsno);
            foreach (var fee in new[] { Tuple.Create("RMB", 100m, 1m), Tuple.Create("USD", 15m, 7m) })
            {
                string gid = Guid.NewGuid().ToString();
                WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, EXCHANGERATE, SETTLEMENT, ORDERAMOUNT, FEESTATUS) "
                    + "VALUES (@p0, @p1, 1, N'海运费', @p2, @p3, @p4, @p5, 0, 0, 0)", gid, bsno, customer, fee.Item1, fee.Item2, fee.Item3);
                // Each fee becomes one JSON object with a leading comma, which Substring(1) strips
                // when the array is wrapped below; stl, cstl, ustl and ocstl all carry the fee's
                // own amount, so 100 or 15.
                fees += ",{\"id\":\"" + gid + "\",\"type\":\"1\",\"cur\":\"" + fee.Item1 + "\",\"stl\":\"" + fee.Item2 + "\",\"cstl\":\"" + fee.Item2 + "\",\"ustl\":\"" + fee.Item2
                    + "\",\"cus\":\"" + customer + "\",\"fname\":\"OF\",\"bsno\":\"" + bsno + "\",\"ocstl\":\"" + fee.Item2 + "\"}";
            }
            string page = web.Get("Settlements/CommonPaySettlement.aspx");
            web.PostBack("Settlements/CommonPaySettlement.aspx", page, "", new Dictionary<string, string> { { "h_feecache", "{\"fees\":[" + fees.Substring(1) + "]}" } });
            string url = "Settlements/DoSettlement.aspx?obj=paysettlesession&currency=RMB&uex=0&rex=0";
            // The settle info has one line per currency, with ids RMB and USD and amounts equal to
            // the fees', so both fees are settled in full.
            string done = web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "1" }, { "sel_settlemode", "3" }, { "h_settleinfo",
                "{\"settles\":[{\"id\":\"RMB\",\"cur\":\"RMB\",\"amount\":\"100\",\"account\":\"\",\"bank\":\"\"},{\"id\":\"USD\",\"cur\":\"USD\",\"amount\":\"15\",\"account\":\"\",\"bank\":\"\"}]}" } });
            // A failed match gives an empty group value, so a missing bill number shows up as
            // failed asserts below rather than an exception.
            string billno = Regex.Match(done, "id=\"txt_billNO\" type=\"text\" value=\"([^\"]+)\"").Groups[1].Value;
            // The filter on AMOUNTRMB 100 and AMOUNTUSD 15 pins the row to this settlement, and
            // CURR must be empty because it holds both currencies.
            Assert.Equal("", WebSession.Scalar("SELECT CURR FROM ch_fee_settlement WHERE BILLNO = @p0 AND AMOUNTRMB = 100 AND AMOUNTUSD = 15", billno));
            string list = web.Post("Account/Chfee_settlement/GetDataList", new Dictionary<string, string> {
                { "start", "0" }, { "limit", "10" }, { "sort", "" }, { "condition", "BILLNO='" + billno + "' and BILLTYPE=1" }, { "billtype", "1" } });
            // The list's JSON is matched as text: AMOUNTRMB must come before AMOUNTUSD within the
            // same object, both written with four decimals.
            Assert.Matches("\"AMOUNTRMB\": 100.0000,[^}]*\"AMOUNTUSD\": 15.0000", list);
        }
    }
}
