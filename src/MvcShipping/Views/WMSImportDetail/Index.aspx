<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WMSImportDetail - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>WMSImportDetail - Index</h2>

<div id="search">
<label>WMSNO <input name="v.WMSNO" /></label>
<label>CUSTOMERNAME <input name="v.CUSTOMERNAME" /></label>
<label>BLNO <input name="v.BLNO" /></label>
<label>GOODSNAME <input name="v.GOODSNAME" /></label>
<label>ASSOCIATEDNO (合同号) <input name="v.ASSOCIATEDNO" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
// The receipts' goods with their issues (VW_WMS_DETAIL_Import as v, joined to the import contract and cargo): the search names v's columns.
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList_Import") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
query();
</script>
</asp:Content>
