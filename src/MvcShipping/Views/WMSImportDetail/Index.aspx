<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WMSImportDetail - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>WMSImportDetail - Index</h2>

<div id="search">
<label>ISLOCK <input name="ISLOCK" /></label>
<label>COSTPRICE_EX <input name="COSTPRICE_EX" /></label>
<label>COSTPRICE <input name="COSTPRICE" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<div id="actions">
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { View.post('<%= Url.Action("GetDataList_Import") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
query();
</script>
</asp:Content>
