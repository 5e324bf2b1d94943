<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelDjPc - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>短驾派车 (ValreRelDjPc - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>TruckNo <input name="TruckNo" /></label>
<label>DrvName <input name="DrvName" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRelDjPc.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="Delete()">Delete 删除</button></div>
<div> <button type="button" onclick="GetTruckNoList()">GetTruckNoList 获得车号列表</button></div>
<div> <button type="button" onclick="GetDrvNameList()">GetDrvNameList 获得司机列表</button></div>
<div><label>truckNo <input id="a_GetTruckFuel_truckNo" value="" /></label> <label>loadType <input id="a_GetTruckFuel_loadType" value="" /></label> <label>ton <input id="a_GetTruckFuel_ton" value="0" /></label> <label>mil <input id="a_GetTruckFuel_mil" value="0" /></label> <button type="button" onclick="GetTruckFuel()">GetTruckFuel 获得设置的车队加油价</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BillNo", View.col(row, "BillNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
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
    View.load("result", '<%= Url.Action("GetTruckFuel") %>', { truckNo: View.val("a_GetTruckFuel_truckNo", View.chosen(View.last || "grid")[0], "truckNo"), loadType: View.val("a_GetTruckFuel_loadType", View.chosen(View.last || "grid")[0], "loadType"), ton: View.val("a_GetTruckFuel_ton", View.chosen(View.last || "grid")[0], "ton"), mil: View.val("a_GetTruckFuel_mil", View.chosen(View.last || "grid")[0], "mil") });
}
query();
</script>
</asp:Content>
