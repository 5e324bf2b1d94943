<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="Payment - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>付款差价 (Payment - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_COMPANYNAME()">选择 COMPANYNAME (GetcompanyList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "COMPANY", "HTH", "CURRENCY", "AMOUNT", "OP", "BUYER", "SELLER", "REMARK", "CREATETIME", "PAYTIME", "CR_DR", "SETTLEMENT", "CF_CURRENCY", "EXCHANGERATE", "DHF", "SXF", "ReceiveAmount", "ReceiveAgio", "TotalAmount", "id", "COMPANYNAME", "CZDATE", "AMOUNT_DID"]);
function load(cond, sort) {
    if (!cond && !sort) { loaded = {}; return; }
    View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: sort || "", condition: cond }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { PaymentBody: JSON.stringify([View.read("fields", loaded)]), PaymentDelBody: "[]" }, function (r) {
        // the saved payment reloaded (a new one, whose GID the save makes, is the list's first by id descending), so a second save updates it
        if (r.Success || r.success) { handle = "edit"; if (View.col(loaded, "GID")) load(View.key("GID", View.col(loaded, "GID"))); else load("", '[{"property":"id","direction":"DESC"}]'); }
    });
}
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_COMPANYNAME() { View.picker("COMPANYNAME", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load(View.query("condition"));
</script>
</asp:Content>
