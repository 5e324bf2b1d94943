<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - Audit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - Audit</h2>
<%-- Every company's orders of one kind (GetAuditDataList by billtype; AuditImport opens it with 1): the chosen ones made into a
     sea export bill (AddSeae) or a bill of MsOpZenmerio (AddZenmerio) under the operator and customer service chosen, or sent back
     to entry (SubmitAuditBack); a sea export bill (MsOpSeae's list) taken in as an order (ImportSeae). --%>
<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ORSTATUS (1 提交) <input name="ORSTATUS" data-op="=" value="1" /></label>
</div>
<div id="qargs"><label>billtype <input name="billtype" readonly="readonly" /></label>
<button type="button" onclick="query()">查询</button> <button type="button" onclick="edit()">打开订单 (Edit)</button></div>
<table id="auditf"></table>
<button type="button" onclick="make('<%= Url.Action("AddSeae") %>')">生成海运出口 (AddSeae)</button>
<button type="button" onclick="make('<%= Url.Action("AddZenmerio") %>')">生成 (AddZenmerio)</button>
<button type="button" onclick="back()">退回 (SubmitAuditBack)</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<h3>海运出口业务 (MsOpSeae/GetDataList): 选中的引入为订单 (ImportSeae)</h3>
<div id="seaeSearch"><label>MBLNO <input name="MBLNO" /></label> <label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="bills()">查询</button> <button type="button" onclick="importBills()">ImportSeae</button></div>
<table id="seae" border="1"></table>
<script type="text/javascript">
var billtype = View.query("billtype") || "0";
View.fill("qargs", { billtype: billtype });
View.form("auditf", ["ACCDATE", "OP", "CUSTSERVICE"]);
View.billPicks("auditf");
View.booksMonth("auditf", ["ACCDATE"]);   // the books' month, which a new bill is dated in
function query() { View.fetch('<%= Url.Action("GetAuditDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search"), billtype: billtype }, function (a) { View.table("grid", View.found(a)); }); }
function edit(row) { var rows = row ? [row] : View.need("grid"); if (rows) location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", rows[0].BSNO)) + "&billtype=" + billtype + "&ortype=" + rows[0].ORTYPE; }
document.getElementById("grid").onopen = edit;
function make(url) {
    var rows = View.need("grid"), a = View.read("auditf"); if (!rows) return;
    View.post(url, { data: JSON.stringify(rows), accdate: a.ACCDATE || "", op: a.OP, custservice: a.CUSTSERVICE }, query);
}
function back() {
    var rows = View.need("grid"); if (!rows) return;
    (function next(i) { if (i < rows.length) View.post('<%= Url.Action("SubmitAuditBack") %>', { data: JSON.stringify(rows[i]) }, function () { next(i + 1); }); else query(); })(0);
}
function bills() { View.fetch('/MvcShipping/MsOpSeae/GetDataList', { start: 0, limit: 200, sort: "", condition: View.condition("seaeSearch"), load: "" }, function (a) { View.table("seae", View.found(a)); }); }
function importBills() { var rows = View.need("seae"); if (rows) View.post('<%= Url.Action("ImportSeae") %>', { data: JSON.stringify(rows) }, query); }
query();
</script>
</asp:Content>
