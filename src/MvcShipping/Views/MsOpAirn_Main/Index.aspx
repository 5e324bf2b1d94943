<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn_Main - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn_Main - Index</h2>

<div id="search">
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<div id="views">
<button type="button" onclick="openView('FeeEdit', '<%= Url.Action("FeeEdit") %>')">FeeEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
</script>
</asp:Content>
