<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBs_HT - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>合同托单 (ValreRelBs_HT - Index)</h2>
<div id="upFile">File <input type="file" name="file" /> <button type="button" onclick="View.upload('<%= Url.Action("File") %>', 'upFile')">File</button></div>
<div id="upFileBak">FileBak <input type="file" name="file" /> <button type="button" onclick="View.upload('<%= Url.Action("FileBak") %>', 'upFileBak')">FileBak</button></div>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>MblNo <input name="MblNo" /></label>
<label>CustName <input name="CustName" /></label>
<label>TruckNo <input name="TruckNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="var r = View.need('grid'); if (r) View.print('ValreRelBs_HT', View.col(r[0], 'BillNo'))">打印</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRelBs_HT.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetIsPrint()">GetIsPrint</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BillNo", View.col(row, "BillNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetIsPrint() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetIsPrint") %>', { billno: View.col(rows[0], "billno"), Gid: View.col(rows[0], "Gid") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function FileBak_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
function File_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
query();
</script>
</asp:Content>
