<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAire - PiLiangOpBill" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAire - PiLiangOpBill</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>HBLNO <input name="HBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ETD 从 <input name="ETD" data-op=">=" /></label>
<label>ETD 到 <input name="ETD" data-op="<=" /></label>
<button type="button" onclick="query()">查询 (GetDataList)</button>
</div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>业务 (a click chooses, Ctrl adds)</h3><table id="grid" border="1"></table>
<h3>批量修改 (the filled boxes go into each chosen bill)</h3><table id="fields"></table>
<button type="button" onclick="saveAll()">保存到选中业务 (Save)</button>
<script type="text/javascript">
// 批量业务: the bills searched (GetDataList); the boxes filled below are written into each chosen bill, each saved with its whole
// stored record (GetData, then Save edit); the list is then reloaded.
View.form("fields", ["ETD", "ETA", "VESSEL", "PORTLOAD", "PORTDISCHARGE", "AIRLINES", "OP", "CUSTSERVICE", "SALE", "ACCDATE", "REMARK"]);
View.billPicks("fields", ["VESSEL"]);
function query() { View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search"), load: "" }, function (a) { View.table("grid", View.found(a)); }); }
function saveAll() {
    var rows = View.need("grid"), set = View.read("fields"); if (!rows) return;
    var left = rows.length;
    rows.forEach(function (row) { View.post('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("BSNO", row.BSNO) }, function (a) {
        var d = View.record(a); for (var k in set) d[k] = set[k]; var parts = View.parts(d, 2);
        View.post('<%= Url.Action("Save") %>', { opstatus: "edit", data: parts[0], data2: parts[1] }, function () { if (--left === 0) query(); });
    }); });
}
query();
</script>
</asp:Content>
