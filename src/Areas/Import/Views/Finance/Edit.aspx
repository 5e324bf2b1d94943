<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="Finance - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>融资 (Finance - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMER()">选择 CUSTOMER (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_BANKNAME()">选择 BANKNAME (GetBank)</button></div>
<div> <button type="button" onclick="AddBill()">AddBill</button></div>
<div> <button type="button" onclick="DelBill()">DelBill</button></div>
<div> <button type="button" onclick="SubmitAudit()">SubmitAudit</button></div>
<div> <button type="button" onclick="SubmitAuditBack()">SubmitAuditBack</button></div>
<div> <button type="button" onclick="DeleteBank()">DeleteBank</button></div>
<div> <button type="button" onclick="SaveBody()">SaveBody</button></div>
<div> <button type="button" onclick="CreateBodyFee()">CreateBodyFee</button></div>
<div> <button type="button" onclick="DeleteBody()">DeleteBody</button></div>
</div>
<h3>GetBodyList</h3>
<button type="button" onclick="View.load('result', '<%= Url.Action("GetBodyAddList") %>', { condition: '' })">添加行 (GetBodyAddList)</button>
<table id="sub_bill" border="1"></table>
<h3>GetBankList</h3>
<button type="button" onclick="newRow('sub_bank', ['GID', 'F_NO', 'BANK', 'AMOUNT', 'DOAMOUNT'])">添加行</button>
<table id="sub_bank" border="1"></table>
<h3>GetFinanceBody</h3>
<button type="button" onclick="newRow('sub_body', ['GID', 'F_NO', 'F_AMOUNT', 'F_CURRENCY', 'CUSTOMER', 'F_TYPE', 'ENDDATE', 'DAYS', 'EXCHANGERATE', 'INTEREST_RATE', 'REMARK'])">添加行</button>
<table id="sub_body" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["F_NO", "MAINNO", "F_STATUS", "F_CURRENCY", "F_AMOUNT", "CUSTOMER", "REMARK", "OP", "OPREF", "ENTERDATE", "STARTDATE", "ENDDATE", "BANKENDDATE", "DAYS", "CUSTSTLAMOUNT", "CUSTBALAMOUNT", "BANKSTLAMOUNT", "BANKBALAMOUNT", "FINANCE_BANK", "BANK_INTEREST_RATE", "BANK_INTEREST", "CUST_INTEREST_RATE", "CUST_INTEREST", "BANK_EXCHANGERATE", "CUST_EXCHANGERATE", "CUSTSTLSTATUS", "BANKNAME"]);
View.choice("MAINNO", '<%= Url.Action("GetDataList", "GARTADOR") %>', { start: 0, limit: 1000, sort: "", condition: "" }, "ContractNo", "ContractNo");   // the financed contract, chosen from the contracts' list
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "f.F_NO", "F_NO") }, function (r) {   // a saved new one by its F_NO
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); document.getElementById("c_MAINNO").value = View.col(loaded, "MAINNO"); subs();
    });
}
// the finance's bills, bank rows and body rows, by its F_NO; a new row has its own key (GID) and F_NO "*" (insert)
function subs() {
    var f = View.key("F_NO", View.col(loaded, "F_NO"));
    View.load("sub_bill", '<%= Url.Action("GetBodyList") %>', { condition: "c." + f });
    View.load("sub_bank", '<%= Url.Action("GetBankList") %>', { condition: f }, function () { View.editable("sub_bank"); });
    View.load("sub_body", '<%= Url.Action("GetFinanceBody") %>', { start: 0, limit: 1000, condition: "b." + f }, function () { View.editable("sub_body"); });
}
function newRow(id, cols) { View.addRow(id, cols); var rows = document.getElementById(id).rowsData, r = rows[rows.length - 1]; r.GID = View.guid(); r.F_NO = "*"; View.table(id, rows); View.editable(id); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), FinanceFee: "[]", FinanceBank: JSON.stringify(View.rowsOf("sub_bank")) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
function pick_CUSTOMER() { View.picker("CUSTOMER", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }, { OP: "GID", OPREF: "UserName" }); } // OP is the user's GID (OPREF its name)
function pick_BANKNAME() { View.picker("BANKNAME", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function AddBill() {
    var rows = View.need("result"); if (!rows) return;
    View.post('<%= Url.Action("AddBill") %>', { billno: (View.col(loaded, "billno") || View.col(loaded, "F_NO")), addbody: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) load(); });
}
function DelBill() {
    var rows = View.need("sub_bill"); if (!rows) return;
    if (!confirm("DelBill?")) return;
    View.post('<%= Url.Action("DelBill") %>', { data: JSON.stringify(rows), billno: (View.col(loaded, "billno") || View.col(loaded, "F_NO")) }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitAudit() {
    View.post('<%= Url.Action("SubmitAudit") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "F_NO")) }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitAuditBack() {
    View.post('<%= Url.Action("SubmitAuditBack") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "F_NO")) }, function (r) { if (r.Success || r.success) load(); });
}
function DeleteBank() {
    if (!confirm("DeleteBank?")) return;
    View.post('<%= Url.Action("DeleteBank") %>', { F_NO: View.col(loaded, "F_NO"), data: View.cols(View.need("sub_bank") || [], "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function SaveBody() {
    var rows = View.rowsOf("sub_body");
    View.post('<%= Url.Action("SaveBody") %>', { F_NO: View.col(loaded, "F_NO"), body: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) load(); });
}
function CreateBodyFee() {
    var rows = View.need("sub_body"); if (!rows) return;
    View.post('<%= Url.Action("CreateBodyFee") %>', { F_NO: View.col(loaded, "F_NO"), body: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) load(); });
}
function DeleteBody() {
    if (!confirm("DeleteBody?")) return;
    View.post('<%= Url.Action("DeleteBody") %>', { F_NO: View.col(loaded, "F_NO"), data: View.cols(View.need("sub_body") || [], "GID") }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
