<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSeaeOrder - WebEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSeaeOrder - WebEdit</h2>
<%-- A web booking (GetWebData) with its containers (GetWebBodyList), accepted as a sea export bill as the form and the containers then hold it (AuditWebOrderForm, type 海运出口) or refused with a reason (AuditBackWebOrderForm). --%>
<table id="auditf"></table>
<button type="button" onclick="accept()">接受 (AuditWebOrderForm)</button>
<button type="button" onclick="refuse()">拒绝 (AuditBackWebOrderForm)</button>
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
View.form("fields", ["ORDNO", "BSNO", "ORSTATUS", "ORSTATUSREF", "ORREASON", "BSDATE", "MBLNO", "CUSTNO", "CUSTOMERNAME", "ORDTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "VESSEL", "VOYNO", "ETD", "PlACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "KGS", "TOTALNO", "CNTRTOTAL", "GOODSNAME", "INPUTBY", "INVNO", "CARGOID", "DCLASS", "HSCODE", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "STLNAME", "STLDATE", "OCEANFEE", "ISUSD", "ISCOMMISSIONBACK", "SALE", "CARRIER", "CARRIERATTN", "CARRIERTEL", "CARRIEREMAIL", "FORWARDER", "FORWARDERATTN", "FORWARDERTEL", "FORWARDEREMAIL", "PACKINGTYPE", "OP", "CUSTSERVICE", "DOC", "AUDITOPERATOR", "AUDITDATE", "OPERATORTEL", "OPERATOREMAIL", "ContractNo", "AMSShipper", "AMSConsignee", "AMSNotifyparty"]);
function load() {
    View.fetch('<%= Url.Action("GetWebData") %>', { condition: cond }, function (r) { loaded = View.record(r) || {}; View.fill("fields", loaded); });
    View.fetch('<%= Url.Action("GetWebBodyList") %>', { condition: cond }, function (a) { View.table("ctns", View.found(a)); View.editable("ctns"); });
}
function accept() {
    var a = View.read("auditf"), parts = View.parts(View.entered("fields", loaded), 2);
    View.post('<%= Url.Action("AuditWebOrderForm") %>', { data: parts[0], data2: parts[1], body: JSON.stringify(View.rowsOf("ctns")), accdate: a.ACCDATE || "", op: a.OP || "", custservice: a.CUSTSERVICE || "", type: "海运出口" }, function (r) { if (r.Success) load(); });
}
function refuse() { var a = View.read("auditf"), parts = View.parts(View.entered("fields", loaded), 2); View.post('<%= Url.Action("AuditBackWebOrderForm") %>', { data: parts[0], data2: parts[1], orreason: a.ORREASON || "" }, function (r) { if (r.Success) load(); }); }
load();
</script>
</asp:Content>
