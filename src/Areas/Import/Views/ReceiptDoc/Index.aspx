<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ReceiptDoc - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>单证文件 (ReceiptDoc - Index)</h2>
<div id="search">
<label>ContractNo <input name="M.ContractNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ReceiptDoc.xls')">导出</button>
<button type="button" onclick="edit()">新增 (the chosen contract's document)</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDocList()">GetDocList</button></div>
<div> <button type="button" onclick="GetDocPubList()">GetDocPubList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
// a contract's documents are kept and listed under its number (BSNO)
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=add&BSNO=' + encodeURIComponent(View.col(row, "ContractNo")); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetDocList() {
    var rows = View.need("grid"); if (rows) View.load("result", '<%= Url.Action("GetDocList") %>', { condition: View.key("BSNO", View.col(rows[0], "ContractNo")) });
}
function GetDocPubList() {
    var rows = View.need("grid"); if (rows) View.load("result", '<%= Url.Action("GetDocPubList") %>', { condition: View.key("BSNO", View.col(rows[0], "ContractNo")) });
}
query();
</script>
</asp:Content>
