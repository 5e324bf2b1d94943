<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Jiekuan - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>借款 (Jiekuan - Index)</h2>
<div id="search">
<label>BSNO <input name="jk.BSNO" /></label>
<label>MBLNO <input name="vs.MBLNO" /></label>
<label>CUSTNO <input name="vs.CUSTNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Jiekuan.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetCHEQUE()">GetCHEQUE</button></div>
<div><label>USERID <input id="a_Delete_USERID" value="" /></label> <button type="button" onclick="Delete()">Delete 删除</button></div>
<div><label>USERID <input id="a_Delete2_USERID" value="" /></label> <button type="button" onclick="Delete2()">Delete2 删除2</button></div>
<div><label>newStatus <input id="a_Audit_newStatus" value="0" /></label> <button type="button" onclick="Audit()">Audit</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("jk.GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetCHEQUE() {
    View.load("result", '<%= Url.Action("GetCHEQUE") %>', { condition: View.condition("search") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]), USERID: View.val("a_Delete_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function Delete2() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete2?")) return;
    View.post('<%= Url.Action("Delete2") %>', { data: JSON.stringify(rows[0]), USERID: View.val("a_Delete2_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function Audit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Audit") %>', { newStatus: View.val("a_Audit_newStatus", View.chosen(View.last || "grid")[0], "newStatus"), chfeelist: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
