<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeCtnTk - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>罐箱资料 (MsCodeCtnTk - Edit)</h2>
<div id="upImportCtnTkInsurance">ImportCtnTkInsurance <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("ImportCtnTkInsurance") %>', 'upImportCtnTkInsurance')">ImportCtnTkInsurance</button></div>
<div id="upImportCtnTkInspect">ImportCtnTkInspect <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("ImportCtnTkInspect") %>', 'upImportCtnTkInspect')">ImportCtnTkInspect</button></div>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetCodeCtnTkNoLaneItemsList</h3>
<label>航线 (LANE) <select id="laneChoice"></select></label>
<button type="button" onclick="addLane()">添加行</button>
<button type="button" onclick="delSub('GetCodeCtnTkNoLaneItemsList', '<%= Url.Action("DeleteCodeCtnTkNoLaneItems") %>')">删除行</button>
<table id="sub_GetCodeCtnTkNoLaneItemsList" border="1"></table>
<h3>GetCodeCtnTkInspectItemsList</h3>
<button type="button" onclick="View.addRow('sub_GetCodeCtnTkInspectItemsList', ['GID', 'LINKGID', 'DEPOT', 'DEPOTDATE', 'INSPECTDATE', 'CYCLE', 'INSPECTCORP', 'DEPOTAMOUNT', 'DEPOTCURRENCY', 'INSPECTAMOUNT', 'INSPECTCURRENCY', 'INPUTBY', 'INPUTBYREF', 'INPUTTIME'])">添加行</button>
<button type="button" onclick="delSub('GetCodeCtnTkInspectItemsList', '<%= Url.Action("DeleteCodeCtnTkInspectItems") %>')">删除行</button>
<table id="sub_GetCodeCtnTkInspectItemsList" border="1"></table>
<h3>GetCodeCtnTkInsuranceItemsList</h3>
<button type="button" onclick="View.addRow('sub_GetCodeCtnTkInsuranceItemsList', ['GID', 'LINKGID', 'BSNO', 'BEGINDATE', 'ENDDATE', 'CORPSNAME', 'INPUTBY', 'INPUTBYREF', 'INPUTTIME'])">添加行</button>
<button type="button" onclick="delSub('GetCodeCtnTkInsuranceItemsList', '<%= Url.Action("DeleteCodeCtnTkInsuranceItems") %>')">删除行</button>
<table id="sub_GetCodeCtnTkInsuranceItemsList" border="1"></table>
<div id="acts">
<div> <button type="button" onclick="SaveCodeCtnTkNoLaneItems()">SaveCodeCtnTkNoLaneItems</button></div>
<div> <button type="button" onclick="SaveCodeCtnTkInspectItems()">SaveCodeCtnTkInspectItems</button></div>
<div> <button type="button" onclick="SaveCodeCtnTkInsuranceItems()">SaveCodeCtnTkInsuranceItems</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CTNNO", "CTNPROP", "CTNSTATUS", "NAMEPLATE", "OWNERCTN", "MADEDATE", "MADEFACTORY", "TANKWALLTHICK", "HEADTHICK", "TANKVOLUMN", "TAREWEIGHT", "MAXWORKINGGPRESSURE", "TESTINGGPRESSURE", "DESIGNTEMPERATUREB", "DESIGNTEMPERATUREE", "TRAILPEDAL", "AIRVALVE", "SAFETYVALVE", "TOPVALVE", "BOTTOMVALVE", "EXSITSIPHONPIPE", "EXSITPRESSUREGAUGE", "EXSITTOPOVERFLOWBOX", "EXSITINTOOVERFLOWBOX", "EXSITBOTTONVALVEDUSTCOVER", "STEAMPIPE", "REMARKS", "CTNRENT", "INPUTBY", "INPUTBYREF", "INPUTTIME", "COMPANYID", "INSPECTION_EXPIRE_DATE", "INSURANCE_EXPIRE_DATE", "CURPORT", "CURSTATOIN", "PREGOODNAME", "INSPECTDATE", "INSURANCENO", "INBEGINDATE", "INENDDATE", "ISSTOPUSE"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetCodeCtnTkNoLaneItemsList();
        load_GetCodeCtnTkInspectItemsList();
        load_GetCodeCtnTkInsuranceItemsList();
    });
}
function load_GetCodeCtnTkNoLaneItemsList(said) { View.load("sub_GetCodeCtnTkNoLaneItemsList", '<%= Url.Action("GetCodeCtnTkNoLaneItemsList") %>', { condition: View.key("LINKGID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetCodeCtnTkNoLaneItemsList"); if (said) View.say(said); }); }
function load_GetCodeCtnTkInspectItemsList(said) { View.load("sub_GetCodeCtnTkInspectItemsList", '<%= Url.Action("GetCodeCtnTkInspectItemsList") %>', { condition: View.key("LINKGID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetCodeCtnTkInspectItemsList"); if (said) View.say(said); }); }
function load_GetCodeCtnTkInsuranceItemsList(said) { View.load("sub_GetCodeCtnTkInsuranceItemsList", '<%= Url.Action("GetCodeCtnTkInsuranceItemsList") %>', { condition: View.key("LINKGID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetCodeCtnTkInsuranceItemsList"); if (said) View.say(said); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetCodeCtnTkNoLaneItemsList")), Inspectbody: JSON.stringify(View.rowsOf("sub_GetCodeCtnTkInspectItemsList")), Insurancebody: JSON.stringify(View.rowsOf("sub_GetCodeCtnTkInsuranceItemsList")) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetCodeCtnTkNoLaneItemsList(r.Message || r.message);
        if (r.Success || r.success) load_GetCodeCtnTkInspectItemsList(r.Message || r.message);
        if (r.Success || r.success) load_GetCodeCtnTkInsuranceItemsList(r.Message || r.message);
    });
}
function SaveCodeCtnTkNoLaneItems() {
    if (!View.col(loaded, "GID")) { alert("请先保存"); return; }
    View.post('<%= Url.Action("SaveCodeCtnTkNoLaneItems") %>', { body: JSON.stringify(View.rowsOf("sub_GetCodeCtnTkNoLaneItemsList")), PID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load_GetCodeCtnTkNoLaneItemsList(r.Message || r.message); });
}
function SaveCodeCtnTkInspectItems() {
    if (!View.col(loaded, "GID")) { alert("请先保存"); return; }
    View.post('<%= Url.Action("SaveCodeCtnTkInspectItems") %>', { body: JSON.stringify(View.rowsOf("sub_GetCodeCtnTkInspectItemsList")), PID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load_GetCodeCtnTkInspectItemsList(r.Message || r.message); });
}
function SaveCodeCtnTkInsuranceItems() {
    if (!View.col(loaded, "GID")) { alert("请先保存"); return; }
    View.post('<%= Url.Action("SaveCodeCtnTkInsuranceItems") %>', { body: JSON.stringify(View.rowsOf("sub_GetCodeCtnTkInsuranceItemsList")), PID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load_GetCodeCtnTkInsuranceItemsList(r.Message || r.message); });
}
// a lane row's LANEGID is the lane chosen from the lanes' list (CommMng/BasicDataRef GetCodeLaneList)
View.post('<%= Url.Action("GetCodeLaneList", "BasicDataRef", new { area = "CommMng" }) %>', {}, function (r) {
    var lanes = View.found(r), sel = document.getElementById("laneChoice");
    for (var i = 0; i < lanes.length; i++) if (lanes[i].GID) sel.options.add(new Option(lanes[i].LANE, lanes[i].GID));
});
function addLane() {
    var sel = document.getElementById("laneChoice");
    if (!sel.value) { alert("请选择航线"); return; }
    View.addRow("sub_GetCodeCtnTkNoLaneItemsList", ["GID", "LANEGID", "LANE", "INPUTBYREF", "INPUTTIME"]);
    var rows = document.getElementById("sub_GetCodeCtnTkNoLaneItemsList").rowsData, row = rows[rows.length - 1];
    row.GID = ""; row.LANEGID = sel.value; row.LANE = sel.options[sel.selectedIndex].text;
    View.table("sub_GetCodeCtnTkNoLaneItemsList", rows); View.editable("sub_GetCodeCtnTkNoLaneItemsList");
}
// a sub-list's delete: its saved rows deleted by the action, new ones taken out of the list
function delSub(list, url) {
    var rows = View.need("sub_" + list); if (!rows) return;
    var saved = rows.filter(function (r) { return r.LINKGID; });
    View.delRows("sub_" + list);
    if (saved.length && confirm("Delete?")) View.post(url, { data: JSON.stringify(saved) }, function (r) { if (r.Success || r.success) window["load_" + list](r.Message || r.message); });
}
load();
</script>
</asp:Content>
