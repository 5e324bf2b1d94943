<%@ Page Language="C#" MasterPageFile="~/Areas/RptMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptFuelQry - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>油耗查询 (MsRptFuelQry - Index)</h2>
<div id="search">
<label>TruckNo <input name="A.TRUCKNO" /></label>
<label>ExpDate 从 <input name="A.ExpDate" data-op="&gt;=" /></label>
<label>ExpDate 到 <input name="A.ExpDate" data-op="&lt;=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsRptFuelQry.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("QryData") %>', { start: 0, limit: 100, condition: View.condition("search") || "1=1", sort: "" }); }
query();
</script>
</asp:Content>
