<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSeaeOrder - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSeaeOrder - Index</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('Audit', '<%= Url.Action("Audit") %>')">Audit</button>
<button type="button" onclick="openView('WebAudit', '<%= Url.Action("WebAudit") %>')">WebAudit</button>
<button type="button" onclick="openView('WebEdit', '<%= Url.Action("WebEdit") %>')">WebEdit</button>
<button type="button" onclick="openView('WebBillEdit', '<%= Url.Action("WebBillEdit") %>')">WebBillEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<fieldset id="p_AuditOrder"><legend>AuditOrder</legend><label>accdate <input name="accdate" /></label> <label>op <input name="op" /></label> <label>custservice <input name="custservice" /></label> <button type="button" onclick="act_AuditOrder()">AuditOrder</button></fieldset>
<fieldset id="p_AuditOrderForm"><legend>AuditOrderForm</legend><label>accdate <input name="accdate" /></label> <label>op <input name="op" /></label> <label>custservice <input name="custservice" /></label> <button type="button" onclick="act_AuditOrderForm()">AuditOrderForm</button></fieldset>
<fieldset id="p_AuditBackOrder"><legend>AuditBackOrder</legend><label>orreason <input name="orreason" /></label> <button type="button" onclick="act_AuditBackOrder()">AuditBackOrder</button></fieldset>
<fieldset id="p_AuditBackOrderForm"><legend>AuditBackOrderForm</legend><label>orreason <input name="orreason" /></label> <button type="button" onclick="act_AuditBackOrderForm()">AuditBackOrderForm</button></fieldset>
<span id="p_SubmitAuditForm"><button type="button" onclick="act_SubmitAuditForm()">SubmitAuditForm</button></span>
<span id="p_SubmitAuditBackForm"><button type="button" onclick="act_SubmitAuditBackForm()">SubmitAuditBackForm</button></span>
<span id="p_SubmitAudit"><button type="button" onclick="act_SubmitAudit()">SubmitAudit</button></span>
<span id="p_SubmitAuditBack"><button type="button" onclick="act_SubmitAuditBack()">SubmitAuditBack</button></span>
<span id="p_GetWebData"><button type="button" onclick="act_GetWebData()">GetWebData</button></span>
<span id="p_GetOrderStatus"><button type="button" onclick="act_GetOrderStatus()">GetOrderStatus</button></span>
<fieldset id="p_AuditWebOrder"><legend>AuditWebOrder</legend><label>accdate <input name="accdate" /></label> <label>op <input name="op" /></label> <label>custservice <input name="custservice" /></label> <button type="button" onclick="act_AuditWebOrder()">AuditWebOrder</button></fieldset>
<fieldset id="p_AuditWebOrderForm"><legend>AuditWebOrderForm</legend><label>accdate <input name="accdate" /></label> <label>op <input name="op" /></label> <label>custservice <input name="custservice" /></label> <label>type <input name="type" /></label> <button type="button" onclick="act_AuditWebOrderForm()">AuditWebOrderForm</button></fieldset>
<fieldset id="p_AuditBackWebOrder"><legend>AuditBackWebOrder</legend><label>orreason <input name="orreason" /></label> <button type="button" onclick="act_AuditBackWebOrder()">AuditBackWebOrder</button></fieldset>
<fieldset id="p_AuditBackWebOrderForm"><legend>AuditBackWebOrderForm</legend><label>orreason <input name="orreason" /></label> <button type="button" onclick="act_AuditBackWebOrderForm()">AuditBackWebOrderForm</button></fieldset>
<span id="p_GetWebBillData"><button type="button" onclick="act_GetWebBillData()">GetWebBillData</button></span>
<fieldset id="p_AuditWebOrderBillForm"><legend>AuditWebOrderBillForm</legend><label>accdate <input name="accdate" /></label> <label>op <input name="op" /></label> <label>custservice <input name="custservice" /></label> <button type="button" onclick="act_AuditWebOrderBillForm()">AuditWebOrderBillForm</button></fieldset>
<fieldset id="p_AuditBackWebOrderBill"><legend>AuditBackWebOrderBill</legend><label>orreason <input name="orreason" /></label> <button type="button" onclick="act_AuditBackWebOrderBill()">AuditBackWebOrderBill</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("ORDNO", row.ORDNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&ordno=" + encodeURIComponent(rows[0].ORDNO) : "?handle=add"); }
function act_DeleteDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_AuditOrder() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditOrder"); f.data = JSON.stringify(rows[0]); if (!f.op) f.op = rows[0].OP; if (!f.custservice) f.custservice = rows[0].CUSTSERVICE; View.post('<%= Url.Action("AuditOrder") %>', f, query); }
function act_AuditOrderForm() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditOrderForm"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; if (!f.op) f.op = rows[0].OP; if (!f.custservice) f.custservice = rows[0].CUSTSERVICE; View.post('<%= Url.Action("AuditOrderForm") %>', f, query); }
function act_AuditBackOrder() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditBackOrder"); f.data = JSON.stringify(rows[0]); if (!f.orreason) f.orreason = rows[0].ORREASON; View.post('<%= Url.Action("AuditBackOrder") %>', f, query); }
function act_AuditBackOrderForm() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditBackOrderForm"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; if (!f.orreason) f.orreason = rows[0].ORREASON; View.post('<%= Url.Action("AuditBackOrderForm") %>', f, query); }
function act_SubmitAuditForm() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAuditForm"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; f.body = JSON.stringify(rows); View.post('<%= Url.Action("SubmitAuditForm") %>', f, query); }
function act_SubmitAuditBackForm() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAuditBackForm"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; f.body = JSON.stringify(rows); View.post('<%= Url.Action("SubmitAuditBackForm") %>', f, query); }
function act_SubmitAudit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAudit"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SubmitAudit") %>', f, query); }
function act_SubmitAuditBack() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SubmitAuditBack"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SubmitAuditBack") %>', f, query); }
function act_GetWebData() { var f = View.read("p_GetWebData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetWebData") %>', f, shown); }
function act_GetOrderStatus() { var f = View.read("p_GetOrderStatus"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetOrderStatus") %>', f, shown); }
function act_AuditWebOrder() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditWebOrder"); f.data = JSON.stringify(rows[0]); if (!f.op) f.op = rows[0].OP; if (!f.custservice) f.custservice = rows[0].CUSTSERVICE; View.post('<%= Url.Action("AuditWebOrder") %>', f, query); }
function act_AuditWebOrderForm() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditWebOrderForm"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; f.body = JSON.stringify(rows); if (!f.op) f.op = rows[0].OP; if (!f.custservice) f.custservice = rows[0].CUSTSERVICE; View.post('<%= Url.Action("AuditWebOrderForm") %>', f, query); }
function act_AuditBackWebOrder() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditBackWebOrder"); f.data = JSON.stringify(rows[0]); if (!f.orreason) f.orreason = rows[0].ORREASON; View.post('<%= Url.Action("AuditBackWebOrder") %>', f, query); }
function act_AuditBackWebOrderForm() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditBackWebOrderForm"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; if (!f.orreason) f.orreason = rows[0].ORREASON; View.post('<%= Url.Action("AuditBackWebOrderForm") %>', f, query); }
function act_GetWebBillData() { var f = View.read("p_GetWebBillData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetWebBillData") %>', f, shown); }
function act_AuditWebOrderBillForm() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditWebOrderBillForm"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; f.body = JSON.stringify(rows); if (!f.op) f.op = rows[0].OP; if (!f.custservice) f.custservice = rows[0].CUSTSERVICE; View.post('<%= Url.Action("AuditWebOrderBillForm") %>', f, query); }
function act_AuditBackWebOrderBill() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditBackWebOrderBill"); f.data = JSON.stringify(rows[0]); if (!f.orreason) f.orreason = rows[0].ORREASON; View.post('<%= Url.Action("AuditBackWebOrderBill") %>', f, query); }
query();
</script>
</asp:Content>
