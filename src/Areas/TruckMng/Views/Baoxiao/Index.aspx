<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Baoxiao - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>">query();
</script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>报销单 (Baoxiao - Index)</h2>
<div id="search">
<label>BSNO <input name="bx.BSNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit", "Baoxiao", new { area = "OA" }) %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><label>VoucherDate <input id="a_CreateVoucher_VoucherDate" value="" /></label> <label>UsdExrate <input id="a_CreateVoucher_UsdExrate" value="" /></label> <label>User <input id="a_CreateVoucher_User" value="" /></label> <label>useRate <input id="a_CreateVoucher_useRate" value="1" /></label> <label>DEPTNAME <input id="f_DEPTNAME" value="" /></label> <input type="hidden" id="f_DEPTGID" /> <button type="button" onclick="View.picker('DEPTNAME', '<%= Url.Action("GetDeptList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { DEPTGID: 'GID' })">选择 DEPTNAME</button> <label>zhaiyao <input id="a_CreateVoucher_zhaiyao" value="" /></label> <button type="button" onclick="CreateVoucher()">CreateVoucher</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList", "Baoxiao", new { area = "OA" }) %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit", "Baoxiao", new { area = "OA" }) %>?handle=edit&condition=' + encodeURIComponent(View.key("bx.BXGID", View.col(row, "BXGID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function CreateVoucher() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("CreateVoucher") %>', { VoucherDate: View.val("a_CreateVoucher_VoucherDate", View.chosen(View.last || "grid")[0], "VoucherDate"), UsdExrate: View.val("a_CreateVoucher_UsdExrate", View.chosen(View.last || "grid")[0], "UsdExrate"), User: View.val("a_CreateVoucher_User", View.chosen(View.last || "grid")[0], "User"), useRate: View.val("a_CreateVoucher_useRate", View.chosen(View.last || "grid")[0], "useRate"), feesql: "(" + View.cols(rows, "BXGID", true) + ")", DEPTGID: document.getElementById("f_DEPTGID").value, zhaiyao: View.val("a_CreateVoucher_zhaiyao", View.chosen(View.last || "grid")[0], "zhaiyao") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
