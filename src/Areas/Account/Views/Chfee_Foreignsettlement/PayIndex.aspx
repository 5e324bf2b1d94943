<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Foreignsettlement - PayIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>外币付费结算 (Chfee_Foreignsettlement - PayIndex)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Foreignsettlement.xls')">导出</button>
<button type="button" onclick="openView('<%= Url.Action("PayAppEdit") %>')">PayAppEdit</button>
<button type="button" onclick="openView('<%= Url.Action("PayBLEdit") %>')">PayBLEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("PayEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("PayInvEdit") %>')">PayInvEdit</button>
<button type="button" onclick="openView('<%= Url.Action("SettementView") %>')">SettementView</button>
</div>
<div id="acts">
<div><label>billtype <input id="a_GetDataListStr_billtype" value="0" /></label> <button type="button" onclick="GetDataListStr()">GetDataListStr</button></div>
<div> <button type="button" onclick="GetBillList()">GetBillList 取得账单明细信息</button></div>
<div> <button type="button" onclick="GetBillSum()">GetBillSum 取得账单统计行信息</button></div>
<div><label>billtype <input id="a_GetFeeDataList_billtype" value="0" /></label> <button type="button" onclick="GetFeeDataList()">GetFeeDataList 取得应收/付费用信息</button></div>
<div><label>billtype <input id="a_GetBillDataList_billtype" value="0" /></label> <button type="button" onclick="GetBillDataList()">GetBillDataList 取得账单应收/付费用信息</button></div>
<div> <button type="button" onclick="GetChildDataList()">GetChildDataList 取得客户联系人资料</button></div>
<div> <button type="button" onclick="GetFeeDetailList()">GetFeeDetailList 取得费用資料</button></div>
<div><label>billtype <input id="a_GetAddSum_billtype" value="0" /></label> <button type="button" onclick="GetAddSum()">GetAddSum 取得费用資料</button></div>
<div><label>settlemode <input id="a_Delete_settlemode" value="0" /></label> <button type="button" onclick="Delete()">Delete 删除账单</button></div>
<div><label>remark <input id="a_Lock_remark" value="" /></label> <button type="button" onclick="Lock()">Lock 锁定账单</button></div>
<div> <button type="button" onclick="UnLock()">UnLock 解锁账单</button></div>
<div> <button type="button" onclick="LockList()">LockList 锁定多个账单</button></div>
<div> <button type="button" onclick="UnLockList()">UnLockList 解锁多个账单</button></div>
<div> <button type="button" onclick="GetPayDCList()">GetPayDCList 取得支付单汇总表头数据</button></div>
<div> <button type="button" onclick="GetAppBodyList()">GetAppBodyList 取得收付费用调整&quot;调整费用&quot;数据</button></div>
<div> <button type="button" onclick="GetPayInvList()">GetPayInvList</button></div>
<div> <button type="button" onclick="GetAdvancePayment()">GetAdvancePayment</button></div>
<div> <button type="button" onclick="GetAPBodyList()">GetAPBodyList</button></div>
<div> <button type="button" onclick="DelAPBill()">DelAPBill 删除预付款</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") + (View.condition("search") ? " and " : "") + "BILLTYPE=2", billtype: 2 }); }   // the settlements that PayEdit opens
function openRow(row) { location.href = '<%= Url.Action("PayEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
// the chosen settlement's fees (BILLNO of ch_fee_do), children (BSNO of tSys_child) and advance payments (SETTLEBILLNO), and its customer's open fees (f.CUSTOMERNAME of ch_fee) and advance payments (ap.CUSTOMERNAME)
function GetDataListStr() {
    View.load("result", '<%= Url.Action("GetDataListStr") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), billtype: View.val("a_GetDataListStr_billtype", View.chosen(View.last || "grid")[0], "billtype") });
}
function GetBillList() {
    View.load("result", '<%= Url.Action("GetBillList") %>', { condition: View.chosenKey("grid", "c.BILLNO", "BILLNO"), sort: "" });
}
function GetBillSum() {
    View.load("result", '<%= Url.Action("GetBillSum") %>', { condition: View.chosenKey("grid", "BILLNO", "BILLNO") });
}
function GetFeeDataList() {
    View.load("result", '<%= Url.Action("GetFeeDataList") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true), billtype: View.val("a_GetFeeDataList_billtype", View.chosen(View.last || "grid")[0], "billtype") });
}
function GetBillDataList() {
    View.load("result", '<%= Url.Action("GetBillDataList") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true), billtype: View.val("a_GetBillDataList_billtype", View.chosen(View.last || "grid")[0], "billtype") });
}
function GetChildDataList() {
    View.load("result", '<%= Url.Action("GetChildDataList") %>', { condition: View.chosenKey("grid", "BSNO", "BILLNO") });
}
function GetFeeDetailList() {
    View.load("result", '<%= Url.Action("GetFeeDetailList") %>', { sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetAddSum() {
    View.load("result", '<%= Url.Action("GetAddSum") %>', { condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true), billtype: View.val("a_GetAddSum_billtype", View.chosen(View.last || "grid")[0], "billtype") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]), settlemode: View.val("a_Delete_settlemode", View.chosen(View.last || "grid")[0], "settlemode") }, function (r) { if (r.Success || r.success) query(); });
}
function Lock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Lock") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")), remark: View.val("a_Lock_remark", View.chosen(View.last || "grid")[0], "remark") }, function (r) { if (r.Success || r.success) query(); });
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
function GetPayDCList() {
    View.load("result", '<%= Url.Action("GetPayDCList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetAppBodyList() {
    View.load("result", '<%= Url.Action("GetAppBodyList") %>', { condition: View.chosenKey("grid", "f.BILLNO", "BILLNO") });
}
function GetPayInvList() {
    View.load("result", '<%= Url.Action("GetPayInvList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetAdvancePayment() {
    View.load("result", '<%= Url.Action("GetAdvancePayment") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "ap.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetAPBodyList() {
    View.load("result", '<%= Url.Action("GetAPBodyList") %>', { condition: View.chosenKey("grid", "SETTLEBILLNO", "BILLNO") });
}
function DelAPBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelAPBill?")) return;
    View.post('<%= Url.Action("DelAPBill") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
