<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Jiekuan2 - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>借款(流程) (Jiekuan2 - Index)</h2>
<div id="search">
<label>JKTYPE <input name="jk.JKTYPE" /></label>
<label>TimeMark <input name="jk.TimeMark" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Jiekuan2.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetJieKuan2Body()">GetJieKuan2Body</button></div>
<div><label>USERID <input id="a_Delete_USERID" value="" /></label> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="SubmitAuditNew()">SubmitAuditNew</button></div>
<div> <button type="button" onclick="Audit()">Audit</button></div>
<div><label>reasean <input id="a_AuditBack_reasean" value="" /></label> <button type="button" onclick="AuditBack()">AuditBack</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("jk.GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetJieKuan2Body() {
    View.load("result", '<%= Url.Action("GetJieKuan2Body") %>', { condition: View.condition("search") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]), USERID: View.val("a_Delete_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function SubmitAuditNew() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAuditNew") %>', { JieKuan2List: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function Audit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Audit") %>', { JieKuan2List: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function AuditBack() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditBack") %>', { JieKuan2List: JSON.stringify(rows), reasean: View.val("a_AuditBack_reasean", View.chosen(View.last || "grid")[0], "reasean") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
