<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_payapplication - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>付费申请 (Chfee_payapplication - Index)</h2>
<div id="search">
<label>BILLNO <input name="cm.BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="cm.BILLSTATUS" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_payapplication.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Audit") %>'">Audit</button>
<button type="button" onclick="openView('<%= Url.Action("BLEdit") %>')">BLEdit</button>
<button type="button" onclick="openView('<%= Url.Action("BalEdit") %>')">BalEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetBillList()">GetBillList 付费申请获取合单列表</button></div>
<div> <button type="button" onclick="GetBillSum()">GetBillSum 付费申请合计数据</button></div>
<div> <button type="button" onclick="GetFeeDataList()">GetFeeDataList 付费申请选择合并账单获取费用下级列表</button></div>
<div> <button type="button" onclick="GetBillDataList()">GetBillDataList 付费申请选择账单获取费用下级列表</button></div>
<div> <button type="button" onclick="GetFeeDetailList()">GetFeeDetailList 付费申请获取收费明细</button></div>
<div> <button type="button" onclick="GetAddSum()">GetAddSum 根据汇率失效日期获得合单合计</button></div>
<div> <button type="button" onclick="Delete()">Delete 付费申请删除数据</button></div>
<div><label>type <input id="a_UpdateApp_type" value="" /></label> <button type="button" onclick="UpdateApp()">UpdateApp 付费申请列表批量打印上传</button></div>
<div> <button type="button" onclick="GetBalList()">GetBalList 根据账单获得余额核销客户申请记录</button></div>
<div> <button type="button" onclick="GetBalAddList()">GetBalAddList 余额核销客户申请记录</button></div>
<div> <button type="button" onclick="GetBalFeeDetailList()">GetBalFeeDetailList 余额核销获取收费明细</button></div>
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
// the chosen application's fees (c.BILLNO of ch_fee_do) and its customer's open fees (f.CUSTOMERNAME of ch_fee) and balance applications (cm.CUSTOMERNAME)
function GetBillList() {
    View.load("result", '<%= Url.Action("GetBillList") %>', { condition: View.chosenKey("grid", "c.BILLNO", "BILLNO"), sort: "" });
}
function GetBillSum() {
    View.load("result", '<%= Url.Action("GetBillSum") %>', { condition: View.chosenKey("grid", "c.BILLNO", "BILLNO") });
}
function GetFeeDataList() {
    View.load("result", '<%= Url.Action("GetFeeDataList") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetBillDataList() {
    View.load("result", '<%= Url.Action("GetBillDataList") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetFeeDetailList() {
    View.load("result", '<%= Url.Action("GetFeeDetailList") %>', { sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetAddSum() {
    View.load("result", '<%= Url.Action("GetAddSum") %>', { condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function UpdateApp() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UpdateApp") %>', { bills: View.cols(rows, "BILLNO"), type: View.val("a_UpdateApp_type", View.chosen(View.last || "grid")[0], "type") }, function (r) { if (r.Success || r.success) query(); });
}
function GetBalList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetBalList") %>', { billno: View.col(rows[0], "billno") });
}
function GetBalAddList() {
    View.load("result", '<%= Url.Action("GetBalAddList") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "cm.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetBalFeeDetailList() {   // the fees of the balance application chosen in GetBalAddList's or GetBalList's answer (its write-offs' ch_fee_do_invoice)
    var rows = View.need("result"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetBalFeeDetailList") %>', { sort: "", condition: "d.BILLNO in (select BILLNO FROM ch_fee_invoicehexiao WHERE " + View.key("BALBILLNO", View.col(rows[0], "BILLNO")) + ")" });
}
query();
</script>
</asp:Content>
