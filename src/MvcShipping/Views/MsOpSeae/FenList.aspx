<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - FenList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - FenList</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetFenList</h3><div>
<button type="button" onclick="load_GetFenList()">GetFenList</button>
<button type="button" onclick="act_SaveFen()">SaveFen</button>
<button type="button" onclick="act_DeleteFen()">DeleteFen</button>
</div><table id="t_GetFenList" border="1"></table>
<table id="r_GetFenList"></table><button type="button" onclick="addFen()">新行</button><button type="button" onclick="View.setRow('t_GetFenList', 'r_GetFenList')">改行</button><button type="button" onclick="pickCust()">选择 CUSTOMERNAME (GetCustomRefList)</button>
<table id="result" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "MANIFESTSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "VOYNO", "ETD", "CLOSINGDATE", "ETA", "PLACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "CONTRACTNO", "KGS", "CUSTOMSER", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "VESSELID", "ISSUEPLACEID", "HSCODE", "TRANSTATUS", "EDIREMARK", "SERVICECONTRACTNO", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "SHIPAGENCY", "ISPRINTPR"]);
// The master's house bills (its MASTERNO, not itself); a new one is keyed by a Guid with MASTERNO *, as SaveFen inserts it under the master.
View.rowForm("t_GetFenList", "r_GetFenList", ["HBLNO", "CUSTOMERNAME", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "GOODSNAME", "MARKS", "DESCRIPTION", "NOPKGS", "PKGS", "KINDPKGS", "KGS", "CBM", "REMARK"]);
function load_GetFenList() { if (loaded) View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("B.MASTERNO", loaded.BSNO) + " and B.BSNO<>'" + String(loaded.BSNO).replace(/'/g, "''") + "'" }, function (a) { View.table("t_GetFenList", View.found(a)); }); }
function addFen() { var keep = { BSNO: View.guid(), MASTERNO: "*", CUSTNO: "" }; ["MBLNO", "VESSEL", "VOYNO", "ETD", "ACCDATE", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "OP", "SALE", "CUSTSERVICE"].forEach(function (k) { keep[k] = View.text(loaded[k]); }); View.addFormRow("t_GetFenList", "r_GetFenList", keep); }
function act_SaveFen() { var rows = document.getElementById("t_GetFenList").rowsData || []; if (!rows.length) { alert("请选择记录"); return; } View.post('<%= Url.Action("SaveFen") %>', { bsno: loaded.BSNO, fenbody: JSON.stringify(rows) }, function (r) { if (r.Success !== false && r.success !== false) load_GetFenList(); }); }
function act_DeleteFen() { var rows = View.need("t_GetFenList"); if (!rows) return; if (!confirm("DeleteFen?")) return; View.post('<%= Url.Action("DeleteFen") %>', { fenbody: JSON.stringify(rows) }, function () { load_GetFenList(); }); }
// The house bill's client from the client list, into the row form (the master's form above holds a CUSTOMERNAME too).
function pickCust() { View.load("result", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }); document.getElementById("result").onopen = function (row) { var v = View.col(row, "CUSTOMERNAME"); for (var k in row) if (v === "" && /name$/i.test(k)) v = View.text(row[k]); document.querySelector("#r_GetFenList [name=CUSTOMERNAME]").value = v; }; }
function subs() { if (handle === "edit") load_GetFenList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
