<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="FinanceOut - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>融出 (FinanceOut - Index)</h2>
<div id="search">
<label>F_NO <input name="F_NO" /></label>
<label>MAINNO <input name="MAINNO" /></label>
<label>CUSTOMER <input name="CUSTOMER" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'FinanceOut.xls')">导出</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the financings submitted (F_STATUS 提交融资), as the screen lists them
function query() { var c = View.condition("search"); View.load("grid", '<%= Url.Action("GetDataList", "Finance") %>', { start: 0, limit: 100, sort: "", condition: "F_STATUS='提交融资'" + (c ? " and " + c : "") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("F_NO", View.col(row, "F_NO"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
