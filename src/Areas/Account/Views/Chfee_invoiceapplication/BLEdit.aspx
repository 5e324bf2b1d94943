<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="chfee_invoiceapplication - BLEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票申请编辑界面显示 (chfee_invoiceapplication - BLEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index", "chfee_invoiceapplication") %>'">返回</button>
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
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "BILLSTATUS", "BILLSTATUSREF", "CUSTOMERNAME", "ACTUALCUSTOMERNAME", "CURRENCY", "RECVCURR", "INVOICENO", "INVOICENOREF", "INVOICECUSTNAME", "INVOICECATEGORY", "INVOICECATEGORYREF", "APPLYAMOUNT", "OTCURRAMOUNT", "INVAMOUNT", "AMOUNTCAPITAL", "RATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "ENTERTIME", "OPERATOR", "OPERATETIME", "COMPANYID", "ISAPPLY", "REMARK", "BSNO", "MBLNO", "VESSELVOYAGE", "ETD", "POL", "POD", "CUSTRATENO", "CUSTADDRTEL", "CUSTBANK", "PAYCOMPANYID", "PAYCOMPANYREF", "FEEAMOUNT"]);
function load() {
    View.post('<%= Url.Action("GetData", "chfee_invoiceapplication") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetDetailList();
    });
}
function load_GetDetailList() { View.load("sub_GetDetailList", '<%= Url.Action("GetDetailList", "chfee_invoiceapplication") %>', { condition: View.key("BILLNO", View.col(loaded, "BILLNO")), sort: "" }, function () { View.editable("sub_GetDetailList"); }); }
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
load();
</script>
</asp:Content>
