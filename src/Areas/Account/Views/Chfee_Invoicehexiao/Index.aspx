<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Invoicehexiao - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票核销 (Chfee_Invoicehexiao - Index)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Invoicehexiao.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Audit") %>'">Audit</button>
<button type="button" onclick="openView('<%= Url.Action("BalEdit") %>')">BalEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("BalIndex") %>'">BalIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("PayEdit") %>')">PayEdit</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetBillList()">GetBillList 获取核销应付信息</button></div>
<div> <button type="button" onclick="GetBillSum()">GetBillSum</button></div>
<div><label>duicondition <input id="a_GetBLListData_duicondition" value="" /></label> <label>isdebit <input id="a_GetBLListData_isdebit" value="" /></label> <button type="button" onclick="GetBLListData()">GetBLListData 获取对冲数据</button></div>
<div> <button type="button" onclick="GetFeeDetailList()">GetFeeDetailList 获取费用数据</button></div>
<div> <button type="button" onclick="Delete()">Delete 删除核销发票</button></div>
<div> <button type="button" onclick="GetPayListData()">GetPayListData 反入账</button></div>
<div><label>type <input id="a_UpdateApp_type" value="" /></label> <button type="button" onclick="UpdateApp()">UpdateApp</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BILLNO", View.col(row, "BILLNO"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("BILLNO", View.col(rows[0], "BILLNO"))); }
// the chosen write-off's fees (c.BILLNO of ch_fee_do_invoice), and its customer's bills (b.CUSTOMERNAME of v_op_bill), fees still to invoice (f.CUSTOMERNAME of ch_fee) and pay applications (cm.CUSTOMERNAME)
function GetBillList() {
    View.load("result", '<%= Url.Action("GetBillList") %>', { condition: View.chosenKey("grid", "c.BILLNO", "BILLNO"), sort: "" });
}
function GetBillSum() {
    View.load("result", '<%= Url.Action("GetBillSum") %>', { condition: View.chosenKey("grid", "c.BILLNO", "BILLNO") });
}
function GetBLListData() {
    View.load("result", '<%= Url.Action("GetBLListData") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "b.CUSTOMERNAME", "CUSTOMERNAME", true), duicondition: View.val("a_GetBLListData_duicondition", View.chosen(View.last || "grid")[0], "duicondition"), isdebit: View.val("a_GetBLListData_isdebit", View.chosen(View.last || "grid")[0], "isdebit") });
}
function GetFeeDetailList() {
    View.load("result", '<%= Url.Action("GetFeeDetailList") %>', { condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function GetPayListData() {
    View.load("result", '<%= Url.Action("GetPayListData") %>', { condition: View.chosenKey("grid", "cm.CUSTOMERNAME", "CUSTOMERNAME", true), sort: "" });
}
function UpdateApp() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UpdateApp") %>', { bills: View.cols(rows, "BILLNO"), type: View.val("a_UpdateApp_type", View.chosen(View.last || "grid")[0], "type") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
