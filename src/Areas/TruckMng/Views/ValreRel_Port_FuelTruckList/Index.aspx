<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port_FuelTruckList - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区加油 (ValreRel_Port_FuelTruckList - Index)</h2>
<div id="search">
<label>TRUCKNO <input name="TRUCKNO" /></label>
<label>FuelType <input name="FuelType" /></label>
<label>FuelDate from <input name="FuelDate" data-op=">=" /></label>
<label>FuelDate to <input name="FuelDate" data-op="<=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_Port_FuelTruckList.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetFuelDate()">GetFuelDate 机械明细</button></div>
<div><label>begin date <input id="a_GetFuelPrice_begin" /></label> <label>end date <input id="a_GetFuelPrice_end" /></label> <button type="button" onclick="GetFuelPrice()">GetFuelPrice 加油价格</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetFuelTruckList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("TRUCKNO", View.col(row, "TRUCKNO")) + " and " + View.key("FuelType", View.col(row, "FuelType"))); }   // a row is a truck's fuel of one type
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetFuelDate() {
    View.load("result", '<%= Url.Action("GetFuelDate") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetFuelPrice() {
    View.load("result", '<%= Url.Action("GetFuelPrice") %>', { start: 0, limit: 100, sort: "", condition: "'" + View.val("a_GetFuelPrice_begin").replace(/'/g, "") + "','" + View.val("a_GetFuelPrice_end").replace(/'/g, "") + "'", condition2: "" });   // GetDays' two days
}
query();
</script>
</asp:Content>
