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
<button type="button" onclick="View.addRow('sub_GetCodeCtnTkNoLaneItemsList', ['GID', 'LINKGID', 'LANEGID', 'LANE', 'REMARKS', 'INPUTBY', 'INPUTBYREF', 'INPUTTIME'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetCodeCtnTkNoLaneItemsList')">删除行</button>
<table id="sub_GetCodeCtnTkNoLaneItemsList" border="1"></table>
<h3>GetCodeCtnTkInspectItemsList</h3>
<button type="button" onclick="View.addRow('sub_GetCodeCtnTkInspectItemsList', ['GID', 'LINKGID', 'DEPOT', 'DEPOTDATE', 'INSPECTDATE', 'CYCLE', 'INSPECTCORP', 'DEPOTAMOUNT', 'DEPOTCURRENCY', 'INSPECTAMOUNT', 'INSPECTCURRENCY', 'INPUTBY', 'INPUTBYREF', 'INPUTTIME'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetCodeCtnTkInspectItemsList')">删除行</button>
<table id="sub_GetCodeCtnTkInspectItemsList" border="1"></table>
<h3>GetCodeCtnTkInsuranceItemsList</h3>
<button type="button" onclick="View.addRow('sub_GetCodeCtnTkInsuranceItemsList', ['GID', 'LINKGID', 'BSNO', 'BEGINDATE', 'ENDDATE', 'CORPSNAME', 'INPUTBY', 'INPUTBYREF', 'INPUTTIME'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetCodeCtnTkInsuranceItemsList')">删除行</button>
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
        loaded = View.rows(r)[0] || {}; View.fill("fields", loaded);
        load_GetCodeCtnTkNoLaneItemsList();
        load_GetCodeCtnTkInspectItemsList();
        load_GetCodeCtnTkInsuranceItemsList();
    });
}
function load_GetCodeCtnTkNoLaneItemsList() { View.load("sub_GetCodeCtnTkNoLaneItemsList", '<%= Url.Action("GetCodeCtnTkNoLaneItemsList") %>', { condition: View.key("GID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetCodeCtnTkNoLaneItemsList"); }); }
function load_GetCodeCtnTkInspectItemsList() { View.load("sub_GetCodeCtnTkInspectItemsList", '<%= Url.Action("GetCodeCtnTkInspectItemsList") %>', { condition: View.key("GID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetCodeCtnTkInspectItemsList"); }); }
function load_GetCodeCtnTkInsuranceItemsList() { View.load("sub_GetCodeCtnTkInsuranceItemsList", '<%= Url.Action("GetCodeCtnTkInsuranceItemsList") %>', { condition: View.key("GID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetCodeCtnTkInsuranceItemsList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: "[]", Inspectbody: JSON.stringify(View.rowsOf("sub_GetCodeCtnTkInspectItemsList")), Insurancebody: JSON.stringify(View.rowsOf("sub_GetCodeCtnTkInsuranceItemsList")) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetCodeCtnTkNoLaneItemsList();
        if (r.Success || r.success) load_GetCodeCtnTkInspectItemsList();
        if (r.Success || r.success) load_GetCodeCtnTkInsuranceItemsList();
    });
}
function SaveCodeCtnTkNoLaneItems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveCodeCtnTkNoLaneItems") %>', { body: JSON.stringify(rows), PID: (View.col(loaded, "PID") || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function SaveCodeCtnTkInspectItems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveCodeCtnTkInspectItems") %>', { body: JSON.stringify(rows), PID: (View.col(loaded, "PID") || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function SaveCodeCtnTkInsuranceItems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveCodeCtnTkInsuranceItems") %>', { body: JSON.stringify(rows), PID: (View.col(loaded, "PID") || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
