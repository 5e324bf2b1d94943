<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - FenAdd" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - FenAdd</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetDataList</h3><div>
<button type="button" onclick="load_GetDataList()">GetDataList</button>
<button type="button" onclick="load_GetBodyList()">GetBodyList (CTN_ID)</button>
<button type="button" onclick="act_AddFenAdd()">AddFenAdd</button>
</div><table id="t_GetDataList" border="1"></table><table id="t_GetBodyList" border="1"></table>
<h3>GetFenList</h3><div>
<button type="button" onclick="load_GetFenList()">GetFenList</button>
<button type="button" onclick="act_CancelFenAdd()">CancelFenAdd</button>
</div><table id="t_GetFenList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "MANIFESTSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "VOYNO", "ETD", "CLOSINGDATE", "ETA", "PLACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "CONTRACTNO", "KGS", "CUSTOMSER", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "VESSELID", "ISSUEPLACEID", "HSCODE", "TRANSTATUS", "EDIREMARK", "SERVICECONTRACTNO", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "SHIPAGENCY", "ISPRINTPR"]);
// Other bills (GetDataList's condition is on its bills, B) join the chosen master through AddFenAdd, with one of its containers (CTN_ID) if one is chosen; CancelFenAdd takes its house bills out again.
function q(v) { return "'" + String(v).replace(/'/g, "''") + "'"; }
function load_GetDataList() { if (loaded) View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: "B.BSNO<>" + q(loaded.BSNO) + " and B.MASTERNO<>" + q(loaded.BSNO), load: "" }, function (a) { View.table("t_GetDataList", View.found(a)); }); }
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
function load_GetFenList() { if (loaded) View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: "B.MASTERNO=" + q(loaded.BSNO) + " and B.BSNO<>" + q(loaded.BSNO) }, function (a) { View.table("t_GetFenList", View.found(a)); }); }
function act_AddFenAdd() { var rows = View.need("t_GetDataList"); if (!rows) return; var ctn = View.chosen("t_GetBodyList"); View.post('<%= Url.Action("AddFenAdd") %>', { bsno: loaded.BSNO, data: JSON.stringify(rows), ctnid: ctn.length ? ctn[0].CTN_ID : "" }, function () { load_GetDataList(); load_GetFenList(); }); }
function act_CancelFenAdd() { var rows = View.need("t_GetFenList"); if (!rows) return; View.post('<%= Url.Action("CancelFenAdd") %>', { data: JSON.stringify(rows) }, function () { load_GetDataList(); load_GetFenList(); }); }
function subs() { if (handle === "edit") { load_GetDataList(); load_GetBodyList(); load_GetFenList(); } }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
