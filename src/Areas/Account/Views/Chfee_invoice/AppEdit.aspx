<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_invoice - AppEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票管理 (Chfee_invoice - AppEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>发票申请 (chfee_invoiceapplication/GetDataList): the customer's applications not yet invoiced</h3>
<button type="button" onclick="GetAppList()">查询申请</button>
<button type="button" onclick="AddAppDetail()">AddAppDetail 添加选中的申请</button>
<table id="apps" border="1"></table>
<h3>本发票的申请 (INVBILLNO)</h3>
<button type="button" onclick="DelAppBill()">DelAppBill 删除选中的申请</button>
<table id="sub_apps" border="1"></table>
<h3>GetDetailList</h3>
<button type="button" onclick="View.addRow('sub_GetDetailList', ['GID', 'PID', 'SERIALNO', 'GOODSNAME', 'GOODSNAMEREF', 'SPEC', 'UNIT', 'PKGS', 'TAXPRICE', 'PRICE', 'TAXRATE', 'AMOUNT', 'TAX', 'REMARK', 'GOODCODE'])">添加行</button>
<button type="button" onclick="DelInvDetail()">DelInvDetail 删除行</button>
<table id="sub_GetDetailList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_INVOICENO()">选择 INVOICENO (GetInvoiceNo)</button></div>
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_APPLICANT()">选择 APPLICANT (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OPERATOR()">选择 OPERATOR (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OPERATORNAME()">选择 OPERATORNAME (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTBANK()">选择 CUSTBANK (GetBank)</button></div>
<div><button type="button" onclick="pick_BANK()">选择 BANK (GetBank)</button></div>
<div><button type="button" onclick="pick_ACCOUNT()">选择 ACCOUNT (GetCustomACCOUNTList)</button></div>
<div><label>invoiceno <input id="a_AddAppDetail_invoiceno" value="" /></label></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "CUSTOMERNAME", "ACTUALCUSTOMERNAME", "CURRENCY", "RECVCURR", "INVOICENO", "INVOICECUSTNAME", "INVOICETYPE", "INVOICETYPEREF", "BILLSTATUS", "BILLSTATUSREF", "INVOICECATEGORY", "INVOICECATEGORYREF", "INVAMOUNT", "AMOUNT", "OTCURRAMOUNT", "AMOUNTCAPITAL", "EXCHANGERATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "INVOICEMAKETIME", "OPERATOR", "OPERATORNAME", "OPERATETIME", "COMPANYID", "REMARK", "BSNO", "MBLNO", "VESSELVOYAGE", "ETD", "POL", "POD", "CUSTRATENO", "CUSTADDRTEL", "CUSTBANK", "BANK", "ACCOUNT", "LICENSECODE", "TAXCODE", "ISNEEDPRINT", "ISNEEDFEE", "ISDELETE", "DELETEOPERATOR", "DELOPERATORNAME", "DELETETIME", "VOUCHERNO", "VOUNO", "NOSTL", "FEEAMOUNT"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "GID"), isapp: View.query("isapp") || "false" }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetDetailList(); GetInvApps();
    });
}
function GetAppList() { View.load("apps", '<%= Url.Action("GetDataList", "chfee_invoiceapplication") %>', { start: 0, limit: 100, sort: "", condition: View.key("cm.CUSTOMERNAME", View.col(loaded, "CUSTOMERNAME")) + " and ISNULL(cm.INVBILLNO,'')=''" }); }
function GetInvApps() { View.load("sub_apps", '<%= Url.Action("GetDataList", "chfee_invoiceapplication") %>', { start: 0, limit: 100, sort: "", condition: View.key("cm.INVBILLNO", View.col(loaded, "BILLNO")) }); }
function load_GetDetailList() { View.load("sub_GetDetailList", '<%= Url.Action("GetDetailList") %>', { condition: View.key("PID", View.col(loaded, "GID")) }, function () { View.editable("sub_GetDetailList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetDetailList").map(function (d) { if (!d.GID) d.PID = "*"; return d; })) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) { load_GetDetailList(); GetInvApps(); }
    });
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
function AddAppDetail() {   // the chosen applications' fees taken into the invoice (its number, else the box's)
    var rows = View.need("apps"); if (!rows) return;
    View.post('<%= Url.Action("AddAppDetail") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")), data: JSON.stringify(rows), invoiceno: View.val("a_AddAppDetail_invoiceno", loaded, "INVOICENO"), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function DelInvDetail() {
    var rows = View.need("sub_GetDetailList"); if (!rows || !confirm("DelInvDetail?")) return;
    View.post('<%= Url.Action("DelInvDetail") %>', { billno: View.col(loaded, "BILLNO"), body: JSON.stringify(rows), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function DelAppBill() {
    var rows = View.need("sub_apps"); if (!rows) return;
    if (!confirm("DelAppBill?")) return;
    View.post('<%= Url.Action("DelAppBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "GID")), GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
