<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_cheque - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>支票管理 (Chfee_cheque - Index)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="var r = View.need('grid'); if (r) View.print('Chfee_cheque', View.col(r[0], 'BILLNO'))">打印</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_cheque.xls')">导出</button>
<button type="button" onclick="openView('<%= Url.Action("BookEdit") %>')">BookEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("BookIndex") %>'">BookIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="DeleteUp()">DeleteUp</button></div>
<div> <button type="button" onclick="GetChequeNo()">GetChequeNo</button></div>
<div> <button type="button" onclick="Lock()">Lock</button></div>
<div> <button type="button" onclick="UnLock()">UnLock</button></div>
<div> <button type="button" onclick="LockList()">LockList</button></div>
<div> <button type="button" onclick="UnLockList()">UnLockList</button></div>
<div> <button type="button" onclick="UpdatePrint()">UpdatePrint</button></div>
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
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function DeleteUp() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteUp?")) return;
    View.post('<%= Url.Action("DeleteUp") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function GetChequeNo() {
    View.load("result", '<%= Url.Action("GetChequeNo") %>', { condition: "" });
}
function Lock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Lock") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
function UnLock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UnLock") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
function LockList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("LockList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function UnLockList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UnLockList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function UpdatePrint() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UpdatePrint") %>', { billno: View.col(rows[0], "billno") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
