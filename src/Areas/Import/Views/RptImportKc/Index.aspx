<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptImportKc - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口存仓报表 (RptImportKc - Index)</h2>
<div id="search">
<label>Billno <input name="Billno" /></label>
<label>ContractNo <input name="k.ContractNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'RptImportKc.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetWMSList()">GetWMSList 仓库维度查询</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function GetWMSList() {
    View.load("result", '<%= Url.Action("GetWMSList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
query();
</script>
</asp:Content>
