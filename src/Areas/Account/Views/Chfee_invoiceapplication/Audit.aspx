<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="chfee_invoiceapplication - Audit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票申请编辑界面显示 (chfee_invoiceapplication - Audit)</h2>
<div id="search">
<label>BILLNO <input name="i.BILLNO" /></label>
<label>BSNO <input name="i.BSNO" /></label>
<label>MBLNO <input name="i.MBLNO" /></label>
<label>CUSTOMERNAME <input name="i.CUSTOMERNAME" /></label>
<label>isaudit <input id="q_isaudit" value="<%: Request["isaudit"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'chfee_invoiceapplication.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="SubmitAuditList()">SubmitAuditList 审核批准</button></div>
<div> <button type="button" onclick="SubmitAuditBackList()">SubmitAuditBackList</button></div>
<div> <button type="button" onclick="AuditList()">AuditList 状态审核</button></div>
<div> <button type="button" onclick="AuditBackList()">AuditBackList 审核批准</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetAuditDataList", "chfee_invoiceapplication") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), isaudit: View.val("q_isaudit") }); }
function SubmitAuditList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAuditList", "chfee_invoiceapplication") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function SubmitAuditBackList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAuditBackList", "chfee_invoiceapplication") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function AuditList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditList", "chfee_invoiceapplication") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function AuditBackList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditBackList", "chfee_invoiceapplication") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
