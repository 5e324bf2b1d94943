<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnApply - GoodsAudit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>适货审核 (MsOpCtnApply - GoodsAudit)</h2>
<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>pricetype <input id="q_pricetype" value="<%: Request["pricetype"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsOpCtnApply.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), pricetype: View.val("q_pricetype") }); }
query();
</script>
</asp:Content>
