<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_payapplication - BLEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>付费申请 (Chfee_payapplication - BLEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURR()">选择 CURR (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_APPLICANT()">选择 APPLICANT (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_SETTLEUSER()">选择 SETTLEUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_AUDITUSER()">选择 AUDITUSER (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CUSTACCOUNT()">选择 CUSTACCOUNT (GetCustomACCOUNTList)</button></div>
<div><button type="button" onclick="pick_BS_CUSTOMERNAME()">选择 BS_CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_PORTDISCHARGE()">选择 PORTDISCHARGE (GetCodeDisportList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "BILLSTATUS", "CUSTOMERNAME", "PAYTYPE", "BILLSTATUSREF", "ISINVOICE", "CHEQUEPAYABLE", "SETTLETYPE", "SETTLETYPEREF", "PAYABLETIME", "CURR", "AMOUNTRMB", "RATE", "AMOUNTUSD", "PREAMOUNTRMB", "PREAMOUNTUSD", "BALAMOUNTRMB", "BALAMOUNTUSD", "AMOUNTOT", "SETTLERMB", "SETTLEUSD", "SETTLERATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "ENTERTIME", "SETTLEUSER", "SETTLETIME", "AUDITUSER", "AUDITTIME", "INVDATE", "INVNO", "CUSTACCOUNTGID", "CUSTBANKNAME", "CUSTACCOUNT", "PAYACCOUNTGID", "PAYCOMPANY", "PAYBANK", "COMPANYID", "REMARK", "ISAPP", "PAYAPPID", "CHEQUENUMREMARK", "ACCOUNT1", "ACCOUNT2", "ACCOUNT3", "CURR1", "CURR2", "CURR3", "Exchangerate1", "Exchangerate2", "Exchangerate3", "AMOUNT1", "AMOUNT2", "AMOUNT3", "ContactREF", "ContactGID", "SettBillNo", "SettUser", "SettDate", "SettStatusRef", "BS_CUSTOMERNAME", "PORTDISCHARGE", "ETA", "IsAudit", "BALBILLNO"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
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
load();
</script>
</asp:Content>
