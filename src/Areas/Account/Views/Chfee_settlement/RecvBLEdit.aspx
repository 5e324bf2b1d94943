<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_settlement - RecvBLEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(Chfee_settlement - RecvBLEdit)</h2>
<table id="fields"></table>
<label>billtype <input id="a_Save_billtype" value="1" /></label>
<label>prepaychange <input id="a_Save_prepaychange" value="" /></label>
<button type="button" onclick="save()">保存</button>
<div id="feesearch">
<label>BSNO <input name="b.BSNO" /></label>
<label>MBLNO <input name="b.MBLNO" /></label>
<label>FEETYPE <select name="f.FEETYPE"><option value="1">1</option><option value="">全部</option></select></label>
<button type="button" onclick="GetFeeDataList()">GetFeeDataList 获取结算费用列表</button>
<button type="button" onclick="AddBill()">AddBill 添加账款费用</button>
</div>
<h3>GetBillList 获取结算账款明细</h3>
<button type="button" onclick="DelBill()">DelBill 删除账款</button>
<table id="sub_GetBillList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_ACCOUNT()">选择 ACCOUNT (GetCustomACCOUNTList)</button></div>
<div><button type="button" onclick="pick_SETTLEUSER()">选择 SETTLEUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_BS_CUSTOMERNAME()">选择 BS_CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_AUDITUSER()">选择 AUDITUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><button type="button" onclick="pick_CUSTACCOUNT()">选择 CUSTACCOUNT (GetCustomACCOUNTList)</button></div>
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
        if (handle === "add") document.getElementById("f_SETTLEMODE").value = "0";   // settled by fees (Delete's settlemode 0)
        load_GetBillList();
    });
}
function save() {
    var parts = View.parts(View.read("fields", loaded), 6);   // the six parts that Save joins into one record
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], accountsdata: parts[1], prepaydata: parts[2], ahsrdata: parts[3], financialdata: parts[4], advancedata: parts[5], billtype: View.val("a_Save_billtype", loaded, "billtype"), prepaychange: View.val("a_Save_prepaychange", loaded, "prepaychange") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetBillList();
    });
}
function load_GetBillList() { View.load("sub_GetBillList", '<%= Url.Action("GetBillList") %>', { condition: View.key("BILLNO", View.col(loaded, "BILLNO")), sort: "" }); }
// the customer's fees (of the settlement's CUSTOMERNAME) that are still open; the chosen ones added by AddBill (feesql f.GID in their CH_IDs)
function GetFeeDataList() {
    var c = View.condition("feesearch"), cust = View.key("f.CUSTOMERNAME", View.col(loaded, "CUSTOMERNAME"));
    View.load("result", '<%= Url.Action("GetFeeDataList") %>', { start: 0, limit: 100, sort: "", condition: cust + (c ? " and " + c : ""), billtype: 1 });
}
function AddBill() {
    View.addBills('<%= Url.Action("AddBill") %>', { billno: View.col(loaded, "BILLNO"), billcust: View.col(loaded, "CUSTOMERNAME"), billcurr: View.col(loaded, "CURR"), billtype: 1 }, load);
}
function DelBill() {
    var rows = View.need("sub_GetBillList"); if (!rows || !confirm("DelBill?")) return;
    View.post('<%= Url.Action("DelBill") %>', { data: JSON.stringify(rows), billno: View.col(loaded, "BILLNO"), billtype: 1 }, function (r) { if (r.Success || r.success) load(); });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURR() { View.picker("CURR", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_ACCOUNT() { View.picker("ACCOUNT", '<%= Url.Action("GetCustomACCOUNTList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_SETTLEUSER() { View.picker("SETTLEUSER", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_BS_CUSTOMERNAME() { View.picker("BS_CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_AUDITUSER() { View.picker("AUDITUSER", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CUSTBANK() { View.picker("CUSTBANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CUSTACCOUNT() { View.picker("CUSTACCOUNT", '<%= Url.Action("GetCustomACCOUNTList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
