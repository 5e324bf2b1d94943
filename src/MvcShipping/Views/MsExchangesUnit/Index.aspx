<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsExchangesUnit - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsExchangesUnit - Index</h2>

<div id="search">
<label>CODENAME <input name="CODENAME" /></label>
<label>SHORTNAME <input name="SHORTNAME" /></label>
<label>DESCRIPTION <input name="DESCRIPTION" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('MsExchangesUnitAccountIndex', '<%= Url.Action("MsExchangesUnitAccountIndex") %>')">银行账号 (MsExchangesUnitAccountIndex)</button>
<button type="button" onclick="openView('MsExchangesUnitContactIndex', '<%= Url.Action("MsExchangesUnitContactIndex") %>')">联系人 (MsExchangesUnitContactIndex)</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<fieldset id="p_Delete"><legend>Delete</legend><label>GID <input name="GID" /></label> <label>SHORTNAME <input name="SHORTNAME" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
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
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); if (!f.GID) f.GID = rows[0].GID; if (!f.SHORTNAME) f.SHORTNAME = rows[0].SHORTNAME; View.post('<%= Url.Action("Delete") %>', f, query); }
query();
</script>
</asp:Content>
