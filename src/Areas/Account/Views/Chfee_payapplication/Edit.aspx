<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_payapplication - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>付费申请 (Chfee_payapplication - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="search">
<label>BSNO <input name="b.BSNO" /></label>
<label>MBLNO <input name="b.MBLNO" /></label>
<label>HBLNO <input name="b.HBLNO" /></label>
<label>CUSTNO <input name="b.CUSTNO" /></label>
</div>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_APPLICANT()">选择 APPLICANT (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_SETTLEUSER()">选择 SETTLEUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_AUDITUSER()">选择 AUDITUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTACCOUNT()">选择 CUSTACCOUNT (GetCustomACCOUNTList)</button></div>
<div><button type="button" onclick="pick_BS_CUSTOMERNAME()">选择 BS_CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_PORTDISCHARGE()">选择 PORTDISCHARGE (GetCodeDisportList)</button></div>
<div><label>curr <input id="a_AddDetail_curr" value="" /></label> <button type="button" onclick="AddDetail()">AddDetail 付费申请保存费用明细</button></div>
<div><label>billcust <input id="a_AddBill_billcust" value="" /></label> <label>billcurr <input id="a_AddBill_billcurr" value="" /></label> <label>custgroup <input id="a_AddBill_custgroup" value="false" /></label> <button type="button" onclick="AddBill()">AddBill 付费申请添加账单</button></div>
<div> <button type="button" onclick="DelBill()">DelBill 付费申请删除账单</button></div>
<div> <button type="button" onclick="SubmitAudit()">SubmitAudit 付费申请提交审核</button></div>
<div> <button type="button" onclick="SubmitAuditBack()">SubmitAuditBack 付费申请取消提交审核</button></div>
<div> <button type="button" onclick="DelAppBill()">DelAppBill 余额核销删除账单</button></div>
<div> <button type="button" onclick="GetBillList()">GetBillList 付费申请获取合单列表</button></div>
<div> <button type="button" onclick="GetBillAuditList()">GetBillAuditList 付费申请审核获取合单列表</button></div>
<div> <button type="button" onclick="GetFeeDataList()">GetFeeDataList 付费申请选择合并账单获取费用下级列表</button></div>
<div> <button type="button" onclick="GetBalAddList()">GetBalAddList 余额核销客户申请记录</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "BILLSTATUS", "CUSTOMERNAME", "PAYTYPE", "BILLSTATUSREF", "ISINVOICE", "CHEQUEPAYABLE", "SETTLETYPE", "SETTLETYPEREF", "PAYABLETIME", "CURR", "AMOUNTRMB", "RATE", "AMOUNTUSD", "PREAMOUNTRMB", "PREAMOUNTUSD", "BALAMOUNTRMB", "BALAMOUNTUSD", "AMOUNTOT", "SETTLERMB", "SETTLEUSD", "SETTLERATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "ENTERTIME", "SETTLEUSER", "SETTLETIME", "AUDITUSER", "AUDITTIME", "INVDATE", "INVNO", "CUSTACCOUNTGID", "CUSTBANKNAME", "CUSTACCOUNT", "PAYACCOUNTGID", "PAYCOMPANY", "PAYBANK", "COMPANYID", "REMARK", "ISAPP", "PAYAPPID", "CHEQUENUMREMARK", "ACCOUNT1", "ACCOUNT2", "ACCOUNT3", "CURR1", "CURR2", "CURR3", "Exchangerate1", "Exchangerate2", "Exchangerate3", "AMOUNT1", "AMOUNT2", "AMOUNT3", "ContactREF", "ContactGID", "SettBillNo", "SettUser", "SettDate", "SettStatusRef", "BS_CUSTOMERNAME", "PORTDISCHARGE", "ETA", "IsAudit", "BALBILLNO"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "GID") }, function (r) {   // after a save, the saved one
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURR() { View.picker("CURR", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_APPLICANT() { View.picker("APPLICANT", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_SETTLEUSER() { View.picker("SETTLEUSER", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_AUDITUSER() { View.picker("AUDITUSER", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CUSTACCOUNT() { View.picker("CUSTACCOUNT", '<%= Url.Action("GetCustomACCOUNTList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_BS_CUSTOMERNAME() { View.picker("BS_CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_PORTDISCHARGE() { View.picker("PORTDISCHARGE", '<%= Url.Action("GetCodeDisportList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function AddDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddDetail") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), data: JSON.stringify(rows), curr: View.val("a_AddDetail_curr", loaded, "curr") }, function (r) { if (r.Success || r.success) load(); });
}
function AddBill() {
    View.addBills('<%= Url.Action("AddBill") %>', { billno: View.col(loaded, "BILLNO"), billcust: View.val("a_AddBill_billcust", loaded, "CUSTOMERNAME"), billcurr: View.val("a_AddBill_billcurr", loaded, "CURR"), custgroup: View.val("a_AddBill_custgroup", loaded, "custgroup") }, function () { load(); GetBillList(); });
}
function DelBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelBill?")) return;
    View.post('<%= Url.Action("DelBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitAudit() {
    View.post('<%= Url.Action("SubmitAudit") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitAuditBack() {
    View.post('<%= Url.Action("SubmitAuditBack") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function DelAppBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelAppBill?")) return;
    View.post('<%= Url.Action("DelAppBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function GetBillList() {
    View.load("result", '<%= Url.Action("GetBillList") %>', { condition: View.key("BILLNO", View.col(loaded, "BILLNO")), sort: "" });
}
function GetBillAuditList() {
    View.load("result", '<%= Url.Action("GetBillAuditList") %>', { condition: View.key("BILLNO", View.col(loaded, "BILLNO")), sort: "" });
}
function GetFeeDataList() {
    View.load("result", '<%= Url.Action("GetFeeDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetBalAddList() {
    View.load("result", '<%= Url.Action("GetBalAddList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
load();
</script>
</asp:Content>
