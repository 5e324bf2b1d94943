<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Print - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(Print - Index)</h2>
<div id="search">
<label>type <input id="q_type" value="<%: Request["type"] ?? "" %>" /></label>
<label>sql1 <input id="q_sql1" value="<%: Request["sql1"] ?? "" %>" /></label>
<label>sql2 <input id="q_sql2" value="<%: Request["sql2"] ?? "" %>" /></label>
<label>sql3 <input id="q_sql3" value="<%: Request["sql3"] ?? "" %>" /></label>
<label>sql4 <input id="q_sql4" value="<%: Request["sql4"] ?? "" %>" /></label>
<label>sql5 <input id="q_sql5" value="<%: Request["sql5"] ?? "" %>" /></label>
<label>sql6 <input id="q_sql6" value="<%: Request["sql6"] ?? "" %>" /></label>
<label>billno <input id="q_billno" value="<%: Request["billno"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Print.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetPrintInfo") %>', { type: View.val("q_type"), sql1: View.val("q_sql1"), sql2: View.val("q_sql2"), sql3: View.val("q_sql3"), sql4: View.val("q_sql4"), sql5: View.val("q_sql5"), sql6: View.val("q_sql6"), billno: View.val("q_billno") }); }
query();
</script>
</asp:Content>
