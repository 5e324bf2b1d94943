<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Foreignsettlement - PayAppEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(Chfee_Foreignsettlement - PayAppEdit)</h2>
<table id="fields"></table>
<label>billtype <input id="a_Save_billtype" value="2" /></label>
<label>prepaychange <input id="a_Save_prepaychange" value="" /></label>
<span id="payrmb">购汇 (PAYRMB): <label>Amount <input name="Amount" /></label> <label>SXF <input name="SXF" /></label> <label>DHF <input name="DHF" /></label></span>
<h3>子项 (GetChildDataList)</h3>
<div id="childBox"></div>
<button type="button" onclick="save()">保存</button>
<div id="search">
<label>BSNO <input name="b.BSNO" /></label>
<label>MBLNO <input name="b.MBLNO" /></label>
<label>HBLNO <input name="b.HBLNO" /></label>
<label>CUSTNO <input name="b.CUSTNO" /></label>
</div>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_ACCOUNT()">选择 ACCOUNT (GetCustomACCOUNTList)</button></div>
<div><button type="button" onclick="pick_SETTLEUSER()">选择 SETTLEUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_BS_CUSTOMERNAME()">选择 BS_CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_AUDITUSER()">选择 AUDITUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><button type="button" onclick="pick_CUSTACCOUNT()">选择 CUSTACCOUNT (GetCustomACCOUNTList)</button></div>
<div><label>curr <input id="a_AddDetail_curr" value="" /></label> <label>billtype <input id="a_AddDetail_billtype" value="2" /></label> <button type="button" onclick="AddDetail()">AddDetail 添加账单</button></div>
<div><label>billcust <input id="a_AddBill_billcust" value="" /></label> <label>billcurr <input id="a_AddBill_billcurr" value="" /></label> <label>billtype <input id="a_AddBill_billtype" value="2" /></label> <button type="button" onclick="AddBill()">AddBill 添加账单</button></div>
<div><label>billtype <input id="a_DelBill_billtype" value="2" /></label> <button type="button" onclick="DelBill()">DelBill 删除账单</button></div>
<div><label>curr <input id="a_AddAppDetail_curr" value="" /></label> <label>billtype <input id="a_AddAppDetail_billtype" value="2" /></label> <button type="button" onclick="AddAppDetail()">AddAppDetail 添加明细</button></div>
<div><label>curr <input id="a_AddAppDCDetail_curr" value="" /></label> <label>billtype <input id="a_AddAppDCDetail_billtype" value="2" /></label> <label>addcurr <input id="a_AddAppDCDetail_addcurr" value="" /></label> <button type="button" onclick="AddAppDCDetail()">AddAppDCDetail 添加支付单明细</button></div>
<div><label>billtype <input id="a_DelAppBill_billtype" value="2" /></label> <button type="button" onclick="DelAppBill()">DelAppBill 删除账单</button></div>
<div><label>feetype <input id="a_AddAPDetail_feetype" value="0" /></label> <button type="button" onclick="AddAPDetail()">AddAPDetail</button></div>
<div> <button type="button" onclick="GetBillList()">GetBillList 取得账单明细信息</button></div>
<div><label>billtype <input id="a_GetFeeDataList_billtype" value="2" /></label> <button type="button" onclick="GetFeeDataList()">GetFeeDataList 取得应收/付费用信息</button></div>
<div> <button type="button" onclick="GetPayList()">GetPayList 取得收付汇总表头数据</button></div>
<div> <button type="button" onclick="GetPayDCList()">GetPayDCList 取得支付单汇总表头数据</button></div>
<div> <button type="button" onclick="GetAppBodyList()">GetAppBodyList 取得收付费用调整&quot;调整费用&quot;数据</button></div>
<div> <button type="button" onclick="GetRecvList()">GetRecvList 取得收付汇总表头数据</button></div>
<div> <button type="button" onclick="GetRecvDCList()">GetRecvDCList 取得应收单汇总表头数据</button></div>
<div> <button type="button" onclick="GetAdvancePayment()">GetAdvancePayment</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "BILLDATE", "SETTLEMODE", "SETTLEMODEREF", "CUSTOMERNAME", "SETTLETYPE", "SETTLETYPEREF", "CURR", "AMOUNTRMB", "AMOUNT", "DOAMOUNT", "ACCOUNTRMB", "ACCOUNT", "ACCOUNTREF", "RATE", "AMOUNTUSD", "AMOUNTOT", "ACCOUNTUSD", "BILLTYPE", "VOUCHERNO", "SETTLEUSER", "SETTLEUSERREF", "SETTLETIME", "BS_CUSTOMERNAME", "AUDITUSER", "AUDITTIME", "BILLSTATUS", "BILLSTATUSREF", "ISEXPORT", "FINANCIALVOUCHER", "REMARK", "STLCATEGROY", "COMPANYID", "CUSTBANK", "CUSTACCOUNT", "VOUNO", "ACCOUNTS_CURRENCY", "ACCOUNTS_RATE", "ACCOUNTS_MONEY", "PREPAY_CURRENCY", "PREPAY_RATE", "PREPAY_MONEY", "OLDPREPAY_MONEY", "AHSR_CURRENCY", "AHSR_RATE", "AHSR_MONEY", "FINANCIAL_CURRENCY", "FINANCIAL_RATE", "FINANCIAL_MONEY", "ADVANCE_CURRENCY", "ADVANCE_RATE", "ADVANCE_MONEY", "NOINVOICE", "FEEAMOUNT", "PAYBILLNO", "CREATEUSER", "CREATEUSERREF", "CREATETIME"]);
// The settlement's child rows (tSys_child by its BILLNO), a new one BSNO * (Save puts it under the settlement), saved and deleted with it.
View.subList("childBox", "children", ["CHILDNAME", "CHILDNO", "REMARK"], { BSNO: "*" });
function load_children() { View.load("children", '<%= Url.Action("GetChildDataList") %>', { condition: View.key("BSNO", View.col(loaded, "BILLNO")) }, function () { document.getElementById("children").deleted = []; }); }
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); load_children();
    });
}
function save() {
    var parts = View.parts(View.read("fields", loaded), 6);   // the six parts that Save joins into one record
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], accountsdata: parts[1], prepaydata: parts[2], ahsrdata: parts[3], financialdata: parts[4], advancedata: parts[5], billtype: View.val("a_Save_billtype", loaded, "billtype"), prepaychange: View.val("a_Save_prepaychange", loaded, "prepaychange"), PAYRMB: View.amounts("payrmb", { BILLNO: View.col(loaded, "BILLNO") }), Childdata: JSON.stringify(View.rowsOf("children")), ChildDeldata: JSON.stringify(document.getElementById("children").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_children();
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURR() { View.picker("CURR", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_ACCOUNT() { View.picker("ACCOUNT", '<%= Url.Action("GetCustomACCOUNTList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_SETTLEUSER() { View.picker("SETTLEUSER", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_BS_CUSTOMERNAME() { View.picker("BS_CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_AUDITUSER() { View.picker("AUDITUSER", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CUSTBANK() { View.picker("CUSTBANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CUSTACCOUNT() { View.picker("CUSTACCOUNT", '<%= Url.Action("GetCustomACCOUNTList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function AddDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddDetail") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), data: JSON.stringify(rows), curr: View.val("a_AddDetail_curr", loaded, "curr"), billtype: View.val("a_AddDetail_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
function AddBill() {   // the fees chosen in the fee list (feesql f.GID in their CH_IDs); the other currencies' rates as View.addBills asks them
    View.addBills('<%= Url.Action("AddBill") %>', { billno: View.col(loaded, "BILLNO"), billcust: View.val("a_AddBill_billcust", loaded, "CUSTOMERNAME"), billcurr: View.val("a_AddBill_billcurr", loaded, "CURR"), billtype: View.val("a_AddBill_billtype", loaded, "billtype") }, function () { load(); GetBillList(); });
}
function DelBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelBill?")) return;
    View.post('<%= Url.Action("DelBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), billtype: View.val("a_DelBill_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
function AddAppDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddAppDetail") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), data: JSON.stringify(rows), curr: View.val("a_AddAppDetail_curr", loaded, "curr"), billtype: View.val("a_AddAppDetail_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
function AddAppDCDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddAppDCDetail") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), data: JSON.stringify(rows), curr: View.val("a_AddAppDCDetail_curr", loaded, "curr"), storeCurrExrate: JSON.stringify(rows), billtype: View.val("a_AddAppDCDetail_billtype", loaded, "billtype"), addcurr: View.val("a_AddAppDCDetail_addcurr", loaded, "addcurr") }, function (r) { if (r.Success || r.success) load(); });
}
function DelAppBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelAppBill?")) return;
    View.post('<%= Url.Action("DelAppBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), billtype: View.val("a_DelAppBill_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
function AddAPDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddAPDetail") %>', { billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), data: JSON.stringify(rows), stlnogid: View.col(loaded, "GID"), feetype: View.val("a_AddAPDetail_feetype", loaded, "feetype") }, function (r) { if (r.Success || r.success) load(); });
}
function GetBillList() {
    View.load("result", '<%= Url.Action("GetBillList") %>', { condition: View.key("BILLNO", View.col(loaded, "BILLNO")), sort: "" });
}
function GetFeeDataList() {
    View.load("result", '<%= Url.Action("GetFeeDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), billtype: View.val("a_GetFeeDataList_billtype", loaded, "billtype") }, function () { View.editable("result"); });   // DoAmount: the amount that AddDetail settles
}
function GetPayList() {
    View.load("result", '<%= Url.Action("GetPayList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetPayDCList() {
    View.load("result", '<%= Url.Action("GetPayDCList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetAppBodyList() {
    View.load("result", '<%= Url.Action("GetAppBodyList") %>', { condition: View.key("f.BILLNO", View.col(loaded, "BILLNO")) });
}
function GetRecvList() {
    View.load("result", '<%= Url.Action("GetRecvList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetRecvDCList() {
    View.load("result", '<%= Url.Action("GetRecvDCList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetAdvancePayment() {
    View.load("result", '<%= Url.Action("GetAdvancePayment") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
load();
</script>
</asp:Content>
