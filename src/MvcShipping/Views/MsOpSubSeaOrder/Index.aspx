<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - Index</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ORDNO <input name="ORDNO" /></label>
</div><div id="qargs">
<label>billtype <input name="billtype" value="<%: Request["billtype"] ?? "0" %>" /></label>
<label>ortype <input name="ortype" value="<%: Request["ortype"] ?? "0" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('Audit', '<%= Url.Action("Audit") %>')">Audit</button>
<button type="button" onclick="openView('AuditImport', '<%= Url.Action("AuditImport") %>')">AuditImport</button>
<button type="button" onclick="openView('CtnStatus', '<%= Url.Action("CtnStatus") %>')">CtnStatus</button>
<button type="button" onclick="openView('CtnStatusImport', '<%= Url.Action("CtnStatusImport") %>')">CtnStatusImport</button>
<button type="button" onclick="openView('Import', '<%= Url.Action("Import") %>')">Import</button>
<button type="button" onclick="openView('AgentImport', '<%= Url.Action("AgentImport") %>')">AgentImport</button>
<button type="button" onclick="openView('AgentExport', '<%= Url.Action("AgentExport") %>')">AgentExport</button>
<button type="button" onclick="openView('EditAgentExport', '<%= Url.Action("EditAgentExport") %>')">EditAgentExport</button>
<button type="button" onclick="openView('CtnStatusA', '<%= Url.Action("CtnStatusA") %>')">CtnStatusA</button>
<button type="button" onclick="openView('CtnStatusAImport', '<%= Url.Action("CtnStatusAImport") %>')">CtnStatusAImport</button>
<button type="button" onclick="openView('CompanyOrderFeeEdit', '<%= Url.Action("CompanyOrderFeeEdit") %>')">CompanyOrderFeeEdit</button>
<button type="button" onclick="openView('EditArrival', '<%= Url.Action("EditArrival") %>')">EditArrival</button>
<button type="button" onclick="openView('ArrivalList', '<%= Url.Action("ArrivalList") %>')">ArrivalList</button>
<button type="button" onclick="openView('ArrivalYardList', '<%= Url.Action("ArrivalYardList") %>')">ArrivalYardList</button>
<button type="button" onclick="openView('EditArrivalYard', '<%= Url.Action("EditArrivalYard") %>')">EditArrivalYard</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><label>billtype <input name="billtype" /></label> <label>ortype <input name="ortype" value="0" /></label> <button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
<fieldset id="p_GetFeeList"><legend>GetFeeList</legend><label>agentfee <input name="agentfee" value="0" /></label> <button type="button" onclick="act_GetFeeList()">GetFeeList</button></fieldset>
<span id="p_GetArrivaList"><button type="button" onclick="act_GetArrivaList()">GetArrivaList</button></span>
<span id="p_GetArrivaListStr"><button type="button" onclick="act_GetArrivaListStr()">GetArrivaListStr</button></span>
<fieldset id="p_GetArrivalData"><legend>GetArrivalData</legend><label>handle <input name="handle" /></label> <label>ordno <input name="ordno" /></label> <button type="button" onclick="act_GetArrivalData()">GetArrivalData</button></fieldset>
<span id="p_GetArrivalFeeList"><button type="button" onclick="act_GetArrivalFeeList()">GetArrivalFeeList</button></span>
<span id="p_GetArrivalYardList"><button type="button" onclick="act_GetArrivalYardList()">GetArrivalYardList</button></span>
<fieldset id="p_GetArrivalYardData"><legend>GetArrivalYardData</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetArrivalYardData()">GetArrivalYardData</button></fieldset>
<fieldset id="p_SaveArrival"><legend>SaveArrival</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveArrival()">SaveArrival</button></fieldset>
<fieldset id="p_SaveArrivalYard"><legend>SaveArrivalYard</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveArrivalYard()">SaveArrivalYard</button></fieldset>
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_DeleteArrival"><button type="button" onclick="act_DeleteArrival()">DeleteArrival</button></span>
<span id="p_DeleteArrivalYard"><button type="button" onclick="act_DeleteArrivalYard()">DeleteArrivalYard</button></span>
<span id="p_DeleteFeeDetail"><button type="button" onclick="act_DeleteFeeDetail()">DeleteFeeDetail</button></span>
<span id="p_DeleteArrivalFeeDetail"><button type="button" onclick="act_DeleteArrivalFeeDetail()">DeleteArrivalFeeDetail</button></span>
<span id="p_GetCompanyFeeList"><button type="button" onclick="act_GetCompanyFeeList()">GetCompanyFeeList</button></span>
<span id="p_SaveCompanyFee"><button type="button" onclick="act_SaveCompanyFee()">SaveCompanyFee</button></span>
<fieldset id="p_AddSeae"><legend>AddSeae</legend><label>accdate <input name="accdate" /></label> <label>op <input name="op" /></label> <label>custservice <input name="custservice" /></label> <button type="button" onclick="act_AddSeae()">AddSeae</button></fieldset>
<span id="p_ImportSeae"><button type="button" onclick="act_ImportSeae()">ImportSeae</button></span>
<fieldset id="p_AddZenmerio"><legend>AddZenmerio</legend><label>accdate <input name="accdate" /></label> <label>op <input name="op" /></label> <label>custservice <input name="custservice" /></label> <button type="button" onclick="act_AddZenmerio()">AddZenmerio</button></fieldset>
<span id="p_SubmitAuditForm"><button type="button" onclick="act_SubmitAuditForm()">SubmitAuditForm</button></span>
<span id="p_SubmitAuditBackForm"><button type="button" onclick="act_SubmitAuditBackForm()">SubmitAuditBackForm</button></span>
<span id="p_SubmitAudit"><button type="button" onclick="act_SubmitAudit()">SubmitAudit</button></span>
<span id="p_SubmitAuditBack"><button type="button" onclick="act_SubmitAuditBack()">SubmitAuditBack</button></span>
<fieldset id="p_CtnOpStatus"><legend>CtnOpStatus</legend><label>type <input name="type" /></label> <label>opdatetime <input name="opdatetime" /></label> <button type="button" onclick="act_CtnOpStatus()">CtnOpStatus</button></fieldset>
<fieldset id="p_UpdateCtnStatus"><legend>UpdateCtnStatus</legend><label>type <input name="type" /></label> <button type="button" onclick="act_UpdateCtnStatus()">UpdateCtnStatus</button></fieldset>
<fieldset id="p_SaveEDIList"><legend>SaveEDIList</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_SaveEDIList()">SaveEDIList</button></fieldset>
<fieldset id="p_SaveEDIList2"><legend>SaveEDIList2</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_SaveEDIList2()">SaveEDIList2</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("BSNO", row.BSNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)) + "&billtype=" + encodeURIComponent(View.read("qargs").billtype || "") + "&ortype=" + encodeURIComponent(View.read("qargs").ortype || ""); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&bsno=" + encodeURIComponent(rows[0].BSNO) : "?handle=add"); }
function act_GetDataListStr() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetDataListStr"); f.condition = View.condition("search"); if (!f.billtype) f.billtype = rows[0].BILLTYPE; if (!f.ortype) f.ortype = rows[0].ORTYPE; View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetFeeList() { var f = View.read("p_GetFeeList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetFeeList") %>', f, shown); }
function act_GetArrivaList() { var f = View.read("p_GetArrivaList"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetArrivaList") %>', f, shown); }
function act_GetArrivaListStr() { var f = View.read("p_GetArrivaListStr"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetArrivaListStr") %>', f, shown); }
function act_GetArrivalData() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetArrivalData"); f.condition = View.condition("search"); if (!f.ordno) f.ordno = rows[0].ORDNO; View.post('<%= Url.Action("GetArrivalData") %>', f, shown); }
function act_GetArrivalFeeList() { var f = View.read("p_GetArrivalFeeList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetArrivalFeeList") %>', f, shown); }
function act_GetArrivalYardList() { var f = View.read("p_GetArrivalYardList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetArrivalYardList") %>', f, shown); }
function act_GetArrivalYardData() { var f = View.read("p_GetArrivalYardData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetArrivalYardData") %>', f, shown); }
function act_SaveArrival() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveArrival"); f.data = JSON.stringify(rows[0]); f.fee = JSON.stringify(rows); View.post('<%= Url.Action("SaveArrival") %>', f, query); }
function act_SaveArrivalYard() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveArrivalYard"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveArrivalYard") %>', f, query); }
function act_DeleteDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_DeleteArrival() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteArrival?")) return; var f = View.read("p_DeleteArrival"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteArrival") %>', f, query); }
function act_DeleteArrivalYard() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteArrivalYard?")) return; var f = View.read("p_DeleteArrivalYard"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteArrivalYard") %>', f, query); }
function act_DeleteFeeDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteFeeDetail?")) return; var f = View.read("p_DeleteFeeDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteFeeDetail") %>', f, query); }
function act_DeleteArrivalFeeDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteArrivalFeeDetail?")) return; var f = View.read("p_DeleteArrivalFeeDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteArrivalFeeDetail") %>', f, query); }
function act_GetCompanyFeeList() { var f = View.read("p_GetCompanyFeeList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCompanyFeeList") %>', f, shown); }
function act_SaveCompanyFee() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveCompanyFee"); f.fee = JSON.stringify(rows); View.post('<%= Url.Action("SaveCompanyFee") %>', f, query); }
function act_AddSeae() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AddSeae"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("AddSeae") %>', f, query); }
function act_ImportSeae() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_ImportSeae"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("ImportSeae") %>', f, query); }
function act_AddZenmerio() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AddZenmerio"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("AddZenmerio") %>', f, query); }
function act_SubmitAuditForm() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAuditForm"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; f.body = JSON.stringify(rows); f.fee = JSON.stringify(rows); f.feecarrier = JSON.stringify(rows); View.post('<%= Url.Action("SubmitAuditForm") %>', f, query); }
function act_SubmitAuditBackForm() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAuditBackForm"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; f.body = JSON.stringify(rows); f.fee = JSON.stringify(rows); View.post('<%= Url.Action("SubmitAuditBackForm") %>', f, query); }
function act_SubmitAudit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAudit"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SubmitAudit") %>', f, query); }
function act_SubmitAuditBack() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAuditBack"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SubmitAuditBack") %>', f, query); }
function act_CtnOpStatus() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CtnOpStatus"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("CtnOpStatus") %>', f, query); }
function act_UpdateCtnStatus() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_UpdateCtnStatus"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("UpdateCtnStatus") %>', f, query); }
function act_SaveEDIList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveEDIList"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("SaveEDIList") %>', f, query); }
function act_SaveEDIList2() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveEDIList2"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("SaveEDIList2") %>', f, query); }
query();
</script>
</asp:Content>
