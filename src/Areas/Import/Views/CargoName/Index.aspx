<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CargoName - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>客户品名 (CargoName - Index)</h2>
<div id="search">
<span id="client"><label>CLIENTGID <input name="CLIENTGID" /></label></span>
<label>FACTORYNO <input name="FACTORYNO" /></label>
<label>REMARK <input name="REMARK" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'CargoName.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetCargoNameList()">GetCargoNameList 品名列表</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetFactoryNoList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&client=' + encodeURIComponent(View.col(row, "CLIENTGID")); }   // a client's factory numbers and names
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
document.getElementById("result").onopen = openRow;   // a names row opens its client too (one with names and no factory number has no row in the grid)
function GetCargoNameList() {   // Import_CargoName has no FACTORYNO or REMARK: the client's part of the search alone
    View.load("result", '<%= Url.Action("GetCargoNameList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("client") });
}
query();
</script>
</asp:Content>
