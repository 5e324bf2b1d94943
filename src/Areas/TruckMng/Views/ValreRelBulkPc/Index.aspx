<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBulkPc - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>散货派车 (ValreRelBulkPc - Index)</h2>
<div id="search">
<label>BillNo <input name="p.BillNo" /></label>
<label>TruckNo <input name="p.TruckNo" /></label>
<label>DrvName <input name="p.DrvName" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRelBulkPc.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("EditChache") %>')">EditChache</button>
<button type="button" onclick="location.href = '<%= Url.Action("IndexChache") %>'">IndexChache</button>
<button type="button" onclick="location.href = '<%= Url.Action("IndexQuery") %>'">IndexQuery</button>
</div>
<div id="acts">
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="GetTruckNoList()">GetTruckNoList</button></div>
<div> <button type="button" onclick="GetDrvNameList()">GetDrvNameList</button></div>
<div><label>truckNo <input id="a_GetTruckFuel_truckNo" value="" /></label> <label>overmil <input id="a_GetTruckFuel_overmil" value="0" /></label> <label>ton <input id="a_GetTruckFuel_ton" value="0" /></label> <label>mil <input id="a_GetTruckFuel_mil" value="0" /></label> <label>unloadcount <input id="a_GetTruckFuel_unloadcount" value="0" /></label> <button type="button" onclick="GetTruckFuel()">GetTruckFuel</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") || "1=1" }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("p.BillNo", View.col(row, "BillNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("BillNo", View.col(rows[0], "BillNo"))); }
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function GetTruckNoList() {
    View.load("result", '<%= Url.Action("GetTruckNoList") %>', { condition: View.condition("search") });
}
function GetDrvNameList() {
    View.load("result", '<%= Url.Action("GetDrvNameList") %>', { condition: View.condition("search") });
}
function GetTruckFuel() {
    View.load("result", '<%= Url.Action("GetTruckFuel") %>', { truckNo: View.val("a_GetTruckFuel_truckNo", View.chosen(View.last || "grid")[0], "truckNo"), overmil: View.val("a_GetTruckFuel_overmil", View.chosen(View.last || "grid")[0], "overmil"), ton: View.val("a_GetTruckFuel_ton", View.chosen(View.last || "grid")[0], "ton"), mil: View.val("a_GetTruckFuel_mil", View.chosen(View.last || "grid")[0], "mil"), unloadcount: View.val("a_GetTruckFuel_unloadcount", View.chosen(View.last || "grid")[0], "unloadcount") });
}
query();
</script>
</asp:Content>
