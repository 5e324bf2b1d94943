<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - Index</h2>

<div id="search">
<label>ISSHIPAGENCY <input name="ISSHIPAGENCY" /></label>
<label>PCORPNAME <input name="PCORPNAME" /></label>
<label>CODENAME <input name="CODENAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('ContactIndex', '<%= Url.Action("ContactIndex") %>')">ContactIndex</button>
<button type="button" onclick="openView('ContractIndex', '<%= Url.Action("ContractIndex") %>')">ContractIndex</button>
<button type="button" onclick="openView('ShipperIndex', '<%= Url.Action("ShipperIndex") %>')">ShipperIndex</button>
<button type="button" onclick="openView('ClientView', '<%= Url.Action("ClientView") %>')">ClientView</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListAll"><button type="button" onclick="act_GetDataListAll()">GetDataListAll</button></span>
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<fieldset id="p_ISUSE"><legend>ISUSE 简称已被使用?</legend><label>cust <input name="cust" /></label> <button type="button" onclick="act_ISUSE()">ISUSE</button></fieldset>
<span id="p_GetClientGroupList"><button type="button" onclick="act_GetClientGroupList()">GetClientGroupList</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) + "&code=" + encodeURIComponent(rows[0].CODENAME) : "?handle=add"); }
function act_GetDataListAll() { var f = View.read("p_GetDataListAll"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetDataListAll") %>', f, shown); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, function (a) { View.say(a.datalist); }); }   // its answer is the list's SQL text
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_ISUSE() { var f = View.read("p_ISUSE"), rows = View.chosen("grid"); if (!f.cust && rows.length) f.cust = rows[0].SHORTNAME; View.post('<%= Url.Action("ISUSE") %>', f, function (r) { if (r.Success) View.say(f.cust + ": 未使用"); }); }
function act_GetClientGroupList() { var f = View.read("p_GetClientGroupList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetClientGroupList") %>', f, shown); }
query();
</script>
</asp:Content>
