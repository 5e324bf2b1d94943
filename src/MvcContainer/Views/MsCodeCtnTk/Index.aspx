<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeCtnTk - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>罐箱资料 (MsCodeCtnTk - Index)</h2>
<div id="search">
<label>CTNNO <input name="c.CTNNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsCodeCtnTk.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("AddIndex") %>'">AddIndex</button>
<button type="button" onclick="openView('<%= Url.Action("CtnView") %>')">CtnView</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="location.href = '<%= Url.Action("RptDateIndex") %>'">RptDateIndex</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDataListStr()">GetDataListStr</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="DeleteCodeCtnTkNoLaneItems()">DeleteCodeCtnTkNoLaneItems</button></div>
<div> <button type="button" onclick="DeleteCodeCtnTkInspectItems()">DeleteCodeCtnTkInspectItems</button></div>
<div> <button type="button" onclick="DeleteCodeCtnTkInsuranceItems()">DeleteCodeCtnTkInsuranceItems</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query(said) { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function () { if (said) View.say(said); }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("c.GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function GetDataListStr() {
    View.post('<%= Url.Action("GetDataListStr") %>', { sort: "", condition: View.condition("search") }, function (r) { View.say(r.data); });   // the list's query text
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function DeleteCodeCtnTkNoLaneItems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteCodeCtnTkNoLaneItems?")) return;
    View.post('<%= Url.Action("DeleteCodeCtnTkNoLaneItems") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function DeleteCodeCtnTkInspectItems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteCodeCtnTkInspectItems?")) return;
    View.post('<%= Url.Action("DeleteCodeCtnTkInspectItems") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function DeleteCodeCtnTkInsuranceItems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteCodeCtnTkInsuranceItems?")) return;
    View.post('<%= Url.Action("DeleteCodeCtnTkInsuranceItems") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function ImportCtnTkInsurance_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
function ImportCtnTkInspect_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
query();
</script>
</asp:Content>
