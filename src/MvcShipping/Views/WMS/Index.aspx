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
<span id="p_GetWMSOUTList"><button type="button" onclick="act_GetWMSOUTList()">GetWMSOUTList</button></span>
<fieldset id="p_GetWMSOUTData"><legend>GetWMSOUTData</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetWMSOUTData()">GetWMSOUTData</button></fieldset>
<span id="p_GetWMSINList"><button type="button" onclick="act_GetWMSINList()">GetWMSINList</button></span>
<span id="p_GetWMSRATE"><button type="button" onclick="act_GetWMSRATE()">GetWMSRATE</button></span>
<span id="p_GetWMSRATEDetailList"><button type="button" onclick="act_GetWMSRATEDetailList()">GetWMSRATEDetailList</button></span>
<fieldset id="p_SaveRate"><legend>SaveRate</legend><label>BSNONAME <input name="BSNONAME" /></label> <label>BSNO <input name="BSNO" /></label> <button type="button" onclick="act_SaveRate()">SaveRate</button></fieldset>
<fieldset id="p_DelRate"><legend>DelRate</legend><label>BSNONAME <input name="BSNONAME" /></label> <label>BSNO <input name="BSNO" /></label> <button type="button" onclick="act_DelRate()">DelRate</button></fieldset>
<fieldset id="p_SaveWMSOUT"><legend>SaveWMSOUT</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveWMSOUT()">SaveWMSOUT</button></fieldset>
<fieldset id="p_SaveWMSOUT_OWN"><legend>SaveWMSOUT_OWN</legend><label>opstatus <input name="opstatus" /></label> <label>head <input name="head" /></label> <label>WMSOUTDetailBodyList <input name="WMSOUTDetailBodyList" /></label> <label>WMSOUTDetailBodyDelList <input name="WMSOUTDetailBodyDelList" /></label> <button type="button" onclick="act_SaveWMSOUT_OWN()">SaveWMSOUT_OWN</button></fieldset>
<fieldset id="p_SetNewWMSBillingDate"><legend>SetNewWMSBillingDate</legend><label>WMSGID <input name="WMSGID" /></label> <label>WMSDATE <input name="WMSDATE" /></label> <label>STARTBILLINGDATE <input name="STARTBILLINGDATE" /></label> <label>STARTBILLINGDATEAP <input name="STARTBILLINGDATEAP" /></label> <button type="button" onclick="act_SetNewWMSBillingDate()">SetNewWMSBillingDate</button></fieldset>
<fieldset id="p_SetNewWMSFee"><legend>SetNewWMSFee</legend><label>WMSGID <input name="WMSGID" /></label> <button type="button" onclick="act_SetNewWMSFee()">SetNewWMSFee</button></fieldset>
<fieldset id="p_SetHZWMS"><legend>SetHZWMS</legend><label>OpStatus <input name="OpStatus" /></label> <button type="button" onclick="act_SetHZWMS()">SetHZWMS</button></fieldset>
<fieldset id="p_Delete"><legend>Delete</legend><label>USERID <input name="USERID" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
<fieldset id="p_DeleteOUT"><legend>DeleteOUT</legend><label>USERID <input name="USERID" /></label> <button type="button" onclick="act_DeleteOUT()">DeleteOUT</button></fieldset>
<fieldset id="p_DeleteOUTByBSNO"><legend>DeleteOUTByBSNO</legend><label>BSNO <input name="BSNO" /></label> <button type="button" onclick="act_DeleteOUTByBSNO()">DeleteOUTByBSNO</button></fieldset>
<fieldset id="p_Lock"><legend>Lock</legend><label>LOCK <input name="LOCK" /></label> <button type="button" onclick="act_Lock()">Lock</button></fieldset>
<fieldset id="p_LockWMSList"><legend>LockWMSList</legend><label>WMSGIDList <input name="WMSGIDList" /></label> <label>LOCK <input name="LOCK" /></label> <button type="button" onclick="act_LockWMSList()">LockWMSList</button></fieldset>
<fieldset id="p_LockWMS"><legend>LockWMS</legend><label>WMSGID <input name="WMSGID" /></label> <label>USERID <input name="USERID" /></label> <label>LOCK <input name="LOCK" /></label> <button type="button" onclick="act_LockWMS()">LockWMS</button></fieldset>
<fieldset id="p_LockOut"><legend>LockOut</legend><label>LOCK <input name="LOCK" /></label> <button type="button" onclick="act_LockOut()">LockOut</button></fieldset>
<fieldset id="p_SetWMSFee"><legend>SetWMSFee</legend><label>strSTARTBILLINGDATE <input name="strSTARTBILLINGDATE" /></label> <label>strOLDCUSTFEEDATE <input name="strOLDCUSTFEEDATE" /></label> <label>strINBSNO <input name="strINBSNO" /></label> <label>strCUSTOMERNAME <input name="strCUSTOMERNAME" /></label> <label>outnums <input name="outnums" value="0" /></label> <label>strASSOCIATEDNO <input name="strASSOCIATEDNO" /></label> <label>strFEETYPE <input name="strFEETYPE" value="0" /></label> <label>strUserID <input name="strUserID" /></label> <label>strShowName <input name="strShowName" /></label> <label>sBillno <input name="sBillno" /></label> <label>ck_jsfee <input name="ck_jsfee" value="false" /></label> <label>isKuCun <input name="isKuCun" value="false" /></label> <button type="button" onclick="act_SetWMSFee()">SetWMSFee</button></fieldset>
<fieldset id="p_GetCargoOut"><legend>GetCargoOut</legend><label>WMSGID <input name="WMSGID" /></label> <button type="button" onclick="act_GetCargoOut()">GetCargoOut</button></fieldset>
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
function act_GetWMSOUTList() { var f = View.read("p_GetWMSOUTList"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetWMSOUTList") %>', f, shown); }
function act_GetWMSOUTData() { var f = View.read("p_GetWMSOUTData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetWMSOUTData") %>', f, shown); }
function act_GetWMSINList() { var f = View.read("p_GetWMSINList"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetWMSINList") %>', f, shown); }
function act_GetWMSRATE() { var f = View.read("p_GetWMSRATE"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetWMSRATE") %>', f, shown); }
function act_GetWMSRATEDetailList() { var f = View.read("p_GetWMSRATEDetailList"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetWMSRATEDetailList") %>', f, shown); }
function act_SaveRate() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveRate"); f.WMSRATEBody = JSON.stringify(rows); f.WMSRATEBodyDel = JSON.stringify(rows); View.post('<%= Url.Action("SaveRate") %>', f, query); }
function act_DelRate() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DelRate?")) return; var f = View.read("p_DelRate"); f.WMSRATEBodyDel = JSON.stringify(rows); View.post('<%= Url.Action("DelRate") %>', f, query); }
function act_SaveWMSOUT() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveWMSOUT"); f.data = JSON.stringify(rows[0]); f.WMSOUTDetailBody = JSON.stringify(rows); f.WMSOUTDetailBodyDel = JSON.stringify(rows); View.post('<%= Url.Action("SaveWMSOUT") %>', f, query); }
function act_SaveWMSOUT_OWN() { var f = View.read("p_SaveWMSOUT_OWN"); View.post('<%= Url.Action("SaveWMSOUT_OWN") %>', f, query); }
function act_SetNewWMSBillingDate() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SetNewWMSBillingDate"); if (!f.WMSDATE) f.WMSDATE = rows[0].WMSDATE; if (!f.STARTBILLINGDATE) f.STARTBILLINGDATE = rows[0].STARTBILLINGDATE; if (!f.STARTBILLINGDATEAP) f.STARTBILLINGDATEAP = rows[0].STARTBILLINGDATEAP; View.post('<%= Url.Action("SetNewWMSBillingDate") %>', f, query); }
function act_SetNewWMSFee() { var f = View.read("p_SetNewWMSFee"); View.post('<%= Url.Action("SetNewWMSFee") %>', f, query); }
function act_SetHZWMS() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SetHZWMS"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SetHZWMS") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_DeleteOUT() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteOUT?")) return; var f = View.read("p_DeleteOUT"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteOUT") %>', f, query); }
function act_DeleteOUTByBSNO() { if (!confirm("DeleteOUTByBSNO?")) return; var f = View.read("p_DeleteOUTByBSNO"); View.post('<%= Url.Action("DeleteOUTByBSNO") %>', f, query); }
function act_Lock() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_Lock"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("Lock") %>', f, query); }
function act_LockWMSList() { var f = View.read("p_LockWMSList"); View.post('<%= Url.Action("LockWMSList") %>', f, query); }
function act_LockWMS() { var f = View.read("p_LockWMS"); View.post('<%= Url.Action("LockWMS") %>', f, query); }
function act_LockOut() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_LockOut"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("LockOut") %>', f, query); }
function act_SetWMSFee() { var f = View.read("p_SetWMSFee"); View.post('<%= Url.Action("SetWMSFee") %>', f, query); }
function act_GetCargoOut() { var f = View.read("p_GetCargoOut"); View.post('<%= Url.Action("GetCargoOut") %>', f, shown); }
function act_SubmitAudit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAudit"); f.WMSList = JSON.stringify(rows); View.post('<%= Url.Action("SubmitAudit") %>', f, query); }
function act_CancelAudit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CancelAudit"); f.WMSList = JSON.stringify(rows); View.post('<%= Url.Action("CancelAudit") %>', f, query); }
function act_Audit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_Audit"); f.WMSList = JSON.stringify(rows); View.post('<%= Url.Action("Audit") %>', f, query); }
function act_AuditBack() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditBack"); f.WMSList = JSON.stringify(rows); View.post('<%= Url.Action("AuditBack") %>', f, query); }
query();
</script>
</asp:Content>
