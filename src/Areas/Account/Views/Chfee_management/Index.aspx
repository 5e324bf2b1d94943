<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_management - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>管理费用 (Chfee_management - Index)</h2>
<div id="search">
<label>FEEDATE <input name="FEEDATE" /></label>
<label>CREATEDATE <input name="CREATEDATE" /></label>
<label>CREATOR <input name="CREATOR" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_management.xls')">导出</button>
<button type="button" onclick="openView('<%= Url.Action("CMView") %>')">CMView</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><label>USERID <input id="a_Delete_USERID" value="" /></label> <button type="button" onclick="Delete()">Delete 删除</button></div>
<div><label>VoucherDate <input id="a_CreateVoucher_VoucherDate" value="" /></label> <label>UsdExrate <input id="a_CreateVoucher_UsdExrate" value="" /></label> <label>User <input id="a_CreateVoucher_User" value="" /></label> <label>useRate <input id="a_CreateVoucher_useRate" value="" /></label> <button type="button" onclick="CreateVoucher()">CreateVoucher 生成凭证</button></div>
<div><label>newStatus <select id="a_AccountAudit_Audit_newStatus"><option value="2">2 提交审核</option><option value="0">0 审核通过</option><option value="6">6 驳回</option><option value="8">8 审核完毕</option><option value="9">9 失败完毕</option></select></label> <button type="button" onclick="AccountAudit_Audit()">AccountAudit_Audit 费用审核。</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("FEEDATE", View.col(row, "FEEDATE"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("FEEDATE", View.col(rows[0], "FEEDATE"))); }
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]), USERID: View.val("a_Delete_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function CreateVoucher() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    // the chosen fees as the quoted list of Feeids that the voucher's query puts after IN
    var feesql = "(" + rows.map(function (row) { return "'" + View.text(View.col(row, "Feeid")).replace(/'/g, "''") + "'"; }).join(",") + ")";
    View.post('<%= Url.Action("CreateVoucher") %>', { VoucherDate: View.val("a_CreateVoucher_VoucherDate", View.chosen(View.last || "grid")[0], "VoucherDate"), UsdExrate: View.val("a_CreateVoucher_UsdExrate", View.chosen(View.last || "grid")[0], "UsdExrate"), User: View.val("a_CreateVoucher_User", View.chosen(View.last || "grid")[0], "User"), useRate: View.val("a_CreateVoucher_useRate", View.chosen(View.last || "grid")[0], "useRate"), feesql: feesql }, function (r) { if (r.Success || r.success) query(); });
}
function AccountAudit_Audit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Audit", "AccountAudit") %>', { newStatus: View.val("a_AccountAudit_Audit_newStatus", View.chosen(View.last || "grid")[0], "newStatus"), chfeelist: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
