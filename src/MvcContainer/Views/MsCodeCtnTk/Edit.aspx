<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeCtnTk - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>罐箱资料 (MsCodeCtnTk - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div> <button type="button" onclick="SaveCodeCtnTkNoLaneItems()">SaveCodeCtnTkNoLaneItems</button></div>
<div> <button type="button" onclick="SaveCodeCtnTkInspectItems()">SaveCodeCtnTkInspectItems</button></div>
<div> <button type="button" onclick="SaveCodeCtnTkInsuranceItems()">SaveCodeCtnTkInsuranceItems</button></div>
<div> <button type="button" onclick="GetCodeCtnTkNoLaneItemsList()">GetCodeCtnTkNoLaneItemsList</button></div>
<div> <button type="button" onclick="GetCodeCtnTkInspectItemsList()">GetCodeCtnTkInspectItemsList</button></div>
<div> <button type="button" onclick="GetCodeCtnTkInsuranceItemsList()">GetCodeCtnTkInsuranceItemsList</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CTNNO", "CTNPROP", "CTNSTATUS", "NAMEPLATE", "OWNERCTN", "MADEDATE", "MADEFACTORY", "TANKWALLTHICK", "HEADTHICK", "TANKVOLUMN", "TAREWEIGHT", "MAXWORKINGGPRESSURE", "TESTINGGPRESSURE", "DESIGNTEMPERATUREB", "DESIGNTEMPERATUREE", "TRAILPEDAL", "AIRVALVE", "SAFETYVALVE", "TOPVALVE", "BOTTOMVALVE", "EXSITSIPHONPIPE", "EXSITPRESSUREGAUGE", "EXSITTOPOVERFLOWBOX", "EXSITINTOOVERFLOWBOX", "EXSITBOTTONVALVEDUSTCOVER", "STEAMPIPE", "REMARKS", "CTNRENT", "INPUTBY", "INPUTBYREF", "INPUTTIME", "COMPANYID", "INSPECTION_EXPIRE_DATE", "INSURANCE_EXPIRE_DATE", "CURPORT", "CURSTATOIN", "PREGOODNAME", "INSPECTDATE", "INSURANCENO", "INBEGINDATE", "INENDDATE", "ISSTOPUSE"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.rows(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: "[]", Inspectbody: "[]", Insurancebody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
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
function GetCodeCtnTkNoLaneItemsList() {
    View.load("result", '<%= Url.Action("GetCodeCtnTkNoLaneItemsList") %>', { condition: View.condition("search"), sort: "" });
}
function GetCodeCtnTkInspectItemsList() {
    View.load("result", '<%= Url.Action("GetCodeCtnTkInspectItemsList") %>', { condition: View.condition("search"), sort: "" });
}
function GetCodeCtnTkInsuranceItemsList() {
    View.load("result", '<%= Url.Action("GetCodeCtnTkInsuranceItemsList") %>', { condition: View.condition("search"), sort: "" });
}
load();
</script>
</asp:Content>
