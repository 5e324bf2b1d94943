<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSeaeOrder - Audit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSeaeOrder - Audit</h2>
<%-- The bookings to audit (GetAuditDataList): the chosen ones accepted as sea export bills (AuditOrder, under the month, operator and
     customer service given) or refused with a reason (AuditBackOrder); the booking opened below (a double click) accepted or refused as
     its form then holds it (AuditOrderForm, AuditBackOrderForm). --%>
<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ORSTATUS (1 提交) <input name="ORSTATUS" data-op="=" value="1" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<table id="auditf"></table>
<button type="button" onclick="each('<%= Url.Action("AuditOrder") %>')">审核 (AuditOrder)</button>
<button type="button" onclick="each('<%= Url.Action("AuditBackOrder") %>')">驳回 (AuditBackOrder)</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<h3>双击的订舱 (AuditOrderForm / AuditBackOrderForm)</h3>
<button type="button" onclick="formAudit('<%= Url.Action("AuditOrderForm") %>')">审核 (AuditOrderForm)</button>
<button type="button" onclick="formAudit('<%= Url.Action("AuditBackOrderForm") %>')">驳回 (AuditBackOrderForm)</button>
<table id="fields"></table>
<script type="text/javascript">
var loaded = null;
View.form("auditf", ["ACCDATE", "OP", "CUSTSERVICE", "ORREASON"]);
View.billPicks("auditf");
View.booksMonth("auditf", ["ACCDATE"]);   // the books' month, which a new bill is dated in
View.form("fields", ["ORDNO", "BSNO", "ORSTATUS", "ORSTATUSREF", "ORREASON", "BSDATE", "MBLNO", "CUSTNO", "CUSTOMERNAME", "ORDTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "VESSEL", "VOYNO", "ETD", "PlACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "KGS", "TOTALNO", "CNTRTOTAL", "GOODSNAME", "INPUTBY", "INVNO", "CARGOID", "DCLASS", "HSCODE", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "STLNAME", "STLDATE", "OCEANFEE", "ISUSD", "ISCOMMISSIONBACK", "SALE", "CARRIER", "CARRIERATTN", "CARRIERTEL", "CARRIEREMAIL", "FORWARDER", "FORWARDERATTN", "FORWARDERTEL", "FORWARDEREMAIL", "PACKINGTYPE", "OP", "CUSTSERVICE", "DOC", "AUDITOPERATOR", "AUDITDATE", "OPERATORTEL", "OPERATOREMAIL", "ContractNo", "AMSShipper", "AMSConsignee", "AMSNotifyparty"]);
function args() { var a = View.read("auditf"); return { accdate: a.ACCDATE || "", op: a.OP || "", custservice: a.CUSTSERVICE || "", orreason: a.ORREASON || "" }; }
function query() { View.fetch('<%= Url.Action("GetAuditDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function each(url) {
    var rows = View.need("grid"); if (!rows) return;
    (function next(i) { if (i < rows.length) { var f = args(); f.data = JSON.stringify(rows[i]); View.post(url, f, function () { next(i + 1); }); } else query(); })(0);
}
document.getElementById("grid").onopen = function (row) { loaded = row; View.fill("fields", row); };
function formAudit(url) {
    if (!loaded) return alert("请选择记录");
    var f = args(), parts = View.parts(View.entered("fields", loaded), 2); f.data = parts[0]; f.data2 = parts[1];
    View.post(url, f, function (r) { if (r.Success) { loaded = null; query(); } });
}
query();
</script>
</asp:Content>
