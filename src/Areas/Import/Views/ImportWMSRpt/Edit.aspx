<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportWMSRpt - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>明细 (ImportWMSRpt - Edit)</h2>
<div id="search">
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>CONTRACTNO <input name="CONTRACTNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ImportWMSRpt.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.post('<%= Url.Action("GetWMSDetailList") %>', { condition: View.condition("search"), sort: "" }, function (r) { View.table("grid", View.found(r)); }); }   // its rows are ROOT
query();
</script>
</asp:Content>
