<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Baoxiao - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>报销单 (Baoxiao - Index)</h2>
<div id="search">
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><label>VoucherDate <input id="a_CreateVoucher_VoucherDate" value="" /></label> <label>UsdExrate <input id="a_CreateVoucher_UsdExrate" value="" /></label> <label>User <input id="a_CreateVoucher_User" value="" /></label> <label>useRate <input id="a_CreateVoucher_useRate" value="" /></label> <label>DEPTGID <input id="a_CreateVoucher_DEPTGID" value="" /></label> <label>zhaiyao <input id="a_CreateVoucher_zhaiyao" value="" /></label> <button type="button" onclick="CreateVoucher()">CreateVoucher</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function CreateVoucher() {
    View.post('<%= Url.Action("CreateVoucher") %>', { VoucherDate: View.val("a_CreateVoucher_VoucherDate", View.chosen(View.last || "grid")[0], "VoucherDate"), UsdExrate: View.val("a_CreateVoucher_UsdExrate", View.chosen(View.last || "grid")[0], "UsdExrate"), User: View.val("a_CreateVoucher_User", View.chosen(View.last || "grid")[0], "User"), useRate: View.val("a_CreateVoucher_useRate", View.chosen(View.last || "grid")[0], "useRate"), feesql: View.condition("search"), DEPTGID: View.val("a_CreateVoucher_DEPTGID", View.chosen(View.last || "grid")[0], "DEPTGID"), zhaiyao: View.val("a_CreateVoucher_zhaiyao", View.chosen(View.last || "grid")[0], "zhaiyao") }, function (r) { if (r.Success || r.success) query(); });
}
</script>
</asp:Content>
