<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - Audit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - Audit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDNO", "COMPANYID", "COMPANY", "BILLTYPE", "ORTYPE", "ORSTATUS", "ORSTATUSREF", "ORREASON", "BSDATE", "MBLNO", "HBLNO", "CUSTOMERNAME", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "VESSEL", "VOYNO", "ETD", "ETA", "PlACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "KGS", "TOTALNO", "CNTRTOTAL", "GOODSNAME", "INPUTBY", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "REMARK", "AUDITOPERATOR", "AUDITDATE", "AGENTID", "AGENT", "SPCHARGE"]);
function subs() { }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), billtype: View.query("billtype") || "0", ortype: View.query("ortype") || "0" }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
