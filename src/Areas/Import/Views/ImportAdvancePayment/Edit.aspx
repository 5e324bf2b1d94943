<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportAdvancePayment - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口预收付款 (ImportAdvancePayment - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_SETTLEUSER()">选择 SETTLEUSER (GetUserRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "LINKGID", "BILLNO", "FEETYPE", "CUSTOMERNAME", "CURRENCY", "AMOUNT", "EXCHANGERATE", "DOAMOUNT", "REMAIN", "CREATEUSER", "CREATETIME", "SETTLEUSER", "SETTLETIME", "REMARK", "ISDELETE", "DELETEUSER", "DELETETIME", "ISFINISH", "COMPANYID", "VOUCHERNO", "CREATEUSERREF", "COMPANYREF", "FEETYPEREF", "ISFINISHREF", "BANKACCID", "BANKACCIDNAME", "ISVOU", "REASON", "RKAMOUNT", "UnRKAMOUNT"]);
// the bank account (BANKACCID, the ledger account's ACCID that BANKACCIDNAME names) chosen from the accounts; FEETYPE's names (its enum) are not seeded, so it is typed
View.choice("BANKACCID", '<%= Url.Action("GetAccitems", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "ACCID", "ACCIDNAME");
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); document.getElementById("c_BANKACCID").value = View.col(loaded, "BANKACCID");
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_SETTLEUSER() { View.picker("SETTLEUSER", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
load();
</script>
</asp:Content>
