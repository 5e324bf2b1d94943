<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsKfLy - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>配件领用 (MsKfLy - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>TruckNo <input name="TruckNo" /></label>
<label>UserName <input name="UserName" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsKfLy.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("EditTyre") %>')">EditTyre</button>
<button type="button" onclick="openView('<%= Url.Action("HCEdit") %>')">HCEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("HCIndex") %>'">HCIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("IndexTyre") %>'">IndexTyre</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDataTyre()">GetDataTyre</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="GetTruckNoList()">GetTruckNoList</button></div>
<div><label>PluCode <input id="a_GetPriceJxCountList_PluCode" value="" /></label> <button type="button" onclick="GetPriceJxCountList()">GetPriceJxCountList</button></div>
<div><label>PluCode <input id="a_GetPrice_PluCode" value="" /></label> <button type="button" onclick="GetPrice()">GetPrice</button></div>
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
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function GetTruckNoList() {
    View.load("result", '<%= Url.Action("GetTruckNoList") %>', { condition: View.condition("search") });
}
function GetPriceJxCountList() {
    View.load("result", '<%= Url.Action("GetPriceJxCountList") %>', { PluCode: View.val("a_GetPriceJxCountList_PluCode", View.chosen(View.last || "grid")[0], "PluCode") });
}
function GetPrice() {
    View.load("result", '<%= Url.Action("GetPrice") %>', { PluCode: View.val("a_GetPrice_PluCode", View.chosen(View.last || "grid")[0], "PluCode") });
}
query();
</script>
</asp:Content>
