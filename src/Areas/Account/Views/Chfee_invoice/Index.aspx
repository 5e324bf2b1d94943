<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_invoice - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票管理 (Chfee_invoice - Index)</h2>
<div id="search">
<label>BILLNO <input name="cm.BILLNO" /></label>
<label>BSNO <input name="BSNO" /></label>
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="var r = View.need('grid'); if (r) View.print('Chfee_invoice', View.col(r[0], 'BILLNO'))">打印</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_invoice.xls')">导出</button>
<button type="button" onclick="openView('<%= Url.Action("AppEdit") %>')">AppEdit</button>
<button type="button" onclick="openView('<%= Url.Action("BLEdit") %>')">BLEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetBillList()">GetBillList</button></div>
<div> <button type="button" onclick="GetBillSum()">GetBillSum</button></div>
<div> <button type="button" onclick="GetFeeDataList()">GetFeeDataList</button></div>
<div> <button type="button" onclick="GetBillDataList()">GetBillDataList</button></div>
<div> <button type="button" onclick="GetFeeDetailList()">GetFeeDetailList</button></div>
<div> <button type="button" onclick="GetAddSum()">GetAddSum</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="DeleteUp()">DeleteUp</button></div>
<div> <button type="button" onclick="GetInvoiceNo()">GetInvoiceNo</button></div>
<div> <button type="button" onclick="Lock()">Lock</button></div>
<div> <button type="button" onclick="UnLock()">UnLock</button></div>
<div> <button type="button" onclick="LockList()">LockList</button></div>
<div> <button type="button" onclick="UnLockList()">UnLockList</button></div>
<div> <button type="button" onclick="ExpInv()">ExpInv</button></div>
<div> <button type="button" onclick="ExpInvForm()">ExpInvForm</button></div>
<div> <button type="button" onclick="UpdatePrint()">UpdatePrint</button></div>
<div> <button type="button" onclick="GetRemarksTemplate()">GetRemarksTemplate</button></div>
<div><label>Template <input id="a_SaveRemarksTemplate_Template" value="" /></label> <button type="button" onclick="SaveRemarksTemplate()">SaveRemarksTemplate</button></div>
<div> <button type="button" onclick="GetRemarksData()">GetRemarksData</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function GetBillList() {
    View.load("result", '<%= Url.Action("GetBillList") %>', { condition: View.condition("search"), sort: "" });
}
function GetBillSum() {
    View.load("result", '<%= Url.Action("GetBillSum") %>', { condition: View.condition("search") });
}
function GetFeeDataList() {
    View.load("result", '<%= Url.Action("GetFeeDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetBillDataList() {
    View.load("result", '<%= Url.Action("GetBillDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetFeeDetailList() {
    View.load("result", '<%= Url.Action("GetFeeDetailList") %>', { sort: "", condition: View.condition("search") });
}
function GetAddSum() {
    View.load("result", '<%= Url.Action("GetAddSum") %>', { condition: View.condition("search") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function DeleteUp() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteUp?")) return;
    View.post('<%= Url.Action("DeleteUp") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function GetInvoiceNo() {
    View.load("result", '<%= Url.Action("GetInvoiceNo") %>', { condition: View.condition("search") });
}
function Lock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Lock") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
function UnLock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UnLock") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
function LockList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("LockList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function UnLockList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UnLockList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function ExpInv() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("ExpInv") %>', { bills: JSON.stringify(rows) });
}
function ExpInvForm() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("ExpInvForm") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) });
}
function UpdatePrint() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UpdatePrint") %>', { billno: View.col(rows[0], "billno") }, function (r) { if (r.Success || r.success) query(); });
}
function GetRemarksTemplate() {
    View.load("result", '<%= Url.Action("GetRemarksTemplate") %>', {});
}
function SaveRemarksTemplate() {
    View.post('<%= Url.Action("SaveRemarksTemplate") %>', { Template: View.val("a_SaveRemarksTemplate_Template", View.chosen(View.last || "grid")[0], "Template") }, function (r) { if (r.Success || r.success) query(); });
}
function GetRemarksData() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetRemarksData") %>', { billno: View.col(rows[0], "billno") });
}
query();
</script>
</asp:Content>
