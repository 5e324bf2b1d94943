<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_invoice - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票管理 (Chfee_invoice - Index)</h2>
<div id="search">
<label>BILLNO <input name="cm.BILLNO" /></label>
<label>INVOICENO <input name="INVOICENO" /></label>
<label>BSNO <input name="BSNO" /></label>
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="var r = View.need('grid'); if (r) View.print('Chfee_invoice', View.col(r[0], 'BILLNO'))">打印</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_invoice.xls')">导出</button>
<button type="button" onclick="openView('<%= Url.Action("AppEdit") %>')">AppEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("AppEdit") %>?handle=add&isapp=true'">新增申请发票 (AppEdit)</button>
<button type="button" onclick="openView('<%= Url.Action("BLEdit") %>')">BLEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("BLEdit") %>?handle=add'">按业务新增 (BLEdit)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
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
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = (View.col(row, "INVOICETYPE") === "2" ? '<%= Url.Action("AppEdit") %>' : '<%= Url.Action("Edit") %>') + '?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function Delete() {
    var rows = View.need("grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function DeleteUp() {
    var rows = View.need("grid"); if (!rows) return;
    if (!confirm("DeleteUp?")) return;
    View.post('<%= Url.Action("DeleteUp") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function GetInvoiceNo() {
    View.load("result", '<%= Url.Action("GetInvoiceNo") %>', { condition: View.condition("search") });
}
function Lock() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("Lock") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
function UnLock() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("UnLock") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, function (r) { if (r.Success || r.success) query(); });
}
function LockList() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("LockList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function UnLockList() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("UnLockList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
// the written file (its name the message, its address Data) opens
function opened(r) { if ((r.Success || r.success) && typeof (r.Data || r.data) === "string") window.open(r.Data || r.data); }
function ExpInv() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("ExpInv") %>', { bills: JSON.stringify(rows) }, opened);
}
function ExpInvForm() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("ExpInvForm") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")) }, opened);
}
function UpdatePrint() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("UpdatePrint") %>', { billno: View.col(rows[0], "billno") }, function (r) { if (r.Success || r.success) query(); });
}
function GetRemarksTemplate() {   // the template (Data) into the box SaveRemarksTemplate sends
    View.post('<%= Url.Action("GetRemarksTemplate") %>', {}, function (r) { document.getElementById("a_SaveRemarksTemplate_Template").value = r.Data || r.data || ""; });
}
function SaveRemarksTemplate() {
    View.post('<%= Url.Action("SaveRemarksTemplate") %>', { Template: View.val("a_SaveRemarksTemplate_Template", View.chosen("grid")[0], "Template") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
