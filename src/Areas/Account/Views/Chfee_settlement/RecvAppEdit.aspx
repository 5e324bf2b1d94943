<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_settlement - RecvAppEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(Chfee_settlement - RecvAppEdit)</h2>
<table id="fields"></table>
<label>billtype <input id="a_Save_billtype" value="1" /></label>
<label>prepaychange <input id="a_Save_prepaychange" value="" /></label>
<button type="button" onclick="save()">保存</button>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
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
<div><label>curr <input id="a_AddRecvAppDetail_curr" value="" /></label> <label>billtype <input id="a_AddRecvAppDetail_billtype" value="1" /></label> <button type="button" onclick="AddRecvAppDetail()">AddRecvAppDetail 应收结算添加账款</button></div>
<div><label>curr <input id="a_AddRecvAppDCDetail_curr" value="" /></label> <label>billtype <input id="a_AddRecvAppDCDetail_billtype" value="1" /></label> <label>addcurr <input id="a_AddRecvAppDCDetail_addcurr" value="" /></label> <button type="button" onclick="AddRecvAppDCDetail()">AddRecvAppDCDetail 添加账款</button></div>
<div><label>billtype <input id="a_DelRecvAppBill_billtype" value="1" /></label> <button type="button" onclick="DelRecvAppBill()">DelRecvAppBill 删除账款</button></div>
<div> <button type="button" onclick="GetPayList()">GetPayList 获取结算费用列表</button></div>
<div> <button type="button" onclick="GetPayDCList()">GetPayDCList 获取结算抛费删除列表</button></div>
<div> <button type="button" onclick="GetRecvList()">GetRecvList 获取应收结算主表信息</button></div>
<div> <button type="button" onclick="GetRecvDCList()">GetRecvDCList 获取结算抛费删除列表</button></div>
</div>
<h3>GetRecvdetailList 结算的申请</h3>
<table id="sub_GetRecvdetailList" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "BILLDATE", "SETTLEMODE", "SETTLEMODEREF", "CUSTOMERNAME", "SETTLETYPE", "SETTLETYPEREF", "CURR", "AMOUNTRMB", "AMOUNT", "DOAMOUNT", "ACCOUNTRMB", "ACCOUNT", "ACCOUNTREF", "RATE", "AMOUNTUSD", "AMOUNTOT", "ACCOUNTUSD", "BILLTYPE", "VOUCHERNO", "SETTLEUSER", "SETTLEUSERREF", "SETTLETIME", "BS_CUSTOMERNAME", "AUDITUSER", "AUDITTIME", "BILLSTATUS", "BILLSTATUSREF", "ISEXPORT", "FINANCIALVOUCHER", "REMARK", "STLCATEGROY", "COMPANYID", "CUSTBANK", "CUSTACCOUNT", "VOUNO", "ACCOUNTS_CURRENCY", "ACCOUNTS_RATE", "ACCOUNTS_MONEY", "PREPAY_CURRENCY", "PREPAY_RATE", "PREPAY_MONEY", "OLDPREPAY_MONEY", "AHSR_CURRENCY", "AHSR_RATE", "AHSR_MONEY", "FINANCIAL_CURRENCY", "FINANCIAL_RATE", "FINANCIAL_MONEY", "ADVANCE_CURRENCY", "ADVANCE_RATE", "ADVANCE_MONEY", "NOINVOICE", "FEEAMOUNT", "PAYBILLNO", "CREATEUSER", "CREATEUSERREF", "CREATETIME"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "GID") }, function (r) {   // after a save, the saved one
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        View.load("sub_GetRecvdetailList", '<%= Url.Action("GetRecvdetailList") %>', { billno: View.col(loaded, "BILLNO") });
        if (handle === "add") document.getElementById("f_BILLTYPE").value = "1";   // the side the lists show (BILLTYPE 1)
        if (handle === "add") document.getElementById("f_SETTLEMODE").value = "1";   // settled by applications (Delete's settlemode 1)
    });
}
function save() {
    var parts = View.parts(View.read("fields", loaded), 6);   // the six parts that Save joins into one record
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], accountsdata: parts[1], prepaydata: parts[2], ahsrdata: parts[3], financialdata: parts[4], advancedata: parts[5], billtype: View.val("a_Save_billtype", loaded, "billtype"), prepaychange: View.val("a_Save_prepaychange", loaded, "prepaychange") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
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
function AddRecvAppDetail() {
    var rows = View.need(View.last || "result"); if (!rows) return;
    View.post('<%= Url.Action("AddRecvAppDetail") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), data: JSON.stringify(rows), curr: View.val("a_AddRecvAppDetail_curr", loaded, "curr"), billtype: View.val("a_AddRecvAppDetail_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
var dcRows = null;   // the applications chosen; where AddRecvAppDCDetail answers the other currencies' rates, they are typed (EXRATE) and chosen in #result, and it is pressed again
function AddRecvAppDCDetail() {
    var res = document.getElementById("result"), rates = View.last === "result" && dcRows && View.col((res.rowsData || [])[0], "EXRATE") !== "" ? View.need("result") : null;
    if (!rates) { dcRows = View.need(View.last || "result"); if (!dcRows) return; }
    View.post('<%= Url.Action("AddRecvAppDCDetail") %>', { bill: View.col(loaded, "BILLNO"), data: JSON.stringify(dcRows), curr: View.val("a_AddRecvAppDCDetail_curr", loaded, "CURR"), storeCurrExrate: JSON.stringify(rates || []), billtype: View.val("a_AddRecvAppDCDetail_billtype", loaded, "billtype"), addcurr: View.val("a_AddRecvAppDCDetail_addcurr", dcRows[0], "CURR") }, function (r) {
        var d = r.Data || r.data;
        if (d instanceof Array) { View.table("result", d); View.editable("result"); } else if (r.Success || r.success) load();
    });
}
function DelRecvAppBill() {
    var rows = View.need(View.last || "result"); if (!rows) return;
    if (!confirm("DelRecvAppBill?")) return;
    View.post('<%= Url.Action("DelRecvAppBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), billtype: View.val("a_DelRecvAppBill_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
function GetPayList() {
    View.load("result", '<%= Url.Action("GetPayList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetPayDCList() {
    View.load("result", '<%= Url.Action("GetPayDCList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetRecvList() {
    View.load("result", '<%= Url.Action("GetRecvList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetRecvDCList() {
    View.load("result", '<%= Url.Action("GetRecvDCList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
load();
</script>
</asp:Content>
