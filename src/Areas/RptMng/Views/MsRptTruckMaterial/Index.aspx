<%@ Page Language="C#" MasterPageFile="~/Areas/RptMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptTruckMaterial - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车辆材料统计 (MsRptTruckMaterial - Index)</h2>
<div id="search">
<label>PS_ORGCODE <input name="PS_ORGCODE" /></label>
<label>PS_TRUCKNO <input name="PS_TRUCKNO" /></label>
<label>PS_MONTH <input name="PS_MONTH" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsRptTruckMaterial.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("QryData") %>', { start: 0, limit: 100, condition: JSON.stringify(View.all("search")) }); }
query();
</script>
</asp:Content>
