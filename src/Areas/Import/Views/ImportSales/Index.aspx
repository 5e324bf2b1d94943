<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportSales - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>销售订单 (ImportSales - Index)</h2>
<div id="search">
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>CARGONAME <input name="CARGONAME" /></label>
<label>SALESNO <input name="s.SALESNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ImportSales.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Audit") %>'">Audit</button>
<button type="button" onclick="openView('<%= Url.Action("BLEdit") %>')">BLEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetCargoList()">GetCargoList</button></div>
<div> <button type="button" onclick="GetDetailList()">GetDetailList 获取销售订单明细数据</button></div>
<div> <button type="button" onclick="DeleteDetail()">DeleteDetail</button></div>
<div> <button type="button" onclick="Delete()">Delete 删除销售订单数据</button></div>
<div> <button type="button" onclick="SetSettlement()">SetSettlement 设置结算</button></div>
<div> <button type="button" onclick="SetUnSettlement()">SetUnSettlement 撤销结算</button></div>
<div><label>SALESTATUS <input id="a_SetSaleStatus_SALESTATUS" value="" /></label> <button type="button" onclick="SetSaleStatus()">SetSaleStatus</button></div>
<div><label>PASSED <input id="a_SetRKState_PASSED" value="" /></label> <button type="button" onclick="SetRKState()">SetRKState</button></div>
<div> <button type="button" onclick="GetSALESNO()">GetSALESNO</button></div>
<div><label>YSYFNO <input id="a_SaveSalesState_YSYFNO" value="" /></label> <button type="button" onclick="SaveSalesState()">SaveSalesState 结算设置保存</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function GetCargoList() {
    View.load("result", '<%= Url.Action("GetCargoList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetDetailList() {
    View.load("result", '<%= Url.Action("GetDetailList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function DeleteDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteDetail?")) return;
    View.post('<%= Url.Action("DeleteDetail") %>', { SALESNO: View.col(rows[0], "SALESNO"), GIDList: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) query(); });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function SetSettlement() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetSettlement") %>', { SALESNO: View.col(rows[0], "SALESNO"), chfeebody: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function SetUnSettlement() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetUnSettlement") %>', { BILLNO: View.col(rows[0], "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function SetSaleStatus() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetSaleStatus") %>', { SALESNO: View.col(rows[0], "SALESNO"), SALESTATUS: View.val("a_SetSaleStatus_SALESTATUS", View.chosen(View.last || "grid")[0], "SALESTATUS") }, function (r) { if (r.Success || r.success) query(); });
}
function SetRKState() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetRKState") %>', { GID: View.col(rows[0], "GID"), PASSED: View.val("a_SetRKState_PASSED", View.chosen(View.last || "grid")[0], "PASSED") }, function (r) { if (r.Success || r.success) query(); });
}
function GetSALESNO() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetSALESNO") %>', { BSNO: View.col(rows[0], "BSNO") });
}
function SaveSalesState() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveSalesState") %>', { YSYFNO: View.val("a_SaveSalesState_YSYFNO", View.chosen(View.last || "grid")[0], "YSYFNO"), SalesStateBody: JSON.stringify(rows), SalesStateDelBody: "[]" }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
