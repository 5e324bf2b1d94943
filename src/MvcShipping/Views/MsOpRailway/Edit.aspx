<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="if (handle === 'edit') location.href = '<%= Url.Action("BillEdit") %>?bsno=' + encodeURIComponent(loaded.BSNO)">运单 (BillEdit)</button>
<pre id="out"></pre>
<h3>GetCustomRefList</h3><div>
<button type="button" onclick="load_GetCustomRefList()">GetCustomRefList</button>
</div><table id="t_GetCustomRefList" border="1"></table>
<h3>集装箱 (op_ctn: the bill's Save replaces them with this list)</h3><div id="ctnBox"></div>
<button type="button" onclick="saveCtns()">SaveCtnDetail 只保存集装箱</button>
<h3>动态跟踪 (GetBodyTrackingList)</h3><table id="t_track" border="1"></table><table id="r_track"></table>
<button type="button" onclick="newTrack()">新行</button><button type="button" onclick="View.setRow('t_track', 'r_track')">改行</button><button type="button" onclick="delTrack()">删行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "CREATETIME", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "TRANSNO", "TRAINNO", "TRANSTYPE", "BLTYPE", "TRANSDIRECT", "CARRIER", "PLACELOADID", "PlACERECEIPT", "PLACELOAD", "PLACELOADENAME", "DESTINATIONID", "DESTINATION", "DESTINATIONENAME", "DESTINATIONDETAIL", "PLACETRANSITID", "PLACETRANSIT", "PLACETRANSITENAME", "SETOUTDATE", "TRAINREPORTDATE", "TRAINDAY", "STATIONTIME", "ETA", "PREVESSEL", "PREVOY", "VESSELDAY", "CUSTOMDATE", "CUSTOMCLEARDATE", "CUSTOMTRANSITCORP", "REPLACEDOCDATE", "SHENCODE", "CODESTATUS", "SHENCODETIME", "GIVECODETIME", "ARRIVEPLACETRANSIT", "SETOUTPLACETRANSIT", "TRANSITDAY", "RETRAINNO", "FRPLACETRANSITID", "FRPLACETRANSIT", "ARRIVEFRPLACETRANSIT", "ARRIVALDATE", "RECTNTYPE", "RECTNDATE", "ONROADDATE", "ONROADPLACE", "RETURNCTNCORP", "RETURNDATE", "RECEIVECTNDATE", "RECEIVEYARD", "CTNSOURCE", "CTNALL", "CTNNUM", "CNTRNO", "SEALNO", "FRSEALNO", "PKGS", "KINDPKGS", "CBM", "GOODSNAME", "KGS", "CTNWEIGHT", "ORDERNO", "ISVOU", "VOUNO", "REMARK", "DOC", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "ISPRINTPR"]);
View.billPicks("fields", ["PLACELOAD", "DESTINATION", "PLACETRANSIT"]);
// The railway's places come from its stations (PortIndex, FrPortIndex keep them): the place of loading and the transit station from the usual
// stations at home (GetPortList), the destination from the usual ones at home and abroad (GetAllPortList), the foreign transit station from those abroad.
var stations = { PLACELOAD: ["GetPortList", "PLACELOADID", "PLACELOADENAME"], PLACETRANSIT: ["GetPortList", "PLACETRANSITID", "PLACETRANSITENAME"], DESTINATION: ["GetAllPortList", "DESTINATIONID", "DESTINATIONENAME"], FRPLACETRANSIT: ["GetFrPortList", "FRPLACETRANSITID"] };
var stationUrls = { GetPortList: '<%= Url.Action("GetPortList") %>', GetAllPortList: '<%= Url.Action("GetAllPortList") %>', GetFrPortList: '<%= Url.Action("GetFrPortList") %>' };
for (var f in stations) (function (f, s) {
    var b = document.createElement("button"), also = {}; b.type = "button"; b.textContent = "选择 " + f + " (" + s[0] + ")";
    also[f] = "PORTCNAME"; also[s[1]] = "PORTID"; if (s[2]) also[s[2]] = "PORTENAME";
    b.onclick = function () { View.picker(f, stationUrls[s[0]], { condition: "", sort: "" }, also); };
    document.getElementById("result").parentNode.insertBefore(b, document.getElementById("result"));
})(f, stations[f]);
function load_GetCustomRefList() { if (loaded) View.fetch('<%= Url.Action("GetCustomRefList") %>', { bsno: loaded.BSNO }, function (a) { View.table("t_GetCustomRefList", View.found(a)); }); }
// Containers: listed by the bill's BSNO (op_ctn, as MsOpSeae's GetBodyList reads it), sent whole as Save's ctnbody.
View.subList("ctnBox", "t_ctn", ["CTN_ID", "CTNALL", "CTNNUM", "CNTRNO", "SEALNO", "PKGS", "KINDPKGS", "KGS", "CBM", "TAREWEIGHT", "REMARK"], { BSNO: "*", get CTN_ID() { return View.guid(); } });
// SaveCtnDetail replaces the stored bill's containers with the list alone (the bill's fields and tracking untouched).
function saveCtns() { if (handle !== "edit") return View.say("先保存业务"); View.post('<%= Url.Action("SaveCtnDetail") %>', { bsno: loaded.BSNO, body: JSON.stringify(View.rowsOf("t_ctn")) }, function (r) { if (r.Success !== false) load_ctn(); }); }
function load_ctn() { if (loaded) View.fetch('<%= Url.Action("GetBodyList", "MsOpSeae") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_ctn", View.found(a)); }); }
// Tracking rows: a new one is keyed BSNO * (SaveTrackingDetail inserts it under the bill, the others are updated by TK_ID)
// and needs a SORTNO; a stored one is deleted at once by DeleteTrackingDetail.
View.rowForm("t_track", "r_track", ["TK_ID", "SORTNO", "TRACKDATE", "TRAINNO", "FRTRAINNO", "CNTRNO", "SEALNO", "EFCNTR", "ACTIVITY", "LOCATION", "LOCATIONID", "DISTANCE", "DISTANCEDEST", "REMARK"]);
function load_track() { if (loaded) View.fetch('<%= Url.Action("GetBodyTrackingList") %>', { condition: View.key("BSNO", loaded.BSNO), isfirst: false }, function (a) { View.table("t_track", View.found(a)); }); }
function newTrack() { var n = document.querySelector("#r_track [name=SORTNO]"); if (n.value === "") n.value = (document.getElementById("t_track").rowsData || []).length + 1; View.addFormRow("t_track", "r_track", { BSNO: "*", TK_ID: "" }); }
function delTrack() {
    var t = document.getElementById("t_track"), gone = View.need("t_track"); if (!gone) return;
    var rest = function () { View.table("t_track", t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; })); };
    if (gone[0].BSNO === "*") rest(); else View.post('<%= Url.Action("DeleteTrackingDetail") %>', { body: JSON.stringify(gone[0]) }, load_track);
}
function subs() { if (handle !== "edit") return; load_GetCustomRefList(); load_ctn(); load_track(); }
// A new house bill (from FenList) starts under its master (the address's masterno).
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); if (handle === "add" && View.query("masterno")) loaded.MASTERNO = View.query("masterno"); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: JSON.stringify(View.rowsOf("t_track")), ctnbody: JSON.stringify(View.rowsOf("t_ctn")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["MBLNO", "CUSTNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
