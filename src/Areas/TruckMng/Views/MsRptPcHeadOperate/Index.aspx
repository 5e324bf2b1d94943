<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptPcHeadOperate - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>派车单运营统计 (MsRptPcHeadOperate - Index)</h2>
<div id="search">
<label>BillNo <input name="A.BillNo" /></label>
<label>MblNo <input name="A.MblNo" /></label>
<label>CustomerName <input name="A.CustomerName" /></label>
<label>TruckNo <input name="A.TruckNo" /></label>
<label>ExpDate from <input name="A.ExpDate" data-op=">=" /></label>
<label>ExpDate to <input name="A.ExpDate" data-op="<=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsRptPcHeadOperate.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("QryData_ZALDEREN") %>', { start: 0, limit: 100, condition: View.condition("search") || "1=1", sort: "" }); }
query();
</script>
</asp:Content>
