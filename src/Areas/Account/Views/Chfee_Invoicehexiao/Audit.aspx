<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Invoicehexiao - Audit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票核销 (Chfee_Invoicehexiao - Audit)</h2>
<div id="search">
<label>BILLNO <input name="i.BILLNO" /></label>
<label>CUSTOMERNAME <input name="i.CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="i.BILLSTATUS" /></label>
<label>isaudit <input id="q_isaudit" value="<%: Request["isaudit"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Invoicehexiao.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="SubmitAuditList()">SubmitAuditList 批量提交</button></div>
<div> <button type="button" onclick="SubmitAuditBackList()">SubmitAuditBackList 批量反提交</button></div>
<div> <button type="button" onclick="AuditList()">AuditList 批量审核</button></div>
<div> <button type="button" onclick="AuditBackList()">AuditBackList 批量反审核</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetAuditDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), isaudit: View.val("q_isaudit") }); }
function SubmitAuditList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAuditList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function SubmitAuditBackList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAuditBackList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function AuditList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditList") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function AuditBackList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditBackList") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
