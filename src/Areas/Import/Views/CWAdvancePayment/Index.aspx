<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CWAdvancePayment - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>预收付款 (CWAdvancePayment - Index)</h2>
<div id="search">
<label>BILLNO <input name="ap.BILLNO" /></label>
<label>CUSTOMERNAME <input name="ap.CUSTOMERNAME" /></label>
<label>VOUCHERNO <input name="ap.VOUCHERNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'CWAdvancePayment.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDataList_Import()">GetDataList_Import</button></div>
<div> <button type="button" onclick="GetBodyList()">GetBodyList</button></div>
<div><label>USERID <input id="f_USERID" value="" /></label> <button type="button" onclick="Delete()">Delete</button></div>
<div><label>VoucherDate <input id="a_CreateVoucher_VoucherDate" value="" /></label> <label>UsdExrate <input id="a_CreateVoucher_UsdExrate" value="" /></label> <label>User <input id="a_CreateVoucher_User" value="" /></label> <label>useRate <input id="a_CreateVoucher_useRate" value="" /></label> <button type="button" onclick="CreateVoucher()">CreateVoucher</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
View.choice("USERID", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "GID", "CodeAndName");   // the user, chosen from the users' list
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("ap.GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetDataList_Import() {
    View.load("result", '<%= Url.Action("GetDataList_Import") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetBodyList() {
    var rows = View.need("grid"); if (rows) View.load("result", '<%= Url.Action("GetBodyList") %>', { condition: View.col(rows[0], "BILLNO") });   // the chosen bill's settlements (by BILLNO)
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]), USERID: View.val("f_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function CreateVoucher() {
    View.post('<%= Url.Action("CreateVoucher") %>', { VoucherDate: View.val("a_CreateVoucher_VoucherDate", View.chosen(View.last || "grid")[0], "VoucherDate"), UsdExrate: View.val("a_CreateVoucher_UsdExrate", View.chosen(View.last || "grid")[0], "UsdExrate"), User: View.val("a_CreateVoucher_User", View.chosen(View.last || "grid")[0], "User"), useRate: View.val("a_CreateVoucher_useRate", View.chosen(View.last || "grid")[0], "useRate"), data: JSON.stringify(View.chosen("grid")[0] || {}) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
