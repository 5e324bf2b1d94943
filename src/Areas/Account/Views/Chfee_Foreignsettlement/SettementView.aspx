<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Foreignsettlement - SettementView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(Chfee_Foreignsettlement - SettementView)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
<label>VOUCHERNO <input name="VOUCHERNO" /></label>
<label>billtype <input id="q_billtype" value="<%: Request["billtype"] ?? "0" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Foreignsettlement.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), billtype: View.val("q_billtype") }); }
query();
</script>
</asp:Content>
