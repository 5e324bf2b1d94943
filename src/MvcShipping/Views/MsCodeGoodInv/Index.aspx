<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeGoodInv - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeGoodInv - Index</h2>

<div id="search">
<label>GOODCODE <input name="GOODCODE" /></label>
<label>GOODNAME <input name="GOODNAME" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<div id="views">
<button type="button" onclick="openView('InvIndex', '<%= Url.Action("InvIndex") %>')">InvIndex</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetData"><legend>GetData</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetData()">GetData</button></fieldset>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_SaveDetail"><button type="button" onclick="act_SaveDetail()">SaveDetail</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
function act_GetData() { var f = View.read("p_GetData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetData") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_SaveDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveDetail") %>', f, query); }
query();
</script>
</asp:Content>
