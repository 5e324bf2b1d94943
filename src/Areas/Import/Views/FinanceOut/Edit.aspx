<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="FinanceOut - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>融出 (FinanceOut - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存 (AuditSave)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "edit", loaded = null;
View.form("fields", ["F_NO", "MAINNO", "F_STATUS", "F_CURRENCY", "F_AMOUNT", "CUSTOMER", "REMARK", "OP", "OPREF", "ENTERDATE", "STARTDATE", "ENDDATE", "BANKENDDATE", "DAYS", "CUSTSTLAMOUNT", "CUSTBALAMOUNT", "BANKSTLAMOUNT", "BANKBALAMOUNT", "FINANCE_BANK", "BANK_INTEREST_RATE", "BANK_INTEREST", "CUST_INTEREST_RATE", "CUST_INTEREST", "BANK_EXCHANGERATE", "CUST_EXCHANGERATE", "CUSTSTLSTATUS", "BANKNAME"]);
// the user (OP, a user's GID as OPREF reads it), the currency and the customer chosen from their lists
View.choice("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "GID", "CodeAndName");
View.choice("F_CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "CODENAME", "NAME");
View.choice("CUSTOMER", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "CustName", "CodeAndName");
function load() {
    View.fetch('<%= Url.Action("GetData", "Finance") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); ["OP", "F_CURRENCY", "CUSTOMER"].forEach(function (f) { document.getElementById("c_" + f).value = loaded[f] || ""; });
    });
}
function save() {
    View.post('<%= Url.Action("AuditSave", "Finance") %>', { opstatus: "edit", data: JSON.stringify(View.read("fields", loaded)), FinanceFee: "[]", FinanceBank: "[]" }, function (r) {
        if (r.Success || r.success) load();
    });
}
load();
</script>
</asp:Content>
