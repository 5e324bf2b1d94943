<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBulk - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBulk - Edit</h2>
<div id="upImportDetail">ImportDetail <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> updatetype <input name="updatetype" value="<%: Request["updatetype"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("ImportDetail") %>', 'upImportDetail')">ImportDetail</button></div>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>明细</h3><table id="t_detail" border="1"></table>
<table id="r_detail"></table><button type="button" onclick="addRow('detail')">新行</button><button type="button" onclick="View.setRow('t_detail', 'r_detail')">改行</button><button type="button" onclick="saveRows('detail')">保存明细</button><button type="button" onclick="delRows('detail')">删行</button><button type="button" onclick="audit('detail', true)">审核</button><button type="button" onclick="audit('detail', false)">取消审核</button>
<button type="button" onclick="pickStation('detail')">选择 STATIONNO (GetStationKcList)</button>
<h3>火车明细</h3><table id="t_train" border="1"></table>
<table id="r_train"></table><button type="button" onclick="addRow('train')">新行</button><button type="button" onclick="View.setRow('t_train', 'r_train')">改行</button><button type="button" onclick="saveRows('train')">保存火车明细</button><button type="button" onclick="delRows('train')">删行</button><button type="button" onclick="audit('train', true)">审核</button><button type="button" onclick="audit('train', false)">取消审核</button>
<button type="button" onclick="pickStation('train')">选择 STATIONNO (GetStationKcList)</button>
<table id="result" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "TimeMark", "BSSTATUS", "BSSTATUSREF", "FEESTATUS", "FEESTATUSREF", "OPSTATUS", "BSDATE", "ACCDATE", "OPDATE", "CUSTNO", "ORDERNO", "CUSTOMERNAME", "TRANSTYPE", "ETD", "LASTETD", "ETA", "PORTLOAD", "PORTDISCHARGE", "INPUTBY", "OP", "SALE", "BSSOURCE", "BSSOURCEDETAIL", "GOODSNAME", "GOODCODE", "CORPID", "SALEDEPT", "PKGS", "KGS", "OVERKGS", "OVERPKGS", "CBM", "REMARK", "STLNAME", "STLDATE", "ISPRINTPR"]);
View.billPicks("fields");
// The bill's truck and train details (op_Bulk_detail, op_Bulk_railway_detail by BSNO, each row keyed by its SerialNo): a new row's BSNO is * (SaveDetail puts it under the bill),
// its date goes as a JSON date string, "yyyy-MM-dd" with its quotes, whose opening quote the code cuts off (EXPDATE.Substring(1, 10)); a row is deleted and the bill's rows audited at once by their own actions.
var lists = { detail: { get: '<%= Url.Action("GetBodyList") %>', save: '<%= Url.Action("SaveDetail") %>', del: '<%= Url.Action("DeleteDetail") %>', audit: '<%= Url.Action("AuditDetail") %>' },
    train: { get: '<%= Url.Action("GetBodyListTrain") %>', save: '<%= Url.Action("SaveTrainDetail") %>', del: '<%= Url.Action("DeleteTrainDetail") %>', audit: '<%= Url.Action("AuditTrainDetail") %>' } };
View.rowForm("t_detail", "r_detail", ["SerialNo", "TRUCKNO", "DRVNAME", "EXPDATE", "STATIONNO", "PKGS", "KGS", "TRANSTOTAL", "TRANSOT", "REMARK"]);
View.rowForm("t_train", "r_train", ["SerialNo", "TRAINNO", "TRAINTYPE", "INVNO", "EXPDATE", "STATIONNO", "PKGS", "KGS", "TRANSTOTAL", "TRANSOT", "REMARK"]);
// A chosen row's station (STATIONNO) from the stations' list (GetStationKcList, the stations that hold goods): a double click puts its STATION into the row.
function pickStation(t) { View.pickCell("t_" + t, '<%= Url.Action("GetStationKcList") %>', { condition: "" }, { STATIONNO: "STATION" }); }
function loadRows(t) { View.fetch(lists[t].get, { condition: View.key("BSNO", loaded.BSNO), sort: "" }, function (a) { View.table("t_" + t, View.found(a)); }); }
function subs() { if (handle !== "edit") return; loadRows("detail"); loadRows("train"); }
function addRow(t) { var rows = document.getElementById("t_" + t).rowsData || [], n = 0; rows.forEach(function (r) { n = Math.max(n, +r.SerialNo || 0); }); View.addFormRow("t_" + t, "r_" + t, { BSNO: "*", SerialNo: n + 1, ISTRAIN: false, ACCSTATUS: false }); }
function dated(r) { var d = JSON.parse(JSON.stringify(r)), m = /^(\d{4})-(\d{1,2})-(\d{1,2})/.exec(d.EXPDATE || ""); d.EXPDATE = m ? JSON.stringify(m[1] + "-" + ("0" + m[2]).slice(-2) + "-" + ("0" + m[3]).slice(-2)) : ""; return d; }
function saveRows(t) { if (handle !== "edit") return View.say("先保存业务"); View.post(lists[t].save, { bsno: loaded.BSNO, body: JSON.stringify((document.getElementById("t_" + t).rowsData || []).map(dated)) }, function () { loadRows(t); }); }
function delRows(t) { var rows = View.need("t_" + t); if (!rows || !confirm("删行?")) return; var saved = rows.filter(function (r) { return r.BSNO !== "*"; }); if (!saved.length) return View.table("t_" + t, document.getElementById("t_" + t).rowsData.filter(function (r) { return rows.indexOf(r) < 0; })); View.post(lists[t].del, { bsno: loaded.BSNO, body: JSON.stringify(saved.map(dated)) }, function () { loadRows(t); }); }
function audit(t, yes) { if (handle === "edit") View.post(lists[t].audit, { bsno: loaded.BSNO, audit: yes }, function () { loadRows(t); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.BSNO = "*"; var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1] }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["CUSTNO", "CUSTOMERNAME", "TimeMark"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
