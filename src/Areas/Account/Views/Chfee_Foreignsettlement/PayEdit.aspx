<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Foreignsettlement - PayEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(Chfee_Foreignsettlement - PayEdit)</h2>
<table id="fields"></table>
<label>billtype <input id="a_Save_billtype" value="2" /></label>
<label>prepaychange <input id="a_Save_prepaychange" value="" /></label>
<span id="payrmb">购汇 (PAYRMB): <label>Amount <input name="Amount" /></label> <label>SXF <input name="SXF" /></label> <label>DHF <input name="DHF" /></label></span>
<h3>子项 (GetChildDataList)</h3>
<div id="childBox"></div>
<button type="button" onclick="save()">保存</button>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
</div>
<h3>GetPaydetailList 取得调整费用明细表身数据</h3>
<button type="button" onclick="View.addRow('sub_GetPaydetailList', ['CUSTACCOUNTGID', 'CUSTBANKNAME', 'CUSTACCOUNT', 'GID', 'BILLNO', 'BILLSTATUS', 'BILLSTATUSREF', 'CUSTOMERNAME', 'CURR', 'PAYABLETIME', 'AMOUNT', 'DOAMOUNT', 'STLAMOUNT', 'BALAMOUNT', 'USDAMOUNT', 'USDDOAMOUNT', 'USDSTLAMOUNT', 'USDBALAMOUNT', 'EXCHANGERATE', 'APPLICANT', 'APPLICANTNAME', 'APPLYTIME', 'ENTERTIME', 'SETTLEUSER', 'SETTLETIME', 'COMPANYID', 'REMARK'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetPaydetailList')">删除行</button>
<table id="sub_GetPaydetailList" border="1"></table>
<h3>GetPayInvdetailList</h3>
<button type="button" onclick="View.addRow('sub_GetPayInvdetailList', ['BILLNO', 'BILLSTATUS', 'CURR', 'CUSTOMERNAME', 'INVOICECUSTNAME', 'INVNO', 'AMOUNT', 'INVAMOUNT', 'TAXRATE', 'TAX', 'INVDATE', 'TAXCODE', 'ADDRTEL', 'BANK', 'REMARKS', 'ISAPP', 'OP', 'OPDATE', 'BALBILLNO', 'PAYBILLNO'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetPayInvdetailList')">删除行</button>
<table id="sub_GetPayInvdetailList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_ACCOUNT()">选择 ACCOUNT (GetCustomACCOUNTList)</button></div>
<div><button type="button" onclick="pick_SETTLEUSER()">选择 SETTLEUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_BS_CUSTOMERNAME()">选择 BS_CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_AUDITUSER()">选择 AUDITUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><button type="button" onclick="pick_CUSTACCOUNT()">选择 CUSTACCOUNT (GetCustomACCOUNTList)</button></div>
<div><label>curr <input id="a_AddPayInvAppDetail_curr" value="" /></label> <label>billtype <input id="a_AddPayInvAppDetail_billtype" value="2" /></label> <button type="button" onclick="AddPayInvAppDetail()">AddPayInvAppDetail</button></div>
<div><label>billtype <input id="a_DelPayInvAppBill_billtype" value="2" /></label> <button type="button" onclick="DelPayInvAppBill()">DelPayInvAppBill</button></div>
<div> <button type="button" onclick="GetPayInvList()">GetPayInvList</button></div>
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
        if (handle === "add") document.getElementById("f_BILLTYPE").value = "2";   // the side the lists show (BILLTYPE 2)
        // the currency purchase (Amount, SXF, DHF) saved with the settlement, as the PAYRMB inputs send it
        View.fetch('<%= Url.Action("GetPAYRMBData") %>', { handle: handle, condition: View.key("BILLNO", View.col(loaded, "BILLNO")) }, function (p) { View.fill("payrmb", View.found(p)[0] || {}); });
        load_GetPaydetailList();
        load_GetPayInvdetailList();
    });
}
function load_GetPaydetailList() { View.load("sub_GetPaydetailList", '<%= Url.Action("GetPaydetailList") %>', { billno: View.col(loaded, "billno") }, function () { View.editable("sub_GetPaydetailList"); }); }
function load_GetPayInvdetailList() { View.load("sub_GetPayInvdetailList", '<%= Url.Action("GetPayInvdetailList") %>', { billno: View.col(loaded, "billno") }, function () { View.editable("sub_GetPayInvdetailList"); }); }
function save() {
    var parts = View.parts(View.read("fields", loaded), 6);   // the six parts that Save joins into one record
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], accountsdata: parts[1], prepaydata: parts[2], ahsrdata: parts[3], financialdata: parts[4], advancedata: parts[5], billtype: View.val("a_Save_billtype", loaded, "billtype"), prepaychange: View.val("a_Save_prepaychange", loaded, "prepaychange"), PAYRMB: View.amounts("payrmb", { BILLNO: View.col(loaded, "BILLNO") }), Childdata: JSON.stringify(View.rowsOf("children")), ChildDeldata: JSON.stringify(document.getElementById("children").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_children();
        if (r.Success || r.success) load_GetPaydetailList();
        if (r.Success || r.success) load_GetPayInvdetailList();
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
function AddPayInvAppDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddPayInvAppDetail") %>', { bill: (View.col(loaded, "bill") || View.col(loaded, "BILLNO")), data: JSON.stringify(rows), curr: View.val("a_AddPayInvAppDetail_curr", loaded, "curr"), billtype: View.val("a_AddPayInvAppDetail_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
function DelPayInvAppBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelPayInvAppBill?")) return;
    View.post('<%= Url.Action("DelPayInvAppBill") %>', { data: JSON.stringify(rows), billno: View.col(loaded, "billno"), billtype: View.val("a_DelPayInvAppBill_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
function GetPayInvList() {
    View.load("result", '<%= Url.Action("GetPayInvList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
load();
</script>
</asp:Content>
