<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="Finance - BankStlIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>融资银行结算 (Finance - BankStlIndex)</h2>
<div id="search">
<label>F_NO <input name="b.F_NO" /></label>
<label>CUSTOMER <input name="b.CUSTOMER" /></label>
<label>REMARK <input name="b.REMARK" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Finance.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("BankStlEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("Edit") %>')">Edit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
</div>
<div id="acts">
<div> <button type="button" onclick="DeleteBankStl()">DeleteBankStl</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the settlements (IMPORT_FINANCE_BODY rows, what BankStlEdit opens and DeleteBankStl deletes)
function query() { View.load("grid", '<%= Url.Action("GetFinanceBody") %>', { start: 0, limit: 100, condition: View.condition("search"), sort: "" }); }
function openRow(row) { location.href = '<%= Url.Action("BankStlEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("F_NO", View.col(row, "F_NO"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("F_NO", View.col(rows[0], "F_NO"))); }
function DeleteBankStl() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteBankStl?")) return;
    View.post('<%= Url.Action("DeleteBankStl") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
