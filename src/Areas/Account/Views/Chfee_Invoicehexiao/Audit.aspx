<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Invoicehexiao - Audit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(Chfee_Invoicehexiao - Audit)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
<label>isaudit <input id="q_isaudit" value="<%: Request["isaudit"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Invoicehexiao.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetAuditDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), isaudit: View.val("q_isaudit") }); }
query();
</script>
</asp:Content>
