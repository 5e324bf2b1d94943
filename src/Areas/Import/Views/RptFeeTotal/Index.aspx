<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptFeeTotal - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>应收应付余额表 (RptFeeTotal - Index)</h2>
<div id="search">
<label>customername 客户 <input name="tt.customername" /></label>
<label>hth 合同号 <input name="tt.hth" /></label>
<label>auditdate 从 <input name="tt.auditdate" data-op=">=" /></label>
<label>到 <input name="tt.auditdate" data-op="<=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'RptFeeTotal.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
query();
</script>
</asp:Content>
