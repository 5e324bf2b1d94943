<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptProfit - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口利润报告 (RptProfit - Index)</h2>
<div id="search">
<label>ContractNo 合同 <input name="c.bsno" /></label>
<label>HTH 合同号 <input name="m.HTH" /></label>
<label>customername 结算对象 <input name="c.customername" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'RptProfit.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function (r) { View.table("grid", View.found(r)); }); }   // its rows: Rows
query();
</script>
</asp:Content>
