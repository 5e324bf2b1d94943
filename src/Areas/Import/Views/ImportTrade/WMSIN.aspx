<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportTrade - WMSIN" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>贸易合同 (ImportTrade - WMSIN)</h2>
<div id="search">
<label>ContractNo <input name="M.ContractNo" /></label>
<label>CargoName <input name="c.name" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ImportTrade.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList_ALL") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
query();
</script>
</asp:Content>
