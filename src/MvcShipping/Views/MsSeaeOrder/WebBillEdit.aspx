<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSeaeOrder - WebBillEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSeaeOrder - WebBillEdit</h2>
<%-- The bill that a web booking's customer sent (GetWebBillData) with its containers (GetWebBodyList): taken into the sea export bill as the form holds it, the fields whose UP... is true (AuditWebOrderBillForm), or refused with a reason (AuditBackWebOrderBill). --%>
<table id="auditf"></table>
<button type="button" onclick="accept()">接受 (AuditWebOrderBillForm)</button>
<button type="button" onclick="refuse()">拒绝 (AuditBackWebOrderBill)</button>
<button type="button" onclick="location.href = '<%= Url.Action("WebAudit") %>'">返回 (WebAudit)</button>
<pre id="out"></pre>
<table id="fields"></table>
<h3>箱 (GetWebBodyList)</h3>
<table id="ctns" border="1"></table>
<script type="text/javascript">
var loaded = null, cond = View.query("condition");
View.form("auditf", ["ACCDATE", "OP", "CUSTSERVICE", "ORREASON"]);
View.billPicks("auditf");
View.booksMonth("auditf", ["ACCDATE"]);   // the books' month, which a new bill is dated in
function load() {
    View.fetch('<%= Url.Action("GetWebBillData") %>', { condition: cond }, function (r) { loaded = View.record(r) || {}; if (!document.getElementById("fields").rows.length) View.form("fields", Object.keys(loaded)); View.fill("fields", loaded); });
    View.fetch('<%= Url.Action("GetWebBodyList") %>', { condition: cond }, function (a) { View.table("ctns", View.found(a)); View.editable("ctns"); });
}
function accept() {
    var a = View.read("auditf"), parts = View.parts(View.entered("fields", loaded), 2);
    View.post('<%= Url.Action("AuditWebOrderBillForm") %>', { data: parts[0], data2: parts[1], body: JSON.stringify(View.rowsOf("ctns")), accdate: a.ACCDATE || "", op: a.OP || "", custservice: a.CUSTSERVICE || "" }, function (r) { if (r.Success) load(); });
}
function refuse() { var a = View.read("auditf"), parts = View.parts(View.entered("fields", loaded), 2); View.post('<%= Url.Action("AuditBackWebOrderBill") %>', { data: JSON.stringify(View.entered("fields", loaded)), orreason: a.ORREASON || "" }, function (r) { if (r.Success) load(); }); }
load();
</script>
</asp:Content>
