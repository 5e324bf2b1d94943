<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBulkPc - IndexChache" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>散货派车暂存 (ValreRelBulkPc - IndexChache)</h2>
<div id="search">
<label>BillNo <input name="p.BillNo" /></label>
<label>TruckNo <input name="p.TruckNo" /></label>
<label>DrvName <input name="p.DrvName" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRelBulkPc.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetChacheDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") || "1=1" }); }
query();
</script>
</asp:Content>
