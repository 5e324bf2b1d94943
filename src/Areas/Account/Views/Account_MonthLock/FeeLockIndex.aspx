<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Account_MonthLock - FeeLockIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>月度锁定 (Account_MonthLock - FeeLockIndex)</h2>
<div id="search">
<label>type <input id="q_type" value="<%: Request["type"] ?? "" %>" /></label>
<label>printstr <input id="q_printstr" value="<%: Request["printstr"] ?? "" %>" /></label>
<label>BSNO <input name="B.BSNO" /></label>
<label>MBLNO <input name="B.MBLNO" /></label>
<label>CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Account_MonthLock.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Chfee_lockDetail") %>'">Chfee_lockDetail</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("BsListData") %>', { start: 0, limit: 100, condition: View.condition("search") || "1=1", sort: "", type: View.val("q_type"), printstr: View.val("q_printstr") }); }
query();
</script>
</asp:Content>
