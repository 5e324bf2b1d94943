<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - TrackingEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - TrackingEdit</h2>

<p id="bill"></p>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>动态跟踪 (GetBodyTrackingList)</h3><table id="t_track" border="1"></table><table id="r_track"></table>
<button type="button" onclick="newTrack()">新行</button><button type="button" onclick="View.setRow('t_track', 'r_track')">改行</button><button type="button" onclick="saveTracks()">SaveTrackingDetail 保存</button><button type="button" onclick="delTrack()">DeleteTrackingDetail 删行</button>
<h3>跟踪编码 (GetCodeTrackingList: SaveCodeTracking replaces them all with this list)</h3><table id="t_code" border="1"></table><table id="r_code"></table>
<button type="button" onclick="View.addFormRow('t_code', 'r_code', { GID: '' })">新行</button><button type="button" onclick="View.setRow('t_code', 'r_code')">改行</button><button type="button" onclick="saveCodes()">SaveCodeTracking</button><button type="button" onclick="delCodes()">DeleteCodeTracking</button>
<script type="text/javascript">
// The chosen bill's tracking (op_railway_tracking by BSNO): a new row is keyed BSNO * (SaveTrackingDetail inserts it under the bill,
// the stored ones are updated by TK_ID) and needs a SORTNO; a stored one is deleted at once by DeleteTrackingDetail.
// Its ACTIVITY is chosen from the tracking codes, which are kept below (SaveCodeTracking sends the whole list, DeleteCodeTracking the chosen stored ones).
var bsno = View.query("bsno"), loaded = null;
View.rowForm("t_track", "r_track", ["TK_ID", "SORTNO", "TRACKDATE", "TRAINNO", "FRTRAINNO", "CNTRNO", "SEALNO", "EFCNTR", "ACTIVITY", "LOCATION", "LOCATIONID", "DISTANCE", "DISTANCEDEST", "REMARK"]);
View.rowForm("t_code", "r_code", ["TRACKINGCODE", "REMARK"]);
var activity = View.choice("ACTIVITY", '<%= Url.Action("GetCodeTrackingList") %>', { condition: "" }, "TRACKINGCODE", "TRACKINGCODE");
function load_track() { View.fetch('<%= Url.Action("GetBodyTrackingList") %>', { condition: View.key("BSNO", bsno), isfirst: false }, function (a) { View.table("t_track", View.found(a)); }); }
function newTrack() { var n = document.querySelector("#r_track [name=SORTNO]"), rows = document.getElementById("t_track").rowsData || [], m = 0; rows.forEach(function (r) { m = Math.max(m, +r.SORTNO || 0); }); if (n.value === "") n.value = m + 1; View.addFormRow("t_track", "r_track", { BSNO: "*", TK_ID: "" }); n.value = ""; }
function saveTracks() { if (!bsno) return View.say("请选择业务"); View.post('<%= Url.Action("SaveTrackingDetail") %>', { bsno: bsno, body: JSON.stringify(View.rowsOf("t_track")) }, function (r) { if (r.Success !== false) load_track(); }); }
function delTrack() {
    var t = document.getElementById("t_track"), gone = View.need("t_track"); if (!gone) return;
    if (gone[0].BSNO === "*") View.table("t_track", t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; }));
    else if (confirm("DeleteTrackingDetail?")) View.post('<%= Url.Action("DeleteTrackingDetail") %>', { body: JSON.stringify(gone[0]) }, load_track);
}
function loadCodes() { View.fetch('<%= Url.Action("GetCodeTrackingList") %>', { condition: "" }, function (a) { View.table("t_code", View.found(a)); activity.fill({ condition: "" }); }); }
function saveCodes() { View.post('<%= Url.Action("SaveCodeTracking") %>', { body: JSON.stringify(View.rowsOf("t_code")) }, loadCodes); }
function delCodes() { var rows = View.need("t_code"); if (!rows || !confirm("DeleteCodeTracking?")) return; View.post('<%= Url.Action("DeleteCodeTracking") %>', { data: JSON.stringify(rows.filter(function (r) { return r.GID; })) }, loadCodes); }
View.post('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("BSNO", bsno) }, function (r) { loaded = View.record(r); document.getElementById("bill").textContent = bsno ? "BSNO " + bsno + " · CUSTNO " + View.col(loaded, "CUSTNO") + " · MBLNO " + View.col(loaded, "MBLNO") + " · CUSTOMERNAME " + View.col(loaded, "CUSTOMERNAME") : "请在列表中选择业务"; if (bsno) load_track(); });
loadCodes();
</script>
</asp:Content>
