/*
 * Drives the web application end to end and checks that a wire settlement is labelled correctly.
 * The test inserts a sea-export business and one unsettled fee directly into the database. It
 * posts that fee into CommonPaySettlement's fee cache, then confirms the settlement on
 * DoSettlement with settle mode 3. Last, it reads Account's settlement list for the new bill. Both
 * postbacks use the same session object, and the DoSettlement URL names paysettlesession as its
 * source.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>A settlement made on 费用结算 → DoSettlement as 电汇 (SETTLETYPE 3) reads 电汇 on
    /// Account 收费结算, which names it by code_stlmode's STLCODE.</summary>
    public class WireSettlementTests
    {
        // CommonPaySettlement's Settle of a 收 fee of 60 RMB, then DoSettlement's Settle with settle mode 3
        [Fact]
        public void AWireSettlementReadsWireOnAccount()
        {
            var web = WebSession.Admin();
            // The fee GID is made here because the fee cache JSON below must carry the same id.
            string customer = WebSession.Unique("八九丙"), bsno = WebSession.Unique("BS"), gid = Guid.NewGuid().ToString();
            WebSession.Execute("INSERT INTO op_seae (BSNO, CUSTOMERNAME, MBLNO, HBLNO, OP) VALUES (@p0, @p1, @p2, @p2, N'管理员')", bsno, customer, "M" + bsno);
            // The fee is 60 RMB at rate 1 with SETTLEMENT 0, so nothing is settled before the
            // cache asks for the full 60.
            WebSession.Execute("INSERT INTO ch_fee (GID, BSNO, FEETYPE, FEENAME, CUSTOMERNAME, CURRENCY, AMOUNT, EXCHANGERATE, SETTLEMENT, ORDERAMOUNT, FEESTATUS) "
                + "VALUES (@p0, @p1, 1, N'海运费', @p2, 'RMB', 60, 1, 0, 0, 0)", gid, bsno, customer);
            string fees = "{\"fees\":[{\"id\":\"" + gid + "\",\"type\":\"1\",\"cur\":\"RMB\",\"stl\":\"60\",\"cstl\":\"60\",\"ustl\":\"60\",\"cus\":\"" + customer
                + "\",\"fname\":\"OF\",\"bsno\":\"" + bsno + "\",\"ocstl\":\"60\"}]}";
            web.PostBack("Settlements/CommonPaySettlement.aspx", web.Get("Settlements/CommonPaySettlement.aspx"), "", new Dictionary<string, string> { { "h_feecache", fees } });
            string url = "Settlements/DoSettlement.aspx?obj=paysettlesession&currency=RMB&uex=0&rex=0";
            // The single settle entry of 60 RMB matches the cached fee total, and its account and
            // bank are left empty.
            string done = web.PostBack(url, web.Get(url), "", new Dictionary<string, string> { { "h_enter", "1" }, { "sel_settlemode", "3" }, { "h_settleinfo",
                "{\"settles\":[{\"id\":\"RMB\",\"cur\":\"RMB\",\"amount\":\"60\",\"account\":\"\",\"bank\":\"\"}]}" } });
            // If the txt_billNO pattern finds nothing, billno is empty and the list query below
            // returns no rows.
            string billno = Regex.Match(done, "id=\"txt_billNO\" type=\"text\" value=\"([^\"]+)\"").Groups[1].Value;
            string list = web.Post("Account/Chfee_settlement/GetDataList", new Dictionary<string, string> {
                { "start", "0" }, { "limit", "10" }, { "sort", "" }, { "condition", "BILLNO='" + billno + "' and BILLTYPE=1" }, { "billtype", "1" } });
            // The pattern [^}]* cannot cross a closing brace, so SETTLETYPE 3 and its 电汇 label
            // must sit in the same JSON object.
            Assert.Matches("\"SETTLETYPE\": 3,[^}]*\"SETTLETYPEREF\": \"电汇\"", list);
        }
    }
}
