<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - PiLiangTracking" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - PiLiangTracking</h2>

<div id="search"><label>BSNO (逗号分隔) <input id="bsnos" value="<%: Request["bsnos"] ?? Request["bsno"] ?? "" %>" /></label> <button type="button" onclick="query()">查询</button></div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>各箱最新跟踪 (GetBodyTrackingList, isfirst)</h3><table id="grid" border="1"></table>
<h3>新跟踪 (each chosen container gets it, SaveTrackingDetail by bill)</h3><table id="fields"></table>
<button type="button" onclick="save()">SaveTrackingDetail 批量保存</button>
<script type="text/javascript">
// The chosen bills' containers, each with its latest tracking (GetBodyTrackingList isfirst: the highest SORTNO of each CNTRNO).
// 批量保存 puts the form's tracking after each chosen container's latest one (its BSNO, CNTRNO, SEALNO, SORTNO + 1, a new row keyed BSNO *),
// sent to SaveTrackingDetail bill by bill; its ACTIVITY is chosen from the tracking codes (TrackingEdit keeps them).
View.form("fields", ["TRACKDATE", "TRAINNO", "FRTRAINNO", "ACTIVITY", "LOCATION", "LOCATIONID", "DISTANCE", "DISTANCEDEST", "REMARK"]);
View.choice("ACTIVITY", '<%= Url.Action("GetCodeTrackingList") %>', { condition: "" }, "TRACKINGCODE", "TRACKINGCODE");
function bills() { return document.getElementById("bsnos").value.split(",").map(function (s) { return s.trim(); }).filter(function (s) { return s; }); }
function query() {
    var list = bills(); if (!list.length) return View.say("请在列表中选择业务");
    View.fetch('<%= Url.Action("GetBodyTrackingList") %>', { condition: View.keyIn("BSNO", list), isfirst: true }, function (a) { View.table("grid", View.found(a)); });
}
function save() {
    var rows = View.need("grid"); if (!rows) return;
    var f = View.read("fields"), by = {}, left = 0, msgs = [];
    rows.forEach(function (r) { var t = JSON.parse(JSON.stringify(f)); t.BSNO = "*"; t.TK_ID = ""; t.CNTRNO = View.col(r, "CNTRNO"); t.SEALNO = View.col(r, "SEALNO"); t.EFCNTR = View.col(r, "EFCNTR"); t.SORTNO = (+r.SORTNO || 0) + 1; (by[r.BSNO] = by[r.BSNO] || []).push(t); left++; });
    for (var b in by) (function (b) { View.post('<%= Url.Action("SaveTrackingDetail") %>', { bsno: b, body: JSON.stringify(by[b]) }, function (r) { msgs.push(b + ": " + (r.Message || r.message)); left -= by[b].length; if (!left) { View.say(msgs.join("\n")); query(); } }); })(b);
}
query();
</script>
</asp:Content>
