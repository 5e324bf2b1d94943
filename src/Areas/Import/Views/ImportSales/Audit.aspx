<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportSales - Audit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>预收取用审核 (ImportSales - Audit)</h2>
<div id="search">
<label>CUSTOMERNAME <input name="s.CUSTOMERNAME" /></label>
<label>CARGONAME <input name="s.CARGONAME" /></label>
<label>SALESNO <input name="st.SALESNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ImportSales.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetSalesStateDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
query();
</script>
</asp:Content>
