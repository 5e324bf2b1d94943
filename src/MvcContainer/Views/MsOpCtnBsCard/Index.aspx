<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnBsCard - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>箱业务卡 (MsOpCtnBsCard - Index)</h2>
<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>pricetype <input id="q_pricetype" value="<%: Request["pricetype"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsOpCtnBsCard.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("ClearingAudit") %>'">ClearingAudit</button>
<button type="button" onclick="location.href = '<%= Url.Action("CtnStatusDetail") %>'">CtnStatusDetail</button>
<button type="button" onclick="openView('<%= Url.Action("CtnStatusEdit") %>')">CtnStatusEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("CtnStatusIndex") %>'">CtnStatusIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="location.href = '<%= Url.Action("ProfitIndex") %>'">ProfitIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("RepairAudit") %>'">RepairAudit</button>
<button type="button" onclick="location.href = '<%= Url.Action("RptCtnStatus") %>'">RptCtnStatus</button>
</div>
<div id="acts">
<div><label>pricetype <input id="a_GetDataListStr_pricetype" value="" /></label> <button type="button" onclick="GetDataListStr()">GetDataListStr</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div><label>type <select id="a_Audit_type"><option value="1">1 修箱审核通过</option><option value="2">2 洗箱审核通过</option><option value="3">3 修箱驳回</option><option value="4">4 洗箱驳回</option></select></label> <button type="button" onclick="Audit()">Audit</button></div>
<div><label>PutDate <input id="a_PutCtn_PutDate" value="" /></label> <button type="button" onclick="PutCtn()">PutCtn</button></div>
<div> <button type="button" onclick="CancelPutCtn()">CancelPutCtn</button></div>
<div> <button type="button" onclick="LockBs()">LockBs</button></div>
<div> <button type="button" onclick="CancelLockBs()">CancelLockBs</button></div>
<div> <button type="button" onclick="GetOpCtnClearingList()">GetOpCtnClearingList</button></div>
<div> <button type="button" onclick="GetOpCtnDeliveryList()">GetOpCtnDeliveryList</button></div>
<div> <button type="button" onclick="GetOpCtnRepairList()">GetOpCtnRepairList</button></div>
<div> <button type="button" onclick="GetOpCtnRepairListImg()">GetOpCtnRepairListImg</button></div>
<div id="up_UploadFile_fields"><label>UploadFile 文件 <input type="file" name="file" /></label>  <button type="button" onclick="var b = document.getElementById('up_UploadFile_fields'); UploadFile_fields(b); View.upload('<%= Url.Action("UploadFile") %>', b)">UploadFile</button></div>
<div> <button type="button" onclick="DeleteOpCtnClearing()">DeleteOpCtnClearing</button></div>
<div> <button type="button" onclick="DeleteOpCtnDelivery()">DeleteOpCtnDelivery</button></div>
<div> <button type="button" onclick="DeleteOpCtnRepair()">DeleteOpCtnRepair</button></div>
<div> <button type="button" onclick="DeleteOpCtnRepairImg()">DeleteOpCtnRepairImg</button></div>
<div><label>type <input id="a_AuditOpCtnClearing_type" value="" /></label> <button type="button" onclick="AuditOpCtnClearing()">AuditOpCtnClearing</button></div>
<div><label>type <input id="a_AuditOpCtnRepair_type" value="" /></label> <button type="button" onclick="AuditOpCtnRepair()">AuditOpCtnRepair</button></div>
<div><label>保险单号 (bsno) <input id="a_GetBsList_bsno" value="" /></label> <button type="button" onclick="GetBsList()">GetBsList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query(said) { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), pricetype: View.val("q_pricetype") }, function () { if (said) View.say(said); }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function GetDataListStr() {
    View.post('<%= Url.Action("GetDataListStr") %>', { sort: "", condition: View.condition("search"), pricetype: View.val("a_GetDataListStr_pricetype", View.chosen(View.last || "grid")[0], "pricetype") }, function (r) { View.say(r.records); });   // the list's query text
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function Audit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Audit") %>', { bill: View.col(rows[0], "GID"), type: View.val("a_Audit_type", View.chosen(View.last || "grid")[0], "type") }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function PutCtn() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("PutCtn") %>', { data: JSON.stringify(rows), PutDate: View.val("a_PutCtn_PutDate", View.chosen(View.last || "grid")[0], "PutDate") }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function CancelPutCtn() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("CancelPutCtn") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function LockBs() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("LockBs") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function CancelLockBs() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("CancelLockBs") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function GetOpCtnClearingList() {
    View.load("result", '<%= Url.Action("GetOpCtnClearingList") %>', { condition: View.condition("search"), sort: "" });
}
function GetOpCtnDeliveryList() {
    View.load("result", '<%= Url.Action("GetOpCtnDeliveryList") %>', { condition: View.condition("search"), sort: "" });
}
function GetOpCtnRepairList() {
    View.load("result", '<%= Url.Action("GetOpCtnRepairList") %>', { condition: View.condition("search"), sort: "" });
}
function GetOpCtnRepairListImg() {
    View.load("result", '<%= Url.Action("GetOpCtnRepairListImg") %>', { condition: View.condition("search"), sort: "" });
}
function UploadFile_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
function DeleteOpCtnClearing() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteOpCtnClearing?")) return;
    View.post('<%= Url.Action("DeleteOpCtnClearing") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function DeleteOpCtnDelivery() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteOpCtnDelivery?")) return;
    View.post('<%= Url.Action("DeleteOpCtnDelivery") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function DeleteOpCtnRepair() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteOpCtnRepair?")) return;
    View.post('<%= Url.Action("DeleteOpCtnRepair") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function DeleteOpCtnRepairImg() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteOpCtnRepairImg?")) return;
    View.post('<%= Url.Action("DeleteOpCtnRepairImg") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function AuditOpCtnClearing() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditOpCtnClearing") %>', { data: JSON.stringify(rows), type: View.val("a_AuditOpCtnClearing_type", View.chosen(View.last || "grid")[0], "type") }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function AuditOpCtnRepair() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditOpCtnRepair") %>', { data: JSON.stringify(rows), type: View.val("a_AuditOpCtnRepair_type", View.chosen(View.last || "grid")[0], "type") }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function GetBsList() {
    View.load("result", '<%= Url.Action("GetBsList") %>', { bsno: View.val("a_GetBsList_bsno", View.chosen("grid")[0], "APPLYNO") });
}
query();
</script>
</asp:Content>
