<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - HistryFenIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - HistryFenIndex</h2>

<div id="search">
<label>B.HBLNO <input name="B.HBLNO" /></label>
<label>B.SHIPPER <input name="B.SHIPPER" /></label>
<label>B.CONSIGNEE <input name="B.CONSIGNEE" /></label>
</div>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="copyFen()">复制到本票 (SaveFen)</button>
<a href="<%= Url.Action("FenList") %>?handle=edit&amp;condition=<%: Url.Encode(Request["condition"]) %>">本票分票 (FenList)</a>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>The client's house bills under other masters (GetFenList; choose them: click, Ctrl+click)</h3>
<table id="grid" border="1"></table>
<h3>This bill (the master)</h3>
<table id="fields"></table>
<script type="text/javascript">
// A house-bill history: the house bills (分票) of this client's other masters; the chosen ones are copied under this master
// by SaveFen as new house bills (their own BSNO, MASTERNO *, no CUSTNO or HBLNO: SaveFen numbers them, the HBLNO is entered on FenList),
// with the master's vessel, voyage, ETD and ports.
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "MANIFESTSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "VOYNO", "ETD", "CLOSINGDATE", "ETA", "PLACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "CONTRACTNO", "KGS", "CUSTOMSER", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "VESSELID", "ISSUEPLACEID", "HSCODE", "TRANSTATUS", "EDIREMARK", "SERVICECONTRACTNO", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "SHIPAGENCY", "ISPRINTPR"]);
function query() { if (!loaded) return; var c = View.condition("search"); View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: "B.MASTERNO<>B.BSNO and B.MASTERNO<>'" + String(loaded.BSNO).replace(/'/g, "''") + "' and " + View.key("B.CUSTOMERNAME", loaded.CUSTOMERNAME) + (c ? " and " + c : "") }, function (a) { View.table("grid", View.found(a)); }); }
function copyFen() { var rows = View.need("grid"); if (!rows) return; var fen = rows.map(function (r) { var f = JSON.parse(JSON.stringify(r)); f.BSNO = View.guid(); f.MASTERNO = "*"; f.CUSTNO = ""; f.HBLNO = "";
        ["MBLNO", "VESSEL", "VOYNO", "ETD", "ACCDATE", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "OP", "SALE", "CUSTSERVICE"].forEach(function (k) { f[k] = View.text(loaded[k]); }); return f; });
    View.post('<%= Url.Action("SaveFen") %>', { bsno: loaded.BSNO, fenbody: JSON.stringify(fen) }); }
function subs() { if (handle === "edit") query(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
