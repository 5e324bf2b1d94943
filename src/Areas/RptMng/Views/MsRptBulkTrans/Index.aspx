<%@ Page Language="C#" MasterPageFile="~/Areas/RptMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptBulkTrans - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>散货运输统计 (MsRptBulkTrans - Index)</h2>
<div id="search">
<label>ftimestart (日期从) <input id="q_ftimestart" placeholder="2026-01-01" /></label>
<label>ftimeend (日期到) <input id="q_ftimeend" placeholder="2026-12-31" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsRptBulkTrans.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("QryData") %>', { start: 0, limit: 100, condition: View.condition("search"), sort: "", ftimestart: View.val("q_ftimestart"), ftimeend: View.val("q_ftimeend") }); }
query();
</script>
</asp:Content>
