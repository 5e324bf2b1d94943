<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CWAudit - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>财务复核 (CWAudit - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>name <input name="name" /></label>
<label>ContractNo <input name="ContractNo" /></label>
<label>VOUCHERNO <input name="VOUCHERNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'CWAudit.xls')">导出</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.post('<%= Url.Action("GetAuditDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function (r) { View.table("grid", View.found(r)); }); }
// a contract opens with its fees (the fees' BSNO is the contract's number)
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&billno=' + encodeURIComponent(View.col(row, "ContractNo")); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
