<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Project - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>项目 (Project - Index)</h2>
<div id="search">
<label>PROJECTNO <input name="PROJECTNO" /></label>
<label>BLNO <input name="BLNO" /></label>
<label>PROTYPE <input name="PROTYPE" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Project.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="del()">删除</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetBLNO()">GetBLNO 查询数据</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
function del() {   // Save's delete body: the chosen projects
    var rows = View.need("grid"); if (!rows || !confirm("Delete?")) return;
    View.post('<%= Url.Action("Save") %>', { ProjectBody: "[]", ProjectDelBody: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
document.getElementById("grid").onopen = openRow;
function GetBLNO() {
    var v = document.querySelector("#search input[name=BLNO]").value.replace(/'/g, "''");   // the bills (MBLNO) without a project
    View.load("result", '<%= Url.Action("GetBLNO") %>', { condition: v ? "MBLNO like '%" + v + "%'" : "" });
}
query();
</script>
</asp:Content>
