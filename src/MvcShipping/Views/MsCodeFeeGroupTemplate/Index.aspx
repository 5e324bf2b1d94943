<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeFeeGroupTemplate - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeFeeGroupTemplate - Index</h2>

<div id="search">
<label>RPTNAME <input name="RPTNAME" /></label>
<label>RPTTYPE <input name="RPTTYPE" /></label>
<label>INPUTBY <input name="INPUTBY" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("DM_ID", row.DM_ID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
// Delete takes the chosen group's DM_ID (read into a CodeDuiTemplate) and deletes the group with its fees and total currencies.
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify({ DM_ID: rows[0].DM_ID }); View.post('<%= Url.Action("Delete") %>', f, query); }
query();
</script>
</asp:Content>
