<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WorkFlowType - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>流程类型 (WorkFlowType - Index)</h2>
<div id="search">
<label>NAME <input name="WT.NAME" /></label>
<label>DESCRIPTION <input name="WT.DESCRIPTION" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="add()">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="del()">删除</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// The flow types (OA/WorkFlow's GetTypeList and Save_Type); a new type's row is made by AddType under a new GID, then filled on Edit.
function query() { View.load("grid", '<%= Url.Action("GetTypeList", "WorkFlow") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
function add() { var gid = View.guid(); View.post('<%= Url.Action("AddType") %>', { GID: gid }, function (n) { if (n > 0) openRow({ GID: gid }); }); }
function del() {
    var rows = View.need("grid"); if (!rows || !confirm("Delete?")) return;
    View.post('<%= Url.Action("Save_Type", "WorkFlow") %>', { ProjectBody: "[]", ProjectDelBody: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
