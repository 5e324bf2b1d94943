<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_recvprocess - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>收业务应收作业控制器 (Chfee_recvprocess - Edit)</h2>
<table id="fields"></table>
<label>billtype <input id="a_Save_billtype" value="1" /></label>
<label>prepaychange <input id="a_Save_prepaychange" value="" /></label>
<button type="button" onclick="save()">保存</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_ACCOUNT()">选择 ACCOUNT (GetCustomACCOUNTList)</button></div>
<div><button type="button" onclick="pick_SETTLEUSER()">选择 SETTLEUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_BS_CUSTOMERNAME()">选择 BS_CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_AUDITUSER()">选择 AUDITUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><button type="button" onclick="pick_CUSTACCOUNT()">选择 CUSTACCOUNT (GetCustomACCOUNTList)</button></div>
<div id="feesearch">
<label>BSNO <input name="b.BSNO" /></label>
<label>MBLNO <input name="b.MBLNO" /></label>
<label>FEETYPE <select name="f.FEETYPE"><option value="1">1</option><option value="">全部</option></select></label>
<button type="button" onclick="GetFeeDataList()">GetFeeDataList 客户的费用</button>
</div>
<div><label>curr <input id="a_AddDetail_curr" value="" /></label> <label>billtype <input id="a_AddDetail_billtype" value="1" /></label> <button type="button" onclick="AddDetail()">AddDetail 添加费用数据</button></div>
<div><label>billtype <input id="a_AddBill_billtype" value="1" /></label> <button type="button" onclick="AddBill()">AddBill 添加账单</button></div>
<h3>GetBillList 收费的费用</h3>
<div><label>billtype <input id="a_DelBill_billtype" value="1" /></label> <button type="button" onclick="DelBill()">DelBill 删除费用</button></div>
<table id="sub_GetBillList" border="1"></table>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "BILLDATE", "SETTLEMODE", "SETTLEMODEREF", "CUSTOMERNAME", "SETTLETYPE", "SETTLETYPEREF", "CURR", "AMOUNTRMB", "AMOUNT", "DOAMOUNT", "ACCOUNTRMB", "ACCOUNT", "ACCOUNTREF", "RATE", "AMOUNTUSD", "AMOUNTOT", "ACCOUNTUSD", "BILLTYPE", "VOUCHERNO", "SETTLEUSER", "SETTLEUSERREF", "SETTLETIME", "BS_CUSTOMERNAME", "AUDITUSER", "AUDITTIME", "BILLSTATUS", "BILLSTATUSREF", "ISEXPORT", "FINANCIALVOUCHER", "REMARK", "STLCATEGROY", "COMPANYID", "CUSTBANK", "CUSTACCOUNT", "VOUNO", "ACCOUNTS_CURRENCY", "ACCOUNTS_RATE", "ACCOUNTS_MONEY", "PREPAY_CURRENCY", "PREPAY_RATE", "PREPAY_MONEY", "OLDPREPAY_MONEY", "AHSR_CURRENCY", "AHSR_RATE", "AHSR_MONEY", "FINANCIAL_CURRENCY", "FINANCIAL_RATE", "FINANCIAL_MONEY", "ADVANCE_CURRENCY", "ADVANCE_RATE", "ADVANCE_MONEY", "NOINVOICE", "FEEAMOUNT", "PAYBILLNO", "CREATEUSER", "CREATEUSERREF", "CREATETIME"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "GID") }, function (r) {   // after a save, the saved one
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        if (handle === "add") { document.getElementById("f_SETTLEMODE").value = "5"; document.getElementById("f_BILLTYPE").value = "1"; }   // a receipt process (GetDataList's SETTLEMODE=5)
        View.load("sub_GetBillList", '<%= Url.Action("GetBillList", "Chfee_settlement") %>', { condition: View.key("BILLNO", View.col(loaded, "BILLNO")), sort: "" });
    });
}
function save() {
    var parts = View.parts(View.read("fields", loaded), 5);   // the five parts that Save joins into one record (ahsrdata it leaves out)
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], accountsdata: parts[1], prepaydata: parts[2], ahsrdata: "{}", financialdata: parts[3], advancedata: parts[4], billtype: View.val("a_Save_billtype", loaded, "billtype"), prepaychange: View.val("a_Save_prepaychange", loaded, "prepaychange") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; load(); }
    });
}
// the customer's open fees (Chfee_settlement's list of them), chosen for AddBill (feesql f.GID in their CH_IDs) or AddDetail
function GetFeeDataList() {
    var c = View.condition("feesearch"), cust = View.key("f.CUSTOMERNAME", View.col(loaded, "CUSTOMERNAME"));
    View.load("result", '<%= Url.Action("GetFeeDataList", "Chfee_settlement") %>', { start: 0, limit: 100, sort: "", condition: cust + (c ? " and " + c : ""), billtype: 1 });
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
    var rows = View.need("result"); if (!rows) return;
    View.post('<%= Url.Action("AddDetail") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), data: JSON.stringify(rows), curr: View.val("a_AddDetail_curr", loaded, "curr"), billtype: View.val("a_AddDetail_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
function AddBill() {
    View.addBills('<%= Url.Action("AddBill") %>', { billno: View.col(loaded, "BILLNO"), billcust: View.col(loaded, "CUSTOMERNAME"), billcurr: View.col(loaded, "CURR"), billtype: View.val("a_AddBill_billtype", loaded, "billtype") }, load);
}
function DelBill() {
    var rows = View.need("sub_GetBillList"); if (!rows) return;
    if (!confirm("DelBill?")) return;
    View.post('<%= Url.Action("DelBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), billtype: View.val("a_DelBill_billtype", loaded, "billtype") }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
