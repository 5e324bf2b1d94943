<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptWms - RptVwWmsStocktakeIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>库存盘点报表 (RptWms - RptVwWmsStocktakeIndex)</h2>
<div id="search">
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>CONTRACTNO <input name="CONTRACTNO" /></label>
<label>condition2 <input id="q_condition2" value="<%: Request["condition2"] ?? "" %>" /></label>
<label>condition3 <input id="q_condition3" value="<%: Request["condition3"] ?? "" %>" /></label>
<label>condition4 <input id="q_condition4" value="<%: Request["condition4"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'RptWms.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("RptVwWmsStocktakeEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the search box filters the report's rows (condition3): condition names the stock tables' own columns, where CUSTOMERNAME and CONTRACTNO stand in both
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: "", condition2: View.val("q_condition2"), condition3: [View.condition("search"), View.val("q_condition3")].filter(Boolean).join(" and "), condition4: View.val("q_condition4") }); }
function openRow(row) { location.href = '<%= Url.Action("RptVwWmsStocktakeEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
