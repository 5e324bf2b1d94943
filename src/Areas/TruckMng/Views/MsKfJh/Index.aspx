<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsKfJh - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>配件入库 (MsKfJh - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>UserName <input name="UserName" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsKfJh.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("EditTyre") %>')">EditTyre</button>
<button type="button" onclick="openView('<%= Url.Action("EditTyreGd") %>')">EditTyreGd</button>
<button type="button" onclick="openView('<%= Url.Action("HCEdit") %>')">HCEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("HCIndex") %>'">HCIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("IndexTyre") %>'">IndexTyre</button>
<button type="button" onclick="location.href = '<%= Url.Action("IndexTyreGd") %>'">IndexTyreGd</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDataTyre()">GetDataTyre</button></div>
<div> <button type="button" onclick="GetDataTyreGd()">GetDataTyreGd</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="GetBodyInfoList()">GetBodyInfoList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BillNo", View.col(row, "BillNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("BillNo", View.col(rows[0], "BillNo"))); }
function GetDataTyre() {
    View.load("result", '<%= Url.Action("GetDataTyre") %>', { handle: "edit", condition: View.condition("search") });
}
function GetDataTyreGd() {
    View.load("result", '<%= Url.Action("GetDataTyreGd") %>', { handle: "edit", condition: View.condition("search") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function GetBodyInfoList() {
    View.load("result", '<%= Url.Action("GetBodyInfoList") %>', { condition: View.condition("search") });
}
query();
</script>
</asp:Content>
