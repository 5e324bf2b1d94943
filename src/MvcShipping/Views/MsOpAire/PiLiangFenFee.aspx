<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAire - PiLiangFenFee" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAire - PiLiangFenFee</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>分单 (GetFenList: the master's house bills; a click chooses, Ctrl adds)</h3><table id="t_fen" border="1"></table>
<h3>费用 (FeeType 1 应收, 2 应付)</h3><table id="fee"></table>
<button type="button" onclick="View.picker('FeeName', '<%= Url.Action("GetFeeTypeRefList", "MsChFee") %>', { condition: '' })">选择 FeeName</button>
<button type="button" onclick="View.picker('CustomerName', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选择 CustomerName</button>
<button type="button" onclick="saveFees()">保存到选中业务 (MsChFee Save)</button>
<table id="result" border="1"></table>
<h3>选中业务的费用</h3><table id="t_fees" border="1"></table>
<script type="text/javascript">
// 批量分单费用: the chosen master's house bills (GetFenList by MASTERNO, not the master itself), one fee saved under each chosen one (MsChFee Save).
var OPTYPE = "op_Aire", handle = View.query("handle") || "add", loaded = null, LIST = "t_fen";
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "BLFRT", "OTFRT", "HBLBLFRT", "HBLOTFRT", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "UNIT", "CBM", "GOODSNAME", "KGS", "CUSTOMSER", "AIRLINES", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "CLASS", "CURR", "CUSTVALUE", "CUSTOMVALUE", "FEEKGS", "PRICE", "TTLFREIGHT", "OTFEE", "HANDINGINFO", "ACCOUNTINFO", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PFREIGHT", "CFREIGHT", "PSTATEMENT", "CSTATEMENT", "PTAX", "CTAX", "POTFREIGHT", "COTFREIGHT", "PCARRIEROT", "CCARRIEROT", "PTOTAL", "CTOTAL", "OTFEE1", "OTFEE1AMOUNT", "OTFEE2", "OTFEE2AMOUNT", "OTFEE3", "OTFEE3AMOUNT", "OTFEE4", "OTFEE4AMOUNT", "OTFEE5", "OTFEE5AMOUNT", "OTFEE6", "OTFEE6AMOUNT", "OTFEE7", "OTFEE7AMOUNT", "OTFEE8", "OTFEE8AMOUNT", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "TRADETYPE", "TRADETERM", "ISSUEBY", "ISSUEDATE", "ISSUEPLACE", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
View.form("fee", ["FeeType", "FeeName", "CustomerName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "Remark"]);
View.fill("fee", { FeeType: 1, Currency: "RMB", ExChangerate: 1, Quantity: 1 });
// each chosen bill gets the fee as a new row (its own GId; BsNo "*", which Save replaces by the bill; FeeStatus 1, entered)
function saveFees() {
    var bills = View.need(LIST), f = View.read("fee"); if (!bills) return;
    if (!f.FeeName) { alert("FeeName?"); return; }
    View.saveFees(bills.map(function (b) { return { bsno: b.BSNO, fees: [View.feeCopy(f, "<%= Session["USERID"] %>")] }; }), chosenFees);
}
function chosenFees() { var bills = View.chosen(LIST); if (!bills.length) return; View.billFees("t_fees", bills.map(function (b) { return b.BSNO; }), View.read("fee").FeeType || 1, OPTYPE); }
function loadFen() { View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("MASTERNO", loaded.BSNO) + " and B.BSNO<>'" + String(loaded.BSNO).replace(/'/g, "''") + "'" }, function (a) { View.table("t_fen", View.found(a)); }); }
document.getElementById("t_fen").addEventListener("click", chosenFees);
function subs() { if (handle === "edit") loadFen(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
