<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_lock - FeeLockIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>业务锁定 (Chfee_lock - FeeLockIndex)</h2>
<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>data <input id="q_data" value="<%: Request["data"] ?? "" %>" /></label>
<label>isAccDate <input id="q_isAccDate" value="<%: Request["isAccDate"] ?? "" %>" /></label>
<label>AccDate <input id="q_AccDate" value="<%: Request["AccDate"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_lock.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Chfee_lockDetail") %>'">Chfee_lockDetail</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("SelFeeLock") %>', { data: View.val("q_data"), isAccDate: View.val("q_isAccDate"), AccDate: View.val("q_AccDate") }); }
query();
</script>
</asp:Content>
