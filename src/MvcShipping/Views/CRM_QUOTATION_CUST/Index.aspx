<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="CRM_QUOTATION_CUST - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>CRM_QUOTATION_CUST - Index</h2>

<div id="search">
<label>BLTYPE <input name="BLTYPE" /></label>
<label>BLSTATUS <input name="BLSTATUS" /></label>
</div><div id="qargs">
<label>load <input name="load" value="<%: Request["load"] ?? "" %>" /></label>
<label>BLTYPE <input name="BLTYPE" value="<%: Request["BLTYPE"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_SaveChild"><legend>SaveChild</legend><label>opstatus <input name="opstatus" /></label> <label>parentgid <input name="parentgid" /></label> <label>DetailBody <input name="DetailBody" /></label> <label>DetailDelBody <input name="DetailDelBody" /></label> <button type="button" onclick="act_SaveChild()">SaveChild</button></fieldset>
<span id="p_SetUse"><button type="button" onclick="act_SetUse()">SetUse</button></span>
<fieldset id="p_AddChild"><legend>AddChild</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_AddChild()">AddChild</button></fieldset>
<span id="p_SaveChild2"><button type="button" onclick="act_SaveChild2()">SaveChild2</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_MakeOpseae"><button type="button" onclick="act_MakeOpseae()">MakeOpseae</button></span>
<fieldset id="p_AddDetailCarrier"><legend>AddDetailCarrier</legend><label>DetailGID <input name="DetailGID" /></label> <label>LINKGID <input name="LINKGID" /></label> <label>NEWLINKGID <input name="NEWLINKGID" /></label> <label>CARRIER <input name="CARRIER" /></label> <button type="button" onclick="act_AddDetailCarrier()">AddDetailCarrier</button></fieldset>
<fieldset id="p_SendMailXJ"><legend>SendMailXJ</legend><label>URLID <input name="URLID" /></label> <button type="button" onclick="act_SendMailXJ()">SendMailXJ</button></fieldset>
<span id="p_SendMailBJ"><button type="button" onclick="act_SendMailBJ()">SendMailBJ</button></span>
<fieldset id="p_StartAudit"><legend>StartAudit</legend><label>USERID <input name="USERID" /></label> <label>bill <input name="bill" /></label> <button type="button" onclick="act_StartAudit()">StartAudit</button></fieldset>
<fieldset id="p_ResetAudit"><legend>ResetAudit</legend><label>USERID <input name="USERID" /></label> <label>bill <input name="bill" /></label> <button type="button" onclick="act_ResetAudit()">ResetAudit</button></fieldset>
<fieldset id="p_Audit"><legend>Audit</legend><label>USERID <input name="USERID" /></label> <label>bill <input name="bill" /></label> <button type="button" onclick="act_Audit()">Audit</button></fieldset>
<fieldset id="p_AuditBack"><legend>AuditBack</legend><label>USERID <input name="USERID" /></label> <label>bill <input name="bill" /></label> <button type="button" onclick="act_AuditBack()">AuditBack</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)) + "&BLTYPE=" + encodeURIComponent(View.read("qargs").BLTYPE || ""); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_SaveChild() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveChild"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveChild") %>', f, query); }
function act_SetUse() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SetUse"); f.DetailBody = JSON.stringify(rows); View.post('<%= Url.Action("SetUse") %>', f, query); }
function act_AddChild() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AddChild"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("AddChild") %>', f, query); }
function act_SaveChild2() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveChild2"); f.ChildBody = JSON.stringify(rows); View.post('<%= Url.Action("SaveChild2") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_MakeOpseae() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_MakeOpseae"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("MakeOpseae") %>', f, query); }
function act_AddDetailCarrier() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AddDetailCarrier"); if (!f.CARRIER) f.CARRIER = rows[0].CARRIER; View.post('<%= Url.Action("AddDetailCarrier") %>', f, query); }
function act_SendMailXJ() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SendMailXJ"); f.data = JSON.stringify(rows[0]); f.data2 = JSON.stringify(rows[0]); View.post('<%= Url.Action("SendMailXJ") %>', f, query); }
function act_SendMailBJ() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SendMailBJ"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SendMailBJ") %>', f, query); }
function act_StartAudit() { var f = View.read("p_StartAudit"); View.post('<%= Url.Action("StartAudit") %>', f, query); }
function act_ResetAudit() { var f = View.read("p_ResetAudit"); View.post('<%= Url.Action("ResetAudit") %>', f, query); }
function act_Audit() { var f = View.read("p_Audit"); View.post('<%= Url.Action("Audit") %>', f, query); }
function act_AuditBack() { var f = View.read("p_AuditBack"); View.post('<%= Url.Action("AuditBack") %>', f, query); }
query();
</script>
</asp:Content>
