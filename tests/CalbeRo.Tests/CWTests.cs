/*
 * Walks one voucher line through the CW screens for a unique order number: it is added on
 * CwVouchersInfo, read through the XML grid source, edited and then deleted, with the database
 * checked between steps. The grid source's read parameter picks the action (list, additemno, accid
 * or delete). The gid looked up after the add ties the later edit and delete to that line.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace CalbeRo.Tests
{
    public class CWTests
    {
        private const string Grid = "CW/CwVouchersListGridSource_2.aspx";

        [Fact]
        public void VoucherScreenAddsEditsListsAndDeletesAVoucherLine()
        {
            var web = WebSession.Admin();
            Assert.Contains("CW/CwVouchersList.aspx", web.Get("Default.aspx"));
            string ordno = WebSession.Unique("ORD");
            string add = "CW/CwVouchersInfo.aspx?handle=add&hdenabled=true&ordno=" + ordno;
            string page = web.Get(add);
            Assert.Contains("tbEXPLAN", page);
            web.PostBack(add, page, "", new Dictionary<string, string> {
                { "hdEnter", "0" }, { "tbEXPLAN", "付海运费" }, { "hd_comboACCID", "6601" }, { "tbACCNAME", "销售费用" }, { "tbAMTDR", "250" }, { "tbAMTCR", "0" },
                { "tbFCYDR", "0" }, { "tbFCYCR", "0" }, { "tbFCYEXRATE", "1" }, { "tbBLNO", "BL" + ordno }, { "hd_comboCUSTOMERNAME", "青岛客户" }, { "hd_comboSALE", "张三" } });
            // ORDNO is unique, so the only line under it is the one just added.
            string gid = Convert.ToString(WebSession.Scalar("SELECT GID FROM cw_vouitems WHERE ORDNO = @p0", ordno));

            // Amounts come back with four decimals, and the second cell holds item number 1.
            Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows><row id=\"" + gid + "\"><cell>0</cell><cell>1</cell><cell>付海运费</cell><cell>6601</cell><cell>销售费用</cell>"
                + "<cell>250.0000</cell><cell>0.0000</cell><cell>0.0000</cell><cell>0.0000</cell><cell>1.0000</cell><cell>青岛客户</cell><cell></cell><cell>张三</cell><cell>BL" + ordno + "</cell></row></rows>",
                web.Data(Grid + "?read=list&showcount=30&ordno=" + ordno));
            // With one line saved, the next item number is 2.
            Assert.Equal("2", web.Data(Grid + "?read=additemno&ordno=" + ordno));
            Assert.Equal("销售费用", web.Data(Grid + "?read=accid&accid=6601"));

            string edit = "CW/CwVouchersInfo.aspx?handle=edit&hdenabled=true&ordno=" + ordno + "&id=" + gid;
            page = web.Get(edit);
            Assert.Contains("value=\"付海运费\"", page);
            web.PostBack(edit, page, "", new Dictionary<string, string> {
                { "hdEnter", "0" }, { "tbITEMNO", "1" }, { "tbEXPLAN", "付内陆运费" }, { "hd_comboACCID", "6601" }, { "tbAMTDR", "300" }, { "tbAMTCR", "0" }, { "tbFCYDR", "0" }, { "tbFCYCR", "0" } });
            Assert.Equal(300m, Convert.ToDecimal(WebSession.Scalar("SELECT AMTDR FROM cw_vouitems WHERE GID = @p0", gid)));
            Assert.Equal("付内陆运费", WebSession.Scalar("SELECT EXPLAN FROM cw_vouitems WHERE GID = @p0", gid));

            // Delete answers 1, and the list then has no rows.
            Assert.Equal("1", web.Data(Grid + "?read=delete&gid=" + gid));
            Assert.Equal("<?xml version=\"1.0\" encoding=\"UTF-8\"?><rows></rows>", web.Data(Grid + "?read=list&showcount=30&ordno=" + ordno));
        }
    }
}
