<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptImportFeedetail - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口费用明细表 (RptImportFeedetail - Index)</h2>
<div id="search">
<label>BsNo 合同 <input name="f.BsNo" /></label>
<label>CustomerName 结算对象 <input name="f.CustomerName" /></label>
<label>enterdate 从 <input name="f.enterdate" data-op=">=" /></label>
<label>到 <input name="f.enterdate" data-op="<=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'RptImportFeedetail.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") || "1=1" }); }
query();
</script>
</asp:Content>
