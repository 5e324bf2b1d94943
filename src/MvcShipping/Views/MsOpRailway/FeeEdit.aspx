<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - FeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - FeeEdit</h2>

<p><a href="<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_railway&amp;type=1">应收费用 (MsChFee)</a> <a href="<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_railway&amp;type=2">应付费用 (MsChFee)</a></p>
<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "CREATETIME", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "TRANSNO", "TRAINNO", "TRANSTYPE", "BLTYPE", "TRANSDIRECT", "CARRIER", "PLACELOADID", "PlACERECEIPT", "PLACELOAD", "PLACELOADENAME", "DESTINATIONID", "DESTINATION", "DESTINATIONENAME", "DESTINATIONDETAIL", "PLACETRANSITID", "PLACETRANSIT", "PLACETRANSITENAME", "SETOUTDATE", "TRAINREPORTDATE", "TRAINDAY", "STATIONTIME", "ETA", "PREVESSEL", "PREVOY", "VESSELDAY", "CUSTOMDATE", "CUSTOMCLEARDATE", "CUSTOMTRANSITCORP", "REPLACEDOCDATE", "SHENCODE", "CODESTATUS", "SHENCODETIME", "GIVECODETIME", "ARRIVEPLACETRANSIT", "SETOUTPLACETRANSIT", "TRANSITDAY", "RETRAINNO", "FRPLACETRANSITID", "FRPLACETRANSIT", "ARRIVEFRPLACETRANSIT", "ARRIVALDATE", "RECTNTYPE", "RECTNDATE", "ONROADDATE", "ONROADPLACE", "RETURNCTNCORP", "RETURNDATE", "RECEIVECTNDATE", "RECEIVEYARD", "CTNSOURCE", "CTNALL", "CTNNUM", "CNTRNO", "SEALNO", "FRSEALNO", "PKGS", "KINDPKGS", "CBM", "GOODSNAME", "KGS", "CTNWEIGHT", "ORDERNO", "ISVOU", "VOUNO", "REMARK", "DOC", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "ISPRINTPR"]);
function subs() { }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
