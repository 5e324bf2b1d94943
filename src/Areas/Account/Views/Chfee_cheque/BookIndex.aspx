<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_cheque - BookIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>支票管理 (Chfee_cheque - BookIndex)</h2>
<div id="search">
<label>NAME <input name="NAME" /></label>
<label>DESCRIPTION <input name="DESCRIPTION" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="var r = View.need('grid'); if (r) View.print('Chfee_cheque', View.col(r[0], 'GID'))">打印</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_cheque.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("BookEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("Edit") %>')">Edit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
</div>
<div id="acts">
<div> <button type="button" onclick="DeleteBook()">DeleteBook</button></div>
<div> <button type="button" onclick="CreateBookitems()">CreateBookitems</button></div>
<div> <button type="button" onclick="LockBookitems()">LockBookitems</button></div>
<div> <button type="button" onclick="CancelLockBookitems()">CancelLockBookitems</button></div>
<div> <button type="button" onclick="GetBookitemsDataList()">GetBookitemsDataList</button></div>
<div> <button type="button" onclick="DeleteUpBook()">DeleteUpBook</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetBookDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("BookEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function DeleteBook() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteBook?")) return;
    View.post('<%= Url.Action("DeleteBook") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function CreateBookitems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("CreateBookitems") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function LockBookitems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("LockBookitems") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function CancelLockBookitems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("CancelLockBookitems") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function GetBookitemsDataList() {   // the chosen book's cheques (BOOKID)
    View.load("result", '<%= Url.Action("GetBookitemsDataList") %>', { condition: View.key("BOOKID", View.col(View.chosen("grid")[0], "GID")), sort: "" });
}
function DeleteUpBook() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteUpBook?")) return;
    View.post('<%= Url.Action("DeleteUpBook") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
