<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="Finance - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>融资 (Finance - Index)</h2>
<div id="search">
<label>F_NO <input name="f.F_NO" /></label>
<label>MAINNO <input name="f.MAINNO" /></label>
<label>F_STATUS <input name="F_STATUS" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Finance.xls')">导出</button>
<button type="button" onclick="openView('<%= Url.Action("AppEdit") %>')">AppEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("AppIndex") %>'">AppIndex</button>
<button type="button" onclick="openView('<%= Url.Action("BankStlEdit") %>')">BankStlEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("BankStlIndex") %>'">BankStlIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="AuditSave()">AuditSave</button></div>
<div> <button type="button" onclick="GetFinanceBody()">GetFinanceBody</button></div>
<div> <button type="button" onclick="GetBodyList()">GetBodyList</button></div>
<div> <button type="button" onclick="GetBodyAddList()">GetBodyAddList</button></div>
<div> <button type="button" onclick="SubmitAuditList()">SubmitAuditList</button></div>
<div> <button type="button" onclick="SubmitAuditBackList()">SubmitAuditBackList</button></div>
<div> <button type="button" onclick="GetBankList()">GetBankList</button></div>
<div> <button type="button" onclick="GetAddBankFinalList()">GetAddBankFinalList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, condition: View.condition("search"), sort: "" }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("f.F_NO", View.col(row, "F_NO"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("F_NO", View.col(rows[0], "F_NO"))); }
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function AuditSave() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditSave") %>', { opstatus: "edit", data: JSON.stringify(rows[0]), FinanceFee: "[]", FinanceBank: "[]" }, function (r) { if (r.Success || r.success) query(); });
}
function GetFinanceBody() {
    View.load("result", '<%= Url.Action("GetFinanceBody") %>', { start: 0, limit: 100, condition: View.condition("search"), sort: "" });
}
function GetBodyList() {
    View.load("result", '<%= Url.Action("GetBodyList") %>', { condition: View.condition("search") });
}
function GetBodyAddList() {
    View.load("result", '<%= Url.Action("GetBodyAddList") %>', { condition: View.condition("search") });
}
function SubmitAuditList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAuditList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function SubmitAuditBackList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAuditBackList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function GetBankList() {
    View.load("result", '<%= Url.Action("GetBankList") %>', { condition: View.condition("search") });
}
function GetAddBankFinalList() {
    View.load("result", '<%= Url.Action("GetAddBankFinalList") %>', { start: 0, limit: 100, condition: View.condition("search"), sort: "" });
}
query();
</script>
</asp:Content>
