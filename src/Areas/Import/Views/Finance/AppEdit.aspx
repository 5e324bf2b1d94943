<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="Finance - AppEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>融资 (Finance - AppEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMER()">选择 CUSTOMER (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_BANKNAME()">选择 BANKNAME (GetBank)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["F_NO", "MAINNO", "F_STATUS", "F_CURRENCY", "F_AMOUNT", "CUSTOMER", "REMARK", "OP", "OPREF", "ENTERDATE", "STARTDATE", "ENDDATE", "BANKENDDATE", "DAYS", "CUSTSTLAMOUNT", "CUSTBALAMOUNT", "BANKSTLAMOUNT", "BANKBALAMOUNT", "FINANCE_BANK", "BANK_INTEREST_RATE", "BANK_INTEREST", "CUST_INTEREST_RATE", "CUST_INTEREST", "BANK_EXCHANGERATE", "CUST_EXCHANGERATE", "CUSTSTLSTATUS", "BANKNAME"]);
View.choice("MAINNO", '<%= Url.Action("GetDataList", "GARTADOR") %>', { start: 0, limit: 1000, sort: "", condition: "" }, "ContractNo", "ContractNo");   // the financed contract, chosen from the contracts' list
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); document.getElementById("c_MAINNO").value = View.col(loaded, "MAINNO");
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), FinanceFee: "[]", FinanceBank: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CUSTOMER() { View.picker("CUSTOMER", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_BANKNAME() { View.picker("BANKNAME", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
