<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptWms - RptVwWmsStocktakeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(RptWms - RptVwWmsStocktakeEdit)</h2>
<div id="search">
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>CONTRACTNO <input name="CONTRACTNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'RptWms.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("RptVwWmsStocktakeIndex") %>'">RptVwWmsStocktakeIndex</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDataListSum()">GetDataListSum</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetVwWmsDetailDataList") %>', { condition: View.condition("search"), sort: "" }); }
function GetDataListSum() {
    View.load("result", '<%= Url.Action("GetDataListSum") %>', { start: 0, limit: 100, sort: "", condition: "", condition2: "", condition3: View.condition("search"), condition4: "" });
}
query();
</script>
</asp:Content>
