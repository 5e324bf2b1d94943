<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Wms_StockTake - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>库存盘点 (Wms_StockTake - Index)</h2>
<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="vs.CUSTNO" /></label>
<label>CUSTOMERNAME <input name="vws.CUSTOMERNAME" /></label>
<label>CONTRACTNO <input name="vws.CONTRACTNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Wms_StockTake.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><label>GROUPBY <select id="a_GetGroupList_GROUPBY"><option value="Customer">按客户 (Customer)</option><option value="Company">按公司 (Company)</option></select></label> <button type="button" onclick="GetGroupList()">GetGroupList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetGroupList() {
    View.load("result", '<%= Url.Action("GetGroupList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), GROUPBY: document.getElementById("a_GetGroupList_GROUPBY").value });
}
query();
</script>
</asp:Content>
