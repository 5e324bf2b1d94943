<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="chfee_invoiceapplication - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票申请编辑界面显示 (chfee_invoiceapplication - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index", "chfee_invoiceapplication") %>'">返回</button>
<div id="search">
<label>BSNO <input name="b.BSNO" /></label>
<label>MBLNO <input name="b.MBLNO" /></label>
<label>HBLNO <input name="b.HBLNO" /></label>
<label>CUSTNO <input name="b.CUSTNO" /></label>
</div>
<h3>GetDetailList 获得账单明细列表</h3>
<button type="button" onclick="View.addRow('sub_GetDetailList', ['GID', 'PID', 'SERIALNO', 'GOODSNAME', 'GOODSNAMEREF', 'SPEC', 'UNIT', 'PKGS', 'TAXPRICE', 'PRICE', 'TAXRATE', 'AMOUNT', 'TAX', 'REMARK', 'GOODCODE'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetDetailList')">删除行</button>
<table id="sub_GetDetailList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_APPLICANT()">选择 APPLICANT (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OPERATOR()">选择 OPERATOR (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><label><input type="checkbox" id="o_islist" /> 每项费用一行发票明细 (islist)</label> <label><input type="checkbox" id="o_custgroup" /> 同组客户的费用 (custgroup)</label></div>
<div><button type="button" onclick="AddDetail()">AddDetail 添加账单托单费用 (GetFeeDataList 中选中的)</button> <button type="button" onclick="AddBill()">AddBill 添加账单</button></div>
<div> <button type="button" onclick="DelBill()">DelBill</button></div>
<div> <button type="button" onclick="DelInvDetail()">DelInvDetail</button></div>
<div> <button type="button" onclick="SubmitAudit()">SubmitAudit 提交审核</button></div>
<div> <button type="button" onclick="SubmitAuditBack()">SubmitAuditBack 审核批准</button></div>
<div> <button type="button" onclick="GetBillList()">GetBillList 获得账单组成明细列表</button></div>
<div> <button type="button" onclick="GetFeeDataList()">GetFeeDataList 获得账单费用明细</button></div>
</div>
<h3>费用 (GetFeeDataList: 选中的费用加入发票)</h3>
<table id="fees" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "BILLSTATUS", "BILLSTATUSREF", "CUSTOMERNAME", "ACTUALCUSTOMERNAME", "CURRENCY", "RECVCURR", "INVOICENO", "INVOICENOREF", "INVOICECUSTNAME", "INVOICECATEGORY", "INVOICECATEGORYREF", "APPLYAMOUNT", "OTCURRAMOUNT", "INVAMOUNT", "AMOUNTCAPITAL", "RATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "ENTERTIME", "OPERATOR", "OPERATETIME", "COMPANYID", "ISAPPLY", "REMARK", "BSNO", "MBLNO", "VESSELVOYAGE", "ETD", "POL", "POD", "CUSTRATENO", "CUSTADDRTEL", "CUSTBANK", "PAYCOMPANYID", "PAYCOMPANYREF", "FEEAMOUNT"]);
function load() {
    View.fetch('<%= Url.Action("GetData", "chfee_invoiceapplication") %>', { handle: handle, condition: View.reopen(loaded, "GID") }, function (r) {   // after a save, the saved one
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetDetailList();
    });
}
function load_GetDetailList() { View.load("sub_GetDetailList", '<%= Url.Action("GetDetailList", "chfee_invoiceapplication") %>', { condition: View.key("PID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetDetailList"); }); }
function save() {
    View.post('<%= Url.Action("Save", "chfee_invoiceapplication") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetDetailList")) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetDetailList();
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_APPLICANT() { View.picker("APPLICANT", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_OPERATOR() { View.picker("OPERATOR", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CUSTBANK() { View.picker("CUSTBANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function AddDetail() {
    var rows = View.need("fees"); if (!rows) return;   // the fees chosen, in the form's currency
    View.post('<%= Url.Action("AddDetail", "chfee_invoiceapplication") %>', { bill: View.col(loaded, "BILLNO"), data: JSON.stringify(rows), curr: View.val("f_CURRENCY", loaded, "CURRENCY"), islist: document.getElementById("o_islist").checked, GID: View.col(loaded, "GID"), custgroup: document.getElementById("o_custgroup").checked }, function (r) { if (r.Success || r.success) load(); });
}
function AddBill() {
    View.addBills('<%= Url.Action("AddBill", "chfee_invoiceapplication") %>', { billno: View.col(loaded, "BILLNO"), billcust: View.val("f_CUSTOMERNAME", loaded, "CUSTOMERNAME"), billcurr: View.val("f_CURRENCY", loaded, "CURRENCY"), islist: document.getElementById("o_islist").checked, GID: View.col(loaded, "GID"), custgroup: document.getElementById("o_custgroup").checked }, function () { load(); GetBillList(); });
}
function DelBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelBill?")) return;
    View.post('<%= Url.Action("DelBill", "chfee_invoiceapplication") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function DelInvDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelInvDetail?")) return;
    View.post('<%= Url.Action("DelInvDetail", "chfee_invoiceapplication") %>', { billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), body: JSON.stringify(rows), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitAudit() {
    View.post('<%= Url.Action("SubmitAudit", "chfee_invoiceapplication") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitAuditBack() {
    View.post('<%= Url.Action("SubmitAuditBack", "chfee_invoiceapplication") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function GetBillList() {
    View.load("result", '<%= Url.Action("GetBillList", "chfee_invoiceapplication") %>', { condition: View.key("BILLNO", View.col(loaded, "BILLNO")), sort: "" });
}
function GetFeeDataList() {
    // the fees' amounts to invoice (DoAmount) start at their balance (StlAmount) and are typed into
    View.load("fees", '<%= Url.Action("GetFeeDataList", "chfee_invoiceapplication") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function (rows) {
        for (var i = 0; i < rows.length; i++) if (!Number(rows[i].DoAmount)) rows[i].DoAmount = rows[i].StlAmount;
        View.table("fees", rows); View.editable("fees");
    });
}
load();
</script>
</asp:Content>
