<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WMS - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>WMS - Index</h2>

<div id="search">
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>WMSNO <input name="WMSNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_SetNewWMSBillingDate"><legend>SetNewWMSBillingDate</legend><label>WMSGID (空: 选中的入库) <input name="WMSGID" /></label> <label>WMSDATE <input name="WMSDATE" /></label> <label>STARTBILLINGDATE <input name="STARTBILLINGDATE" /></label> <label>STARTBILLINGDATEAP <input name="STARTBILLINGDATEAP" /></label> <button type="button" onclick="act_SetNewWMSBillingDate()">SetNewWMSBillingDate</button></fieldset>
<fieldset id="p_SetNewWMSFee"><legend>SetNewWMSFee</legend><label>WMSGID (空: 选中的入库) <input name="WMSGID" /></label> <button type="button" onclick="act_SetNewWMSFee()">SetNewWMSFee</button></fieldset>
<fieldset id="p_Delete"><legend>Delete</legend><label>USERID <input name="USERID" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
<fieldset id="p_Lock"><legend>Lock</legend><label>LOCK <input name="LOCK" /></label> <button type="button" onclick="act_Lock()">Lock</button></fieldset>
<fieldset id="p_LockWMSList"><legend>LockWMSList</legend><label>WMSGIDList (空: 选中的入库) <input name="WMSGIDList" /></label> <label>LOCK <input name="LOCK" /></label> <button type="button" onclick="act_LockWMSList()">LockWMSList</button></fieldset>
<fieldset id="p_LockWMS"><legend>LockWMS</legend><label>WMSGID (空: 选中的入库) <input name="WMSGID" /></label> <label>USERID <input name="USERID" /></label> <label>LOCK <input name="LOCK" /></label> <button type="button" onclick="act_LockWMS()">LockWMS</button></fieldset>
<fieldset id="p_SetWMSFee"><legend>SetWMSFee</legend><label>strSTARTBILLINGDATE <input name="strSTARTBILLINGDATE" /></label> <label>strOLDCUSTFEEDATE <input name="strOLDCUSTFEEDATE" /></label> <label>strINBSNO <input name="strINBSNO" /></label> <label>strCUSTOMERNAME <input name="strCUSTOMERNAME" /></label> <label>outnums <input name="outnums" value="0" /></label> <label>strASSOCIATEDNO <input name="strASSOCIATEDNO" /></label> <label>strFEETYPE <input name="strFEETYPE" value="0" /></label> <label>strUserID <input name="strUserID" /></label> <label>strShowName <input name="strShowName" /></label> <label>sBillno <input name="sBillno" /></label> <label>ck_jsfee <input name="ck_jsfee" value="false" /></label> <label>isKuCun <input name="isKuCun" value="false" /></label> <button type="button" onclick="act_SetWMSFee()">SetWMSFee</button></fieldset>
<fieldset id="p_GetCargoOut"><legend>GetCargoOut</legend><label>WMSGID (空: 选中的入库) <input name="WMSGID" /></label> <button type="button" onclick="act_GetCargoOut()">GetCargoOut</button></fieldset>
<fieldset id="p_SubmitAudit"><legend>SubmitAudit</legend><label>optype <input name="optype" /></label> <button type="button" onclick="act_SubmitAudit()">SubmitAudit</button></fieldset>
<fieldset id="p_CancelAudit"><legend>CancelAudit</legend><label>optype <input name="optype" /></label> <button type="button" onclick="act_CancelAudit()">CancelAudit</button></fieldset>
<fieldset id="p_Audit"><legend>Audit</legend><label>bill <input name="bill" /></label> <button type="button" onclick="act_Audit()">Audit</button></fieldset>
<fieldset id="p_AuditBack"><legend>AuditBack</legend><label>bill <input name="bill" /></label> <label>reasean <input name="reasean" /></label> <button type="button" onclick="act_AuditBack()">AuditBack</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_SetNewWMSBillingDate() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SetNewWMSBillingDate"); if (!f.WMSGID) f.WMSGID = rows[0].GID; if (!f.WMSDATE) f.WMSDATE = rows[0].WMSDATE; if (!f.STARTBILLINGDATE) f.STARTBILLINGDATE = rows[0].STARTBILLINGDATE; if (!f.STARTBILLINGDATEAP) f.STARTBILLINGDATEAP = rows[0].STARTBILLINGDATEAP; View.post('<%= Url.Action("SetNewWMSBillingDate") %>', f, query); }
function act_SetNewWMSFee() { var f = View.read("p_SetNewWMSFee"); if (!f.WMSGID) { var rows = View.need("grid"); if (!rows) return; f.WMSGID = rows[0].GID; } View.post('<%= Url.Action("SetNewWMSFee") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_Lock() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_Lock"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("Lock") %>', f, query); }
function act_LockWMSList() { var f = View.read("p_LockWMSList"); if (!f.WMSGIDList) { var rows = View.need("grid"); if (!rows) return; f.WMSGIDList = View.cols(rows, "GID"); } View.post('<%= Url.Action("LockWMSList") %>', f, query); }
function act_LockWMS() { var f = View.read("p_LockWMS"); if (!f.WMSGID) { var rows = View.need("grid"); if (!rows) return; f.WMSGID = rows[0].GID; } View.post('<%= Url.Action("LockWMS") %>', f, query); }
// SetWMSFee works out an issue line's fee (strASSOCIATEDNO: the line's GID) and keeps its fee lines (wms_rate_detail, under strASSOCIATEDNO): its answer's data (days, sum) is shown.
function act_SetWMSFee() { var f = View.read("p_SetWMSFee"); View.post('<%= Url.Action("SetWMSFee") %>', f, shown); }
function act_GetCargoOut() { var f = View.read("p_GetCargoOut"); if (!f.WMSGID) { var rows = View.need("grid"); if (!rows) return; f.WMSGID = rows[0].GID; } View.post('<%= Url.Action("GetCargoOut") %>', f, function (a) { View.say("出库明细行数 (GetCargoOut): " + a.data); }); }   // its answer is the count of the receipt's issue lines
function act_SubmitAudit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAudit"); f.WMSList = JSON.stringify(rows); View.post('<%= Url.Action("SubmitAudit") %>', f, query); }
function act_CancelAudit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CancelAudit"); f.WMSList = JSON.stringify(rows); View.post('<%= Url.Action("CancelAudit") %>', f, query); }
function act_Audit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_Audit"); f.WMSList = JSON.stringify(rows); View.post('<%= Url.Action("Audit") %>', f, query); }
function act_AuditBack() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditBack"); f.WMSList = JSON.stringify(rows); View.post('<%= Url.Action("AuditBack") %>', f, query); }
query();
</script>
</asp:Content>
