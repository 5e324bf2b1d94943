<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_settlement - PayIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>付费结算 (Chfee_settlement - PayIndex)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_settlement.xls')">导出</button>
<button type="button" onclick="openView('<%= Url.Action("PayAppEdit") %>')">PayAppEdit</button>
<button type="button" onclick="openView('<%= Url.Action("PayBLEdit") %>')">PayBLEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("PayEdit") %>?handle=add'">新增</button>
<button type="button" onclick="location.href = '<%= Url.Action("PayBLEdit") %>?handle=add'">新增 按费用 (PayBLEdit)</button>
<button type="button" onclick="location.href = '<%= Url.Action("PayAppEdit") %>?handle=add'">新增 按申请 (PayAppEdit)</button>
<button type="button" onclick="location.href = '<%= Url.Action("PayInvEdit") %>?handle=add'">新增 按发票 (PayInvEdit)</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("PayInvEdit") %>')">PayInvEdit</button>
<button type="button" onclick="openView('<%= Url.Action("SettementView") %>')">SettementView</button>
</div>
<div id="acts">
<div><label>billtype <input id="a_GetDataListStr_billtype" value="2" /></label> <button type="button" onclick="GetDataListStr()">GetDataListStr 获取结算费用列表</button></div>
<div> <button type="button" onclick="GetBillList()">GetBillList 获取结算账款明细</button></div>
<div> <button type="button" onclick="GetBillSum()">GetBillSum 明细汇总</button></div>
<div><label>billtype <input id="a_GetFeeDataList_billtype" value="0" /></label> <button type="button" onclick="GetFeeDataList()">GetFeeDataList 获取结算费用列表</button></div>
<div><label>billtype <input id="a_GetBillDataList_billtype" value="0" /></label> <button type="button" onclick="GetBillDataList()">GetBillDataList 添加账款费用中客户信息</button></div>
<div> <button type="button" onclick="GetFeeDetailList()">GetFeeDetailList 获取结算费用列表</button></div>
<div><label>billtype <input id="a_GetAddSum_billtype" value="0" /></label> <button type="button" onclick="GetAddSum()">GetAddSum 统计账款CNY/USD费用金额总和</button></div>
<div><label>settlemode <input id="a_Delete_settlemode" value="" /></label> <button type="button" onclick="Delete()">Delete 删除结算与明细数据</button></div>
<div><label>remark <input id="a_Lock_remark" value="" /></label> <button type="button" onclick="Lock()">Lock 结算单锁定</button></div>
<div> <button type="button" onclick="UnLock()">UnLock 结算单解锁</button></div>
<div> <button type="button" onclick="LockList()">LockList 结算单锁定</button></div>
<div> <button type="button" onclick="UnLockList()">UnLockList 结算单解锁</button></div>
<div> <button type="button" onclick="GetPayDCList()">GetPayDCList 获取结算抛费删除列表</button></div>
<div> <button type="button" onclick="GetAppBodyList()">GetAppBodyList 应收付结算添加账款</button></div>
<div> <button type="button" onclick="GetPayInvList()">GetPayInvList 获取应付发票核销结算主表信息</button></div>
<div> <button type="button" onclick="GetAPBodyList()">GetAPBodyList 获取预付款</button></div>
<div> <button type="button" onclick="DelAPBill()">DelAPBill 删除预付款</button></div>
<div id="voucher">凭证 (dataDiv): <label>VOUDATE <input name="VOUDATE" /></label> <label>PREPARED <input name="PREPARED" /></label> <label>RATE <input name="RATE" /></label> <label><input type="checkbox" name="ISRATE" /> ISRATE (结算单的汇率)</label> <label><input type="checkbox" name="ButtSettlement" /> ButtSettlement</label></div>
<div> <button type="button" onclick="GetCodeCurrencyList()">GetCodeCurrencyList 结算单生成凭证时依据金蝶凭证类型选择科目和币制</button></div>
<div> <button type="button" onclick="onAddCwVouchers()">onAddCwVouchers 结算单生成凭证</button></div>
<div> <button type="button" onclick="GetIsVoucher()">GetIsVoucher 检查选择的结算单中是否已经生成凭证</button></div>
<div> <button type="button" onclick="onIsSettlementsopen()">onIsSettlementsopen 检查掌控板是否启动发送数据过程</button></div>
<div><button type="button" onclick="onAddCwVouchersJK()">onAddCwVouchersJK 结算单生成凭证</button></div>
<div> <button type="button" onclick="GetIsVoucherJK()">GetIsVoucherJK 检查选择的结算单中是否已经生成凭证</button></div>
<div><label>sVOUDATE <input id="a_GetCodeCurrencyListJK_sVOUDATE" value="" /></label> <button type="button" onclick="GetCodeCurrencyListJK()">GetCodeCurrencyListJK 结算单生成凭证时依据金蝶凭证类型选择科目和币制</button></div>
<div> <button type="button" onclick="onIsSettlementsopenJK()">onIsSettlementsopenJK 检查掌控板是否启动发送数据过程</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") + (View.condition("search") ? " and " : "") + "BILLTYPE=2", billtype: 2 }); }   // the settlements that RecvEdit/PayEdit open
function openRow(row) { location.href = '<%= Url.Action("PayEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
// the chosen settlement's fees (BILLNO of ch_fee_do) and advance payments (SETTLEBILLNO), and its customer's open fees (f.CUSTOMERNAME of ch_fee)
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
function GetAPBodyList() {
    View.load("result", '<%= Url.Action("GetAPBodyList") %>', { condition: View.chosenKey("grid", "SETTLEBILLNO", "BILLNO") });
}
function DelAPBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelAPBill?")) return;
    View.post('<%= Url.Action("DelAPBill") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function GetCodeCurrencyList() {
    var rows = View.need("grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetCodeCurrencyList") %>', { strGids: View.cols(rows, "GID") }, function () { View.editable("result"); });
}
function onAddCwVouchers() {
    var rows = View.need("grid"); if (!rows) return;
    var curr = View.col((document.getElementById("result").rowsData || [])[0], "FCYEXRATE") !== "" ? View.rowsOf("result") : [];   // GetCodeCurrencyList's currencies, their rates typed
    View.post('<%= Url.Action("onAddCwVouchers") %>', { strGids: View.cols(rows, "GID"), dataDiv: JSON.stringify(voucher()), jsonBody: JSON.stringify(curr) }, function (r) { if (r.Success || r.success) query(); });
}
function GetIsVoucher() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetIsVoucher") %>', { strGids: View.cols(rows, "GID") });
}
function onIsSettlementsopen() {
    View.post('<%= Url.Action("onIsSettlementsopen") %>', {}, function (r) { if (r.Success || r.success) query(); });
}
// The voucher's head (MsCwVouchersGl3) from the labelled inputs of #voucher, its checkboxes as true/false.
function voucher() {
    var d = View.all("voucher"), boxes = document.getElementById("voucher").querySelectorAll("input[type=checkbox]");
    for (var i = 0; i < boxes.length; i++) d[boxes[i].name] = boxes[i].checked;
    return d;
}
function onAddCwVouchersJK() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("onAddCwVouchersJK") %>', { strGids: View.cols(rows, "GID"), dataDiv: JSON.stringify(voucher()) }, function (r) { if (r.Success || r.success) query(); });
}
function GetIsVoucherJK() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetIsVoucherJK") %>', { strGids: View.cols(rows, "GID") });
}
function GetCodeCurrencyListJK() {
    View.load("result", '<%= Url.Action("GetCodeCurrencyListJK") %>', { sVOUDATE: View.val("a_GetCodeCurrencyListJK_sVOUDATE", View.chosen(View.last || "grid")[0], "sVOUDATE") });
}
function onIsSettlementsopenJK() {
    View.post('<%= Url.Action("onIsSettlementsopenJK") %>', {}, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
