<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="TMSRPT - MONTH_Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车队月报 (TMSRPT - MONTH_Index)</h2>
<div id="search">
<label>COMPANYID <input name="COMPANYID" /></label>
<label>COMPANYNAME <input name="COMPANYNAME" /></label>
<label>ACCDATE <input name="ACCDATE" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'TMSRPT.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("MONTH_Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("MONTH_View") %>')">MONTH_View</button>
</div>
<div id="acts">
<div> <button type="button" onclick="MONTH_GetData()">MONTH_GetData</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="GetBodyList()">GetBodyList</button></div>
<div> <button type="button" onclick="GetCompanyDetailList()">GetCompanyDetailList</button></div>
<div> <button type="button" onclick="ReMake()">ReMake</button></div>
<div> <button type="button" onclick="LoadBeforeFee()">LoadBeforeFee</button></div>
<div> <button type="button" onclick="MakeBX()">MakeBX</button></div>
<div><label>USERID <input id="a_StartAudit_USERID" value="" /></label> <button type="button" onclick="StartAudit()">StartAudit</button></div>
<div><label>USERID <input id="a_ResetAudit_USERID" value="" /></label> <button type="button" onclick="ResetAudit()">ResetAudit</button></div>
<div><label>USERID <input id="a_Audit_USERID" value="" /></label> <button type="button" onclick="Audit()">Audit</button></div>
<div><label>USERID <input id="a_AuditBack_USERID" value="" /></label> <button type="button" onclick="AuditBack()">AuditBack</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("MONTH_GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("MONTH_Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function MONTH_GetData() {
    View.load("result", '<%= Url.Action("MONTH_GetData") %>', { handle: "edit", condition: View.condition("search") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function GetBodyList() {
    View.load("result", '<%= Url.Action("GetBodyList") %>', { start: 0, limit: 100, condition: View.condition("search") });
}
function GetCompanyDetailList() {
    View.load("result", '<%= Url.Action("GetCompanyDetailList") %>', { start: 0, limit: 100, condition: View.condition("search") });
}
function ReMake() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("ReMake") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function LoadBeforeFee() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("LoadBeforeFee") %>', { data: JSON.stringify(rows[0]) });
}
function MakeBX() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("MakeBX") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function StartAudit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("StartAudit") %>', { USERID: View.val("a_StartAudit_USERID", View.chosen(View.last || "grid")[0], "USERID"), bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
function ResetAudit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("ResetAudit") %>', { USERID: View.val("a_ResetAudit_USERID", View.chosen(View.last || "grid")[0], "USERID"), bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
function Audit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Audit") %>', { USERID: View.val("a_Audit_USERID", View.chosen(View.last || "grid")[0], "USERID"), bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
function AuditBack() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditBack") %>', { USERID: View.val("a_AuditBack_USERID", View.chosen(View.last || "grid")[0], "USERID"), bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
