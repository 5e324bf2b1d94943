<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpZenmerio - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpZenmerio - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetSaleDataList</h3><div>
<button type="button" onclick="load_GetSaleDataList()">GetSaleDataList</button>
</div><table id="t_GetSaleDataList" border="1"></table>
<h3>GetFenList</h3><div>
<button type="button" onclick="load_GetFenList()">GetFenList</button>
</div><table id="t_GetFenList" border="1"></table>
<h3>GetBodyList</h3><div>
<button type="button" onclick="load_GetBodyList()">GetBodyList</button>
</div><table id="t_GetBodyList" border="1"></table>
<table id="r_GetBodyList"></table><button type="button" onclick="View.addFormRow('t_GetBodyList', 'r_GetBodyList', { BSNO: '*', CTN_ID: View.guid() })">新行</button><button type="button" onclick="View.setRow('t_GetBodyList', 'r_GetBodyList')">改行</button><button type="button" onclick="delCtn()">删行 (DeleteDetail)</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "ENTERP", "CORPID", "SALEDEPT", "CREATETIME", "VESSEL", "VOYNO", "ETD", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "COUNTRYOFORIGIN", "NUMBERPLATE", "CONTRACTNO", "UNITS", "BALES", "KGS", "NETWEIGHT", "CUSTOMSER", "CUSTOMNO", "CUSTOMDATE", "INSPECTION", "INSPECTIONNO", "INSPECTIONDATE", "TRANSNO", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "CLOSINGDATE", "ETA", "PlACERECEIPT", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "DPAGE", "DLABEL", "LINKMAN", "VESSELID", "ISSUEPLACEID", "UNITOFWEIGHT", "FBP", "BMDDATE", "MDTDATE", "MT", "TRADINGAGENCY", "GOODSTYPENAME", "TRADETYPE", "SHOWNAME", "EMAIL", "TEL", "FAX", "TARRIFSPAIEDTIEM", "APPROVENO", "GRADE", "NOR", "STORAGENAME", "ISFORCEDTODESPATCH", "BSKGS", "ACTUALKGS", "DRAFTKGS", "WHARFSKGS", "WMSINKGS", "WMSOUTKGS", "DIFFERENCEKGS", "WATERCONTENT", "WATERDENSITY", "IMPORTVALUE", "UNITPRICE", "CURRENCY", "UPDATETIME", "LEVELS", "BSTYPE", "PARENTID", "WMSTYPE", "OPSTATUS", "CHANGEDOCDATE", "TRADETERM", "FENPIAO", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
View.billPicks("fields");
function load_GetSaleDataList() { if (loaded) View.fetch('<%= Url.Action("GetSaleDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("PARENTID", loaded.BSNO) }, function (a) { View.table("t_GetSaleDataList", View.found(a)); }); }
function load_GetFenList() { if (loaded) View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("PARENTID", loaded.BSNO) }, function (a) { View.table("t_GetFenList", View.found(a)); }); }
View.rowForm("t_GetBodyList", "r_GetBodyList", ["CTN_ID", "BSNO", "CTNCODE", "SIZE", "CTN", "CTNNUM", "TEU", "CTNALL", "CNTRNO", "SEALNO", "PKGS", "KGS", "CBM", "REMARK", "KINDPKGS", "TAREWEIGHT", "GOODSNAME"]);
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
// 删行: a new container (BSNO *) is only taken out of the list; a stored one is deleted at once (DeleteDetail by its CTN_ID).
function delCtn() {
    var rows = View.need("t_GetBodyList"); if (!rows || !confirm("Delete?")) return;
    var t = document.getElementById("t_GetBodyList"); View.table("t_GetBodyList", t.rowsData.filter(function (r) { return rows.indexOf(r) < 0; }));
    rows.forEach(function (r) { if (r.BSNO && r.BSNO !== "*") View.post('<%= Url.Action("DeleteDetail") %>', { data: JSON.stringify(r) }); });
}
function subs() { if (handle !== "edit") return; load_GetSaleDataList(); load_GetFenList(); load_GetBodyList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add" && !rec.BSNO) rec.BSNO = View.guid(); if (rec.ETD === undefined) rec.ETD = ""; if (rec.BSDATE === undefined) rec.BSDATE = ""; var parts = View.parts(rec, 3); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], data3: parts[2], body: JSON.stringify(document.getElementById("t_GetBodyList").rowsData || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["MBLNO", "CUSTNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
