<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportWMSRpt - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口库存报表 (ImportWMSRpt - Index)</h2>
<div id="search">
<label>COUNTRY (countryid) <input name="m.countryid" /></label>
<label>FACTORYNO <input name="FACTORYNO" /></label>
<label>CONTAINERNO <input name="CONTAINERNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ImportWMSRpt.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><label>GROUPBY <select id="a_GetGroupList_GROUPBY"><option value="Customer">Customer 客户</option><option value="Company">Company 公司</option></select></label> <button type="button" onclick="GetGroupList()">GetGroupList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the answers keep their rows as ROOT
function query() { View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function (r) { View.table("grid", View.found(r)); }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("FACTORYNO", View.col(row, "FACTORYNO"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetGroupList() {
    View.post('<%= Url.Action("GetGroupList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), GROUPBY: View.val("a_GetGroupList_GROUPBY", View.chosen(View.last || "grid")[0], "GROUPBY") }, function (r) { View.table("result", View.found(r)); });
}
query();
</script>
</asp:Content>
