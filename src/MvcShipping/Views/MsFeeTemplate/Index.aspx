<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsFeeTemplate - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>运保费模板 (MsFeeTemplate - Index)</h2>

<div id="search">
<label>Name <input name="Name" /></label>
<label>Description <input name="Description" /></label>
<label>OpType <input name="OpType" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('AddFeeIndex', '<%= Url.Action("AddFeeIndex") %>')">模板费用 (AddFeeIndex)</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_UpdateTemplate"><legend>UpdateTemplate</legend><label>templateid <input name="templateid" /></label> <button type="button" onclick="act_UpdateTemplate()">UpdateTemplate</button></fieldset>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.need("grid"); if (rows) location.href = u + "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID); }
function act_UpdateTemplate() { var f = View.read("p_UpdateTemplate"); if (!f.templateid) { var rows = View.need("grid"); if (!rows) return; f.templateid = rows[0].GID; } View.post('<%= Url.Action("UpdateTemplate") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
query();
</script>
</asp:Content>
