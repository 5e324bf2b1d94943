<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RPT_ly - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>领用报表 (RPT_ly - Index)</h2>
<div id="search">
<label>CUSTOMERNAME <input name="M.CUSTOMERNAME" /></label>
<label>MblNo <input name="N.MblNo" /></label>
<label>CustDate from <input name="N.CustDate" data-op=">=" /></label>
<label>CustDate to <input name="N.CustDate" data-op="<=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'RPT_ly.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetData()">GetData 根据传过来的handle，加载表单数据</button></div>
<div> <button type="button" onclick="Delete()">Delete 删除</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function (r) { View.table("grid", View.found(r)); }); }
function GetData() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.condition("search") }, function (r) { View.table("result", [View.record(r)]); });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
