<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSeaeOrder - WebBillEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSeaeOrder - WebBillEdit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ORDNO", "BSNO", "ORSTATUS", "ORSTATUSREF", "ORREASON", "BSDATE", "MBLNO", "CUSTNO", "CUSTOMERNAME", "ORDTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "VESSEL", "VOYNO", "ETD", "PlACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "KGS", "TOTALNO", "CNTRTOTAL", "GOODSNAME", "INPUTBY", "INVNO", "CARGOID", "DCLASS", "HSCODE", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "STLNAME", "STLDATE", "OCEANFEE", "ISUSD", "ISCOMMISSIONBACK", "SALE", "CARRIER", "CARRIERATTN", "CARRIERTEL", "CARRIEREMAIL", "FORWARDER", "FORWARDERATTN", "FORWARDERTEL", "FORWARDEREMAIL", "PACKINGTYPE", "OP", "CUSTSERVICE", "DOC", "AUDITOPERATOR", "AUDITDATE", "OPERATORTEL", "OPERATOREMAIL", "ContractNo", "AMSShipper", "AMSConsignee", "AMSNotifyparty"]);
function subs() { }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
