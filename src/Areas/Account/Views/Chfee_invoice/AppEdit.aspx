<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_invoice - AppEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票管理 (Chfee_invoice - AppEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetDetailList</h3>
<button type="button" onclick="View.addRow('sub_GetDetailList', ['GID', 'PID', 'SERIALNO', 'GOODSNAME', 'GOODSNAMEREF', 'SPEC', 'UNIT', 'PKGS', 'TAXPRICE', 'PRICE', 'TAXRATE', 'AMOUNT', 'TAX', 'REMARK', 'GOODCODE'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetDetailList')">删除行</button>
<table id="sub_GetDetailList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_APPLICANT()">选择 APPLICANT (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OPERATOR()">选择 OPERATOR (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OPERATORNAME()">选择 OPERATORNAME (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><button type="button" onclick="pick_BANK()">选择 BANK (GetBank)</button></div>
<div><button type="button" onclick="pick_ACCOUNT()">选择 ACCOUNT (GetCustomACCOUNTList)</button></div>
<div><label>invoiceno <input id="a_AddAppDetail_invoiceno" value="" /></label> <button type="button" onclick="AddAppDetail()">AddAppDetail</button></div>
<div> <button type="button" onclick="DelAppBill()">DelAppBill</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "CUSTOMERNAME", "ACTUALCUSTOMERNAME", "CURRENCY", "RECVCURR", "INVOICENO", "INVOICECUSTNAME", "INVOICETYPE", "INVOICETYPEREF", "BILLSTATUS", "BILLSTATUSREF", "INVOICECATEGORY", "INVOICECATEGORYREF", "INVAMOUNT", "AMOUNT", "OTCURRAMOUNT", "AMOUNTCAPITAL", "EXCHANGERATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "INVOICEMAKETIME", "OPERATOR", "OPERATORNAME", "OPERATETIME", "COMPANYID", "REMARK", "BSNO", "MBLNO", "VESSELVOYAGE", "ETD", "POL", "POD", "CUSTRATENO", "CUSTADDRTEL", "CUSTBANK", "BANK", "ACCOUNT", "LICENSECODE", "TAXCODE", "ISNEEDPRINT", "ISNEEDFEE", "ISDELETE", "DELETEOPERATOR", "DELOPERATORNAME", "DELETETIME", "VOUCHERNO", "VOUNO", "NOSTL", "FEEAMOUNT"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), isapp: View.query("isapp") || "false" }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetDetailList();
    });
}
function load_GetDetailList() { View.load("sub_GetDetailList", '<%= Url.Action("GetDetailList") %>', { condition: View.key("BILLNO", View.col(loaded, "BILLNO")) }, function () { View.editable("sub_GetDetailList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetDetailList")) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetDetailList();
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_APPLICANT() { View.picker("APPLICANT", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_OPERATOR() { View.picker("OPERATOR", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_OPERATORNAME() { View.picker("OPERATORNAME", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CUSTBANK() { View.picker("CUSTBANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_BANK() { View.picker("BANK", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_ACCOUNT() { View.picker("ACCOUNT", '<%= Url.Action("GetCustomACCOUNTList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function AddAppDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AddAppDetail") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), data: JSON.stringify(rows), invoiceno: View.val("a_AddAppDetail_invoiceno", loaded, "invoiceno"), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function DelAppBill() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelAppBill?")) return;
    View.post('<%= Url.Action("DelAppBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
