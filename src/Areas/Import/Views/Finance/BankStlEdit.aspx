<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="Finance - BankStlEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>融资 (Finance - BankStlEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMER()">选择 CUSTOMER (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div> <button type="button" onclick="View.load('result', '<%= Url.Action("GetAddBankFinalList") %>', { start: 0, limit: 1000, condition: '', sort: '' })">GetAddBankFinalList</button> <button type="button" onclick="AddBankStlBill()">AddBankStlBill</button></div>
<div> <button type="button" onclick="DelBankStlBill()">DelBankStlBill</button></div>
<div> <button type="button" onclick="SubmitBankStl()">SubmitBankStl</button></div>
<div> <button type="button" onclick="SubmitBackBankStl()">SubmitBackBankStl</button></div>
</div>
<h3>GetBankStlDetailList</h3>
<table id="sub_detail" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "F_NO", "F_CURRENCY", "F_AMOUNT", "CUSTOMER", "BANKID", "ENDDATE", "DAYS", "INTEREST_RATE", "INTEREST", "INTERESTUSD", "EXCHANGERATE", "ISFEE", "ISFEEREF", "F_TYPE", "REMARK", "RMBAMOUNT", "HANDFEE", "TELXFEE", "OTFEE", "TTLAMOUNTRMB", "FINEFEE", "RMBVALUE", "OP", "OPREF", "ENTERDATE", "BSNO", "CUSTNO"]);
function load() {
    View.post('<%= Url.Action("GetBankStlData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); detail();
    });
}
// the settlement's bank rows (Import_Finance_Bankdo by its F_NO); rows are added from GetAddBankFinalList's, listed in "result"
function detail() { View.load("sub_detail", '<%= Url.Action("GetBankStlDetailList") %>', { start: 0, limit: 1000, condition: View.key("d.F_NO", View.col(loaded, "F_NO")), sort: "" }); }
function save() {
    View.post('<%= Url.Action("SaveBankStl") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); detail(); }
    });
}
function pick_CUSTOMER() { View.picker("CUSTOMER", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function AddBankStlBill() {
    var rows = View.need("result"); if (!rows) return;
    View.post('<%= Url.Action("AddBankStlBill") %>', { billno: View.col(loaded, "F_NO"), addbody: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) load(); });
}
function DelBankStlBill() {
    var rows = View.need("sub_detail"); if (!rows) return;
    if (!confirm("DelBankStlBill?")) return;
    View.post('<%= Url.Action("DelBankStlBill") %>', { data: JSON.stringify(rows), billno: View.col(loaded, "F_NO") }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitBankStl() {
    var rows = document.getElementById("sub_detail").rowsData || [];
    View.post('<%= Url.Action("SubmitBankStl") %>', { bill: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitBackBankStl() {
    View.post('<%= Url.Action("SubmitBackBankStl") %>', { bill: JSON.stringify(View.read("fields", loaded)) }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
