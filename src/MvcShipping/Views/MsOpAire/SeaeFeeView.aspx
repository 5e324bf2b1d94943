<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAire - SeaeFeeView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAire - SeaeFeeView</h2>

<p><a href="<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_Aire&amp;type=1">应收费用录入 (MsChFee)</a> <a href="<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_Aire&amp;type=2">应付费用录入 (MsChFee)</a></p>
<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>应收费用 (MsChFee GetDataList, FeeType 1)</h3><table id="t_dr" border="1"></table>
<h3>应付费用 (MsChFee GetDataList, FeeType 2)</h3><table id="t_cr" border="1"></table>
<h3>利润 (MsChFee GetGainData)</h3><table id="t_gain" border="1"></table>
<script type="text/javascript">
// The chosen bill with its receivable and payable fees and its gain (MsChFee), read only; the links above open its fees for entry.
var OPTYPE = "op_Aire", handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "BLFRT", "OTFRT", "HBLBLFRT", "HBLOTFRT", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "UNIT", "CBM", "GOODSNAME", "KGS", "CUSTOMSER", "AIRLINES", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "CLASS", "CURR", "CUSTVALUE", "CUSTOMVALUE", "FEEKGS", "PRICE", "TTLFREIGHT", "OTFEE", "HANDINGINFO", "ACCOUNTINFO", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PFREIGHT", "CFREIGHT", "PSTATEMENT", "CSTATEMENT", "PTAX", "CTAX", "POTFREIGHT", "COTFREIGHT", "PCARRIEROT", "CCARRIEROT", "PTOTAL", "CTOTAL", "OTFEE1", "OTFEE1AMOUNT", "OTFEE2", "OTFEE2AMOUNT", "OTFEE3", "OTFEE3AMOUNT", "OTFEE4", "OTFEE4AMOUNT", "OTFEE5", "OTFEE5AMOUNT", "OTFEE6", "OTFEE6AMOUNT", "OTFEE7", "OTFEE7AMOUNT", "OTFEE8", "OTFEE8AMOUNT", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "TRADETYPE", "TRADETERM", "ISSUEBY", "ISSUEDATE", "ISSUEPLACE", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
function fees(bill) { if (!bill) return; [1, 2].forEach(function (type) { View.load(type === 1 ? "t_dr" : "t_cr", '<%= Url.Action("GetDataList", "MsChFee") %>', { billno: bill, type: type, optype: OPTYPE, condition: "" }); }); }
function subs() { if (handle !== "edit") return; fees(loaded.BSNO); View.load("t_gain", '<%= Url.Action("GetGainData", "MsChFee") %>', { bsno: loaded.BSNO }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
