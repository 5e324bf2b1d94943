<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_invoice - BLEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票管理 (Chfee_invoice - BLEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="search">
<label>BSNO <input name="b.BSNO" /></label>
<label>MBLNO <input name="b.MBLNO" /></label>
<label>HBLNO <input name="b.HBLNO" /></label>
<label>CUSTNO <input name="b.CUSTNO" /></label>
<button type="button" onclick="GetBillDataList()">GetBillDataList 客户的业务</button>
<button type="button" onclick="GetAddSum()">GetAddSum 未开票合计</button>
</div>
<h3>业务 (GetBillDataList)</h3>
<button type="button" onclick="GetFeeDetailList()">GetFeeDetailList 选中业务的费用</button>
<table id="bills" border="1"></table>
<h3>GetBillList 发票的费用</h3>
<button type="button" onclick="DelBill()">DelBill 删除费用</button>
<table id="sub_GetBillList" border="1"></table>
<div id="acts">
<div><label>islist <input id="a_AddBill_islist" value="false" /></label> <button type="button" onclick="AddBill()">AddBill 添加选中的费用</button></div>
<div><button type="button" onclick="pick_INVOICENO()">选择 INVOICENO (GetInvoiceNo)</button></div>
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_APPLICANT()">选择 APPLICANT (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OPERATOR()">选择 OPERATOR (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OPERATORNAME()">选择 OPERATORNAME (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><button type="button" onclick="pick_BANK()">选择 BANK (GetBank)</button></div>
<div><button type="button" onclick="pick_ACCOUNT()">选择 ACCOUNT (GetCustomACCOUNTList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "CUSTOMERNAME", "ACTUALCUSTOMERNAME", "CURRENCY", "RECVCURR", "INVOICENO", "INVOICECUSTNAME", "INVOICETYPE", "INVOICETYPEREF", "BILLSTATUS", "BILLSTATUSREF", "INVOICECATEGORY", "INVOICECATEGORYREF", "INVAMOUNT", "AMOUNT", "OTCURRAMOUNT", "AMOUNTCAPITAL", "EXCHANGERATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "INVOICEMAKETIME", "OPERATOR", "OPERATORNAME", "OPERATETIME", "COMPANYID", "REMARK", "BSNO", "MBLNO", "VESSELVOYAGE", "ETD", "POL", "POD", "CUSTRATENO", "CUSTADDRTEL", "CUSTBANK", "BANK", "ACCOUNT", "LICENSECODE", "TAXCODE", "ISNEEDPRINT", "ISNEEDFEE", "ISDELETE", "DELETEOPERATOR", "DELOPERATORNAME", "DELETETIME", "VOUCHERNO", "VOUNO", "NOSTL", "FEEAMOUNT"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "GID"), isapp: View.query("isapp") || "false" }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); GetBillList();
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); GetBillList(); }
    });
}
// the invoice customer's bills (f.CUSTOMERNAME) with fees not yet invoiced; the chosen bills' fees listed, chosen and added (View.addBills)
function cust() { return View.key("f.CUSTOMERNAME", View.col(loaded, "CUSTOMERNAME")); }
function GetBillDataList() { var c = View.condition("search"); View.load("bills", '<%= Url.Action("GetBillDataList") %>', { start: 0, limit: 100, sort: "", condition: cust() + (c ? " and " + c : "") }); }
function GetAddSum() { var c = View.condition("search"); View.load("result", '<%= Url.Action("GetAddSum") %>', { condition: cust() + " and f.ISINVOICE<>1" + (c ? " and " + c : "") }); }
function GetFeeDetailList() { var rows = View.need("bills"); if (rows) View.load("result", '<%= Url.Action("GetFeeDetailList") %>', { sort: "", condition: cust() + " and f.BSNO in (" + View.cols(rows, "BSNO", true) + ")" }); }
function AddBill() { View.addBills('<%= Url.Action("AddBill") %>', { bill: JSON.stringify(View.read("fields", loaded)), islist: View.val("a_AddBill_islist", loaded, "islist"), GID: View.col(loaded, "GID") }, load); }
function GetBillList() { View.load("sub_GetBillList", '<%= Url.Action("GetBillList") %>', { condition: View.key("c.BILLNO", View.col(loaded, "BILLNO")), sort: "" }); }
function DelBill() {
    var rows = View.need("sub_GetBillList"); if (!rows || !confirm("DelBill?")) return;
    View.post('<%= Url.Action("DelBill") %>', { data: JSON.stringify(rows), billno: View.col(loaded, "BILLNO"), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function pick_INVOICENO() { View.picker("INVOICENO", '<%= Url.Action("GetInvoiceNo") %>', { condition: "" }); }
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_APPLICANT() { View.picker("APPLICANT", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_OPERATOR() { View.picker("OPERATOR", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_OPERATORNAME() { View.picker("OPERATORNAME", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CUSTBANK() { View.picker("CUSTBANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_BANK() { View.picker("BANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_ACCOUNT() { View.picker("ACCOUNT", '<%= Url.Action("GetCustomACCOUNTList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
