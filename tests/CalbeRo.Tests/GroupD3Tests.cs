using System;
using Xunit;

namespace CalbeRo.Tests
{
    /// <summary>Group D, the screens' round: what the pages' own script now calls and no other test does.</summary>
    public class GroupD3Tests
    {
        // CW/CwVouchersList.aspx lists the vouchers from CW/CwVouchersListGridSource.2.aspx (the page of its
        // code-behind class), which says why an unbalanced voucher can't be exported and deletes the chosen ones
        [Fact]
        public void TheVoucherListListsChecksAndDeletesVouchers()
        {
            var web = WebSession.Admin();
            Assert.Contains("CwVouchersListGridSource.2.aspx?handle=list", web.Get("CW/CwVouchersList.aspx"));
            string ordno = WebSession.Unique("VOU"), vouallno = WebSession.Unique("V"), source = "CW/CwVouchersListGridSource.2.aspx?handle=";
            WebSession.Execute("INSERT INTO cw_vouchers (ORDNO, VOUNO, VOUDATE, ACCYEAR, ACCMONTH, AMTDR, AMTCR, VOUALLNO, ISEXPORT, ISDELETE, PREPARED) "
                + "VALUES (@p0, '1', '2099-01-01', '2099', '01', 100, 90, @p1, 0, 0, N'管理员')", ordno, vouallno);

            Assert.Contains("{id:\"" + ordno + "\",data:[\"0\",\"\",\"" + vouallno + "\",\"2099-01-01\",\"2099\",\"01\",\"1\",\"管理员\"",
                web.Data(source + "list&cur_page=1&show_page=30&strSel=all"));
            Assert.Contains(vouallno, web.Data(source + "isexport&gids=" + ordno));
            Assert.Equal("", web.Data(source + "delete&gids=" + ordno));
            Assert.Null(WebSession.Scalar("SELECT ORDNO FROM cw_vouchers WHERE ORDNO = @p0", ordno));
        }
    }
}
