<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="chfee_invoiceapplication - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票申请 (chfee_invoiceapplication - Index)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>BSNO <input name="BSNO" /></label>
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'chfee_invoiceapplication.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Audit", "chfee_invoiceapplication") %>'">Audit</button>
<button type="button" onclick="openView('<%= Url.Action("BLEdit", "chfee_invoiceapplication") %>')">BLEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit", "chfee_invoiceapplication") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetBillList()">GetBillList 获得账单组成明细列表</button></div>
<div> <button type="button" onclick="GetBillDataList()">GetBillDataList 获得添加账单信息</button></div>
<div> <button type="button" onclick="GetFeeDetailList()">GetFeeDetailList 获得添加账单数值</button></div>
<div> <button type="button" onclick="GetBillSum()">GetBillSum 获得账单合计列表</button></div>
<div> <button type="button" onclick="GetFeeDataList()">GetFeeDataList 获得账单费用明细</button></div>
<div> <button type="button" onclick="GetAddSum()">GetAddSum 获得账单添加界面合计信息</button></div>
<div> <button type="button" onclick="Delete()">Delete 删除数据</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList", "chfee_invoiceapplication") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit", "chfee_invoiceapplication") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
// the chosen application's fees (c.BILLNO of ch_fee_do) and its customer's fees still to invoice (f.CUSTOMERNAME of ch_fee)
function GetBillList() {
    View.load("result", '<%= Url.Action("GetBillList", "chfee_invoiceapplication") %>', { condition: View.chosenKey("grid", "c.BILLNO", "BILLNO"), sort: "" });
}
function GetBillDataList() {
    View.load("result", '<%= Url.Action("GetBillDataList", "chfee_invoiceapplication") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetFeeDetailList() {
    View.load("result", '<%= Url.Action("GetFeeDetailList", "chfee_invoiceapplication") %>', { sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetBillSum() {
    View.load("result", '<%= Url.Action("GetBillSum", "chfee_invoiceapplication") %>', { condition: View.chosenKey("grid", "c.BILLNO", "BILLNO") });
}
function GetFeeDataList() {
    View.load("result", '<%= Url.Action("GetFeeDataList", "chfee_invoiceapplication") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetAddSum() {
    View.load("result", '<%= Url.Action("GetAddSum", "chfee_invoiceapplication") %>', { condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete", "chfee_invoiceapplication") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
