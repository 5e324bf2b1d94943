<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtDesignStartusing - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtDesignStartusing - Index</h2>

<div id="search">
<label>STARTMONTH <input name="STARTMONTH" /></label>
<label>STARTGID <input name="STARTGID" /></label>
<label>STARTNAME <input name="STARTNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_onISENABLE"><button type="button" onclick="act_onISENABLE()">onISENABLE</button></span>
<span id="p_GetSTARTGID"><button type="button" onclick="act_GetSTARTGID()">GetSTARTGID</button></span>
<span id="p_GetInitData"><button type="button" onclick="act_GetInitData()">GetInitData</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_onISENABLE() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onISENABLE"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("onISENABLE") %>', f, query); }
function act_GetSTARTGID() { var f = View.read("p_GetSTARTGID"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetSTARTGID") %>', f, shown); }
function act_GetInitData() { var f = View.read("p_GetInitData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetInitData") %>', f, shown); }
query();
</script>
</asp:Content>
