<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_settlement - RecvInvEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(Chfee_settlement - RecvInvEdit)</h2>
<table id="fields"></table>
<label>billtype <input id="a_Save_billtype" value="1" /></label>
<label>prepaychange <input id="a_Save_prepaychange" value="" /></label>
<button type="button" onclick="save()">保存</button>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>BSNO <input name="BSNO" /></label>
<label>MBLNO <input name="MBLNO" /></label>
<label>INVOICENO <input name="INVOICENO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
</div>
<h3>GetRecvInvdetailList 获取应收发票核销结算明细</h3>
<button type="button" onclick="View.addRow('sub_GetRecvInvdetailList', ['GID', 'BILLNO', 'CUSTOMERNAME', 'ACTUALCUSTOMERNAME', 'CURRENCY', 'RECVCURR', 'INVOICENO', 'INVOICECUSTNAME', 'INVOICETYPE', 'INVOICETYPEREF', 'BILLSTATUS', 'BILLSTATUSREF', 'INVOICECATEGORY', 'INVOICECATEGORYREF', 'INVAMOUNT', 'AMOUNT', 'OTCURRAMOUNT', 'AMOUNTCAPITAL', 'EXCHANGERATE', 'APPLICANT', 'APPLICANTNAME', 'APPLYTIME', 'INVOICEMAKETIME', 'OPERATOR', 'OPERATORNAME', 'OPERATETIME', 'COMPANYID', 'REMARK', 'BSNO', 'MBLNO', 'VESSELVOYAGE', 'ETD', 'POL', 'POD', 'CUSTRATENO', 'CUSTADDRTEL', 'CUSTBANK', 'BANK', 'ACCOUNT', 'LICENSECODE', 'TAXCODE', 'ISNEEDPRINT', 'ISNEEDFEE', 'ISDELETE', 'DELETEOPERATOR', 'DELOPERATORNAME', 'DELETETIME', 'VOUCHERNO', 'VOUNO', 'NOSTL', 'FEEAMOUNT'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetRecvInvdetailList')">删除行</button>
<table id="sub_GetRecvInvdetailList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_ACCOUNT()">选择 ACCOUNT (GetCustomACCOUNTList)</button></div>
<div><button type="button" onclick="pick_SETTLEUSER()">选择 SETTLEUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_BS_CUSTOMERNAME()">选择 BS_CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_AUDITUSER()">选择 AUDITUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><button type="button" onclick="pick_CUSTACCOUNT()">选择 CUSTACCOUNT (GetCustomACCOUNTList)</button></div>
<div><label>curr <input id="a_AddRecvInvAppDetail_curr" value="" /></label> <label>billtype <input id="a_AddRecvInvAppDetail_billtype" value="1" /></label> <button type="button" onclick="AddRecvInvAppDetail()">AddRecvInvAppDetail 应收发票核销添加账款</button></div>
<div><label>billtype <input id="a_DelRecvInvAppBill_billtype" value="1" /></label> <button type="button" onclick="DelRecvInvAppBill()">DelRecvInvAppBill 删除账款</button></div>
<div> <button type="button" onclick="GetRecvInvList()">GetRecvInvList 获取应收发票核销结算主表信息</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "BILLDATE", "SETTLEMODE", "SETTLEMODEREF", "CUSTOMERNAME", "SETTLETYPE", "SETTLETYPEREF", "CURR", "AMOUNTRMB", "AMOUNT", "DOAMOUNT", "ACCOUNTRMB", "ACCOUNT", "ACCOUNTREF", "RATE", "AMOUNTUSD", "AMOUNTOT", "ACCOUNTUSD", "BILLTYPE", "VOUCHERNO", "SETTLEUSER", "SETTLEUSERREF", "SETTLETIME", "BS_CUSTOMERNAME", "AUDITUSER", "AUDITTIME", "BILLSTATUS", "BILLSTATUSREF", "ISEXPORT", "FINANCIALVOUCHER", "REMARK", "STLCATEGROY", "COMPANYID", "CUSTBANK", "CUSTACCOUNT", "VOUNO", "ACCOUNTS_CURRENCY", "ACCOUNTS_RATE", "ACCOUNTS_MONEY", "PREPAY_CURRENCY", "PREPAY_RATE", "PREPAY_MONEY", "OLDPREPAY_MONEY", "AHSR_CURRENCY", "AHSR_RATE", "AHSR_MONEY", "FINANCIAL_CURRENCY", "FINANCIAL_RATE", "FINANCIAL_MONEY", "ADVANCE_CURRENCY", "ADVANCE_RATE", "ADVANCE_MONEY", "NOINVOICE", "FEEAMOUNT", "PAYBILLNO", "CREATEUSER", "CREATEUSERREF", "CREATETIME"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "GID") }, function (r) {   // after a save, the saved one
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        if (handle === "add") document.getElementById("f_BILLTYPE").value = "1";   // the side the lists show (BILLTYPE 1)
        if (handle === "add") document.getElementById("f_SETTLEMODE").value = "3";   // settled by invoices (DeleteRecv's settlemode 3)
        load_GetRecvInvdetailList();
    });
}
function load_GetRecvInvdetailList() { View.load("sub_GetRecvInvdetailList", '<%= Url.Action("GetRecvInvdetailList") %>', { billno: (View.col(loaded, "billno") || View.col(loaded, "GID")) }, function () { View.editable("sub_GetRecvInvdetailList"); }); }
function save() {
    var parts = View.parts(View.read("fields", loaded), 6);   // the six parts that Save joins into one record
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], accountsdata: parts[1], prepaydata: parts[2], ahsrdata: parts[3], financialdata: parts[4], advancedata: parts[5], billtype: View.val("a_Save_billtype", loaded, "billtype"), prepaychange: View.val("a_Save_prepaychange", loaded, "prepaychange") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetRecvInvdetailList();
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
var invRows = null;   // the invoices chosen; where AddRecvInvAppDetail answers the other currencies' rates, they are typed (EXRATE) and chosen in #result, and it is pressed again
function AddRecvInvAppDetail() {
    var res = document.getElementById("result"), rates = View.last === "result" && invRows && View.col((res.rowsData || [])[0], "EXRATE") !== "" ? View.need("result") : null;
    if (!rates) { invRows = View.need(View.last || "result"); if (!invRows) return; }
    View.post('<%= Url.Action("AddRecvInvAppDetail") %>', { bill: View.col(loaded, "BILLNO"), data: JSON.stringify(invRows), curr: View.val("a_AddRecvInvAppDetail_curr", loaded, "CURR"), storeCurrExrate: JSON.stringify(rates || []), billtype: View.val("a_AddRecvInvAppDetail_billtype", loaded, "billtype") }, function (r) {
        var d = r.Data || r.data;
        if (d instanceof Array) { View.table("result", d); View.editable("result"); } else if (r.Success || r.success) load();
    });
}
function DelRecvInvAppBill() {
    var rows = View.need(View.last || "result"); if (!rows) return;
    if (!confirm("DelRecvInvAppBill?")) return;
    View.post('<%= Url.Action("DelRecvInvAppBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), billtype: View.val("a_DelRecvInvAppBill_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
function GetRecvInvList() {
    View.load("result", '<%= Url.Action("GetRecvInvList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
load();
</script>
</asp:Content>
