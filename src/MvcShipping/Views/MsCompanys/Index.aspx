<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCompanys - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCompanys - Index</h2>

<div id="search">
<label>CODENAME <input name="CODENAME" /></label>
<label>NAME <input name="NAME" /></label>
<label>FULLNAME <input name="FULLNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('MsCompanysAccountIndex', '<%= Url.Action("MsCompanysAccountIndex") %>')">银行账号 (MsCompanysAccountIndex)</button>
<button type="button" onclick="openView('MsCompanysDeptIndex', '<%= Url.Action("MsCompanysDeptIndex") %>')">部门 (MsCompanysDeptIndex)</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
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
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, function (a) { View.say(a.data); }); }   // its answer is the list's SQL text
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
query();
</script>
</asp:Content>
