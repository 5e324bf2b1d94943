<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSeaeFee - AmendEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSeaeFee - AmendEdit</h2>

<div id="search">
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('AmendEdit', '<%= Url.Action("AmendEdit") %>')">AmendEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetBLData"><button type="button" onclick="act_GetBLData()">GetBLData</button></span>
<span id="p_GetCtnUnitList"><button type="button" onclick="act_GetCtnUnitList()">GetCtnUnitList</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
function act_GetBLData() { var f = View.read("p_GetBLData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBLData") %>', f, shown); }
function act_GetCtnUnitList() { var f = View.read("p_GetCtnUnitList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCtnUnitList") %>', f, shown); }
</script>
</asp:Content>
