<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Invoicehexiao - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票核销 (Chfee_Invoicehexiao - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_BANK()">选择 BANK (GetBank)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><label>curr <input id="a_AddDetail_curr" value="" /></label> <button type="button" onclick="AddDetail()">AddDetail 新增核销明细</button></div>
<div id="search">
<label>BSNO <input name="f.BSNO" /></label>
<label>FEENAME <input name="f.FEENAME" /></label>
<button type="button" onclick="GetFeeDetailList()">GetFeeDetailList 获取费用数据</button>
</div>
<div><label>billcust <input id="a_AddBill_billcust" value="" /></label> <label>billcurr <input id="a_AddBill_billcurr" value="" /></label> <button type="button" onclick="AddBill()">AddBill 新增应付核销</button></div>
<h3>GetBillList 核销的应付费用</h3>
<div> <button type="button" onclick="DelBill()">DelBill 删除账单</button></div>
<table id="sub_GetBillList" border="1"></table>
<div> <button type="button" onclick="SubmitAudit()">SubmitAudit 提交</button></div>
<div> <button type="button" onclick="SubmitAuditBack()">SubmitAuditBack 反提交</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BILLNO", "BILLSTATUS", "CURR", "CUSTOMERNAME", "INVOICECUSTNAME", "INVNO", "AMOUNT", "INVAMOUNT", "TAXRATE", "TAX", "INVDATE", "TAXCODE", "ADDRTEL", "BANK", "REMARKS", "ISAPP", "OP", "OPDATE", "BALBILLNO", "PAYBILLNO"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "BILLNO") }, function (r) {   // after a save, the saved one
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        if (loaded.BILLNO) View.load("sub_GetBillList", '<%= Url.Action("GetBillList") %>', { condition: View.key("BILLNO", loaded.BILLNO), sort: "" });
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CURR() { View.picker("CURR", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_BANK() { View.picker("BANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function AddDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddDetail") %>', { bill: (View.col(loaded, "bill") || View.col(loaded, "BILLNO")), data: JSON.stringify(rows), curr: View.val("a_AddDetail_curr", loaded, "curr"), mblno: (View.col(loaded, "mblno") || View.col(loaded, "BILLNO")) }, function (r) { if (r.Success || r.success) load(); });
}
function AddBill() {
    View.addBills('<%= Url.Action("AddBill") %>', { billno: View.col(loaded, "BILLNO"), billcust: View.val("a_AddBill_billcust", loaded, "CUSTOMERNAME"), billcurr: View.val("a_AddBill_billcurr", loaded, "CURR") }, load);
}
function GetFeeDetailList() {
    View.load("result", '<%= Url.Action("GetFeeDetailList") %>', { condition: View.condition("search") });
}
function DelBill() {
    var rows = View.need("sub_GetBillList"); if (!rows) return;
    if (!confirm("DelBill?")) return;
    View.post('<%= Url.Action("DelBill") %>', { data: JSON.stringify(rows), billno: View.col(loaded, "billno") }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitAudit() {
    View.post('<%= Url.Action("SubmitAudit") %>', { bill: (View.col(loaded, "bill") || View.col(loaded, "BILLNO")) }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitAuditBack() {
    View.post('<%= Url.Action("SubmitAuditBack") %>', { bill: (View.col(loaded, "bill") || View.col(loaded, "BILLNO")) }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
