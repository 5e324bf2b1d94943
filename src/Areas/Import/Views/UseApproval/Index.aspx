<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="UseApproval - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>许可证使用 (UseApproval - Index)</h2>
<div id="search">
<label>Match <input name="Match" /></label>
<label>app_id <input id="q_app_id" value="<%: Request["app_id"] ?? "" %>" /></label>
<label>cargo_id <input id="q_cargo_id" value="<%: Request["cargo_id"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'UseApproval.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetHTState()">GetHTState</button></div>
<div><label>cargo_id <input id="a_Getused_cargo_id" value="" /></label> <button type="button" onclick="Getused()">Getused</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetAppCargo") %>', { app_id: View.val("q_app_id"), cargo_id: View.val("q_cargo_id") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("Match", View.col(row, "Match"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetHTState() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetHTState") %>', { contractno: View.col(rows[0], "contractno") });
}
function Getused() {
    View.load("result", '<%= Url.Action("Getused") %>', { cargo_id: View.val("a_Getused_cargo_id", View.chosen(View.last || "grid")[0], "cargo_id") });
}
query();
</script>
</asp:Content>
