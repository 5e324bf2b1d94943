<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelCheckAcc - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车队对账 (ValreRelCheckAcc - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>MblNo <input name="MblNo" /></label>
<label>CustomerName <input name="CustomerName" /></label>
<label>CustDate from <input name="CustDate" data-op=">=" /></label>
<label>CustDate to <input name="CustDate" data-op="<=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRelCheckAcc.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("PcIndex") %>'">PcIndex</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetData()">GetData</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function GetData() {
    View.load("result", '<%= Url.Action("GetData") %>', { handle: "edit", condition: View.condition("search") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
