<%@ Page Language="C#" MasterPageFile="~/Areas/RptMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptPcHeadQry - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>派车单查询 (MsRptPcHeadQry - Index)</h2>
<div id="search">
<label>BillNo <input name="A.BillNo" /></label>
<label>TruckNo <input name="A.TruckNo" /></label>
<label>MblNo <input name="A.MblNo" /></label>
<label>ExpDate 从 <input name="A.ExpDate" data-op="&gt;=" /></label>
<label>ExpDate 到 <input name="A.ExpDate" data-op="&lt;=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsRptPcHeadQry.xls')">导出</button>
</div>
<div id="acts">
<div><button type="button" onclick="openView('<%= Url.Action("Edit", "ValreRelPc", new { area = "TruckMng" }) %>')">ValreRelPc_Edit (打开选中的派车单)</button></div>
<div> <button type="button" onclick="QryData_ZALDEREN()">QryData_ZALDEREN 查询列表-查询移动中的车次</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("QryData") %>', { start: 0, limit: 100, condition: View.condition("search") || "1=1", sort: "" }); }
// the chosen dispatch opened on TruckMng's form, by its GID (as TruckMng's MsRptPcHeadQry does)
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function QryData_ZALDEREN() {
    View.load("result", '<%= Url.Action("QryData_ZALDEREN") %>', { start: 0, limit: 100, condition: View.condition("search") || "1=1", sort: "" });
}
query();
</script>
</asp:Content>
