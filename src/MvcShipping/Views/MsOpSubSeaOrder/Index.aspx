<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - Index</h2>
<%-- The sub-companies' orders of one kind (billtype 0 出口, 1 进口; ortype 0 本公司, 1 代理, whose statuses read in English). --%>
<div>订单种类: <a href="<%= Url.Action("Index") %>?billtype=0&ortype=0">出口订单 (Index)</a> <a href="<%= Url.Action("Import") %>">进口订单 (Import)</a>
<a href="<%= Url.Action("AgentExport") %>">代理出口 (AgentExport)</a> <a href="<%= Url.Action("AgentImport") %>">代理进口 (AgentImport)</a></div>
<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ORDNO <input name="ORDNO" /></label>
</div><div id="qargs">
<label>billtype <input name="billtype" readonly="readonly" /></label>
<label>ortype <input name="ortype" readonly="readonly" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = screen(2) + '?handle=add' + kind()">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="del()">删除 (Delete)</button>
<button type="button" onclick="each('<%= Url.Action("SubmitAudit") %>')">提交 (SubmitAudit)</button>
<button type="button" onclick="each('<%= Url.Action("SubmitAuditBack") %>')">撤回 (SubmitAuditBack)</button>
<button type="button" onclick="listSql()">GetDataListStr</button>
</div>
<div id="views">
<button type="button" onclick="location.href = screen(0) + kind('?')">订单审核 (Audit, AuditImport)</button>
<button type="button" onclick="location.href = screen(1) + kind('?')">箱状态 (CtnStatus, CtnStatusImport, CtnStatusA, CtnStatusAImport)</button>
<button type="button" onclick="arrivals()">选中订单的到货通知 (ArrivalList)</button>
<button type="button" onclick="location.href = '<%= Url.Action("ArrivalYardList") %>'">堆场 (ArrivalYardList)</button>
<button type="button" onclick="location.href = '<%= Url.Action("CompanyOrderFeeEdit") %>'">公司费用标准 (CompanyOrderFeeEdit)</button>
</div>
<fieldset id="p_edi"><legend>选中订单的 EDI (SaveEDIList 运抵报告, SaveEDIList2 货物单证)</legend><label>mblno <input name="mblno" /></label>
<button type="button" onclick="edi('<%= Url.Action("SaveEDIList") %>')">SaveEDIList</button> <button type="button" onclick="edi('<%= Url.Action("SaveEDIList2") %>')">SaveEDIList2</button></fieldset>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="res" border="1"></table>
<script type="text/javascript">
document.querySelector("#qargs input[name=billtype]").value = View.query("billtype") || "0";
document.querySelector("#qargs input[name=ortype]").value = View.query("ortype") || "0";
// The kind's own screens (the audit, the containers' statuses, the order form), which open their screen with the kind.
var kinds = { "0/0": ["Audit", "CtnStatus", "Edit"], "1/0": ["AuditImport", "CtnStatusImport", "Edit"], "0/1": ["Audit", "CtnStatusA", "EditAgentExport"], "1/1": ["AuditImport", "CtnStatusAImport", "Edit"] };
function screen(i) { var q = View.read("qargs"); return '<%= Url.Action("Edit") %>'.replace(/Edit$/, "") + (kinds[q.billtype + "/" + q.ortype] || kinds["0/0"])[i]; }
function kind(sep) { var q = View.read("qargs"); return (sep || "&") + "billtype=" + q.billtype + "&ortype=" + q.ortype; }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("BSNO", row.BSNO); }
function openRow(row) { location.href = screen(2) + '?handle=edit&condition=' + encodeURIComponent(keyOf(row)) + kind(); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function listSql() { var f = View.read("qargs"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, function (a) { View.say(a.Data || a.data); }); }
function del() { var rows = View.need("grid"); if (rows && confirm("Delete?")) View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, query); }
// Each chosen order to the action (one order a call), then the list again.
function each(url) {
    var rows = View.need("grid"); if (!rows) return;
    (function next(i) { if (i < rows.length) View.post(url, { data: JSON.stringify(rows[i]) }, function () { next(i + 1); }); else query(); })(0);
}
function arrivals() { var rows = View.need("grid"); if (rows) location.href = '<%= Url.Action("ArrivalList") %>?ordno=' + encodeURIComponent(rows[0].ORDNO); }
function edi(url) { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_edi"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post(url, f, function (a) { if (a.Data) View.say((a.Message || "") + " " + a.Data); }); }
query();
</script>
</asp:Content>
