<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Baoxiao2 - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>报销(流程) (Baoxiao2 - Index)</h2>
<div id="search">
<label>RMBAMOUNT <input name="RMBAMOUNT" /></label>
<label>USDAMOUNT <input name="USDAMOUNT" /></label>
<label>OTHERAMOUNT <input name="OTHERAMOUNT" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Baoxiao2.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetPayList()">GetPayList</button></div>
<div><label>COMPANYID <input id="a_GetBSNO_COMPANYID" value="" /></label> <button type="button" onclick="GetBSNO()">GetBSNO</button></div>
<div> <button type="button" onclick="GetAllBSNO()">GetAllBSNO</button></div>
<div><label>COMPANYID <input id="a_GetTruckMBLNO_COMPANYID" value="" /></label> <button type="button" onclick="GetTruckMBLNO()">GetTruckMBLNO</button></div>
<div> <button type="button" onclick="GetTruckBSNO()">GetTruckBSNO</button></div>
<div> <button type="button" onclick="GetBaoXiao2Body()">GetBaoXiao2Body</button></div>
<div><label>USERID <input id="a_Delete_USERID" value="" /></label> <button type="button" onclick="Delete()">Delete</button></div>
<div><button type="button" onclick="DelJKFee()">DelJKFee 移出选中的费用 (GetBaoXiao2Body)</button></div>
<div><label>VoucherDate <input id="a_CreateVoucher_VoucherDate" value="" /></label> <label>UsdExrate <input id="a_CreateVoucher_UsdExrate" value="" /></label> <label>User <input id="a_CreateVoucher_User" value="" /></label> <label>useRate <input id="a_CreateVoucher_useRate" value="" /></label> <label>DEPTGID <input id="a_CreateVoucher_DEPTGID" value="" /></label> <label>zhaiyao <input id="a_CreateVoucher_zhaiyao" value="" /></label> <button type="button" onclick="CreateVoucher()">CreateVoucher</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("bx.BXGID", View.col(row, "BXGID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetPayList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetPayList") %>', { BXGID: (View.col(rows[0], "BXGID") || View.col(rows[0], "GID")) });
}
function GetBSNO() {
    View.load("result", '<%= Url.Action("GetBSNO") %>', { COMPANYID: View.val("a_GetBSNO_COMPANYID", View.chosen(View.last || "grid")[0], "COMPANYID") });
}
function GetAllBSNO() {
    View.load("result", '<%= Url.Action("GetAllBSNO") %>', { condition: View.condition("search") });
}
function GetTruckMBLNO() {
    View.load("result", '<%= Url.Action("GetTruckMBLNO") %>', { COMPANYID: View.val("a_GetTruckMBLNO_COMPANYID", View.chosen(View.last || "grid")[0], "COMPANYID") });
}
function GetTruckBSNO() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetTruckBSNO") %>', { MBLNO: View.col(rows[0], "MBLNO") });
}
function GetBaoXiao2Body() {
    var rows = View.chosen("grid");   // the chosen claim's fee rows (all where none is chosen)
    View.load("result", '<%= Url.Action("GetBaoXiao2Body") %>', { condition: rows.length ? View.key("c.BXGID", View.col(rows[0], "BXGID")) : "" });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]), USERID: View.val("a_Delete_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function DelJKFee() {
    var rows = View.need("result"); if (!rows || !confirm("DelJKFee?")) return;
    View.post('<%= Url.Action("DelJKFee") %>', { FeeList: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) GetBaoXiao2Body(); });
}
function CreateVoucher() {
    View.post('<%= Url.Action("CreateVoucher") %>', { VoucherDate: View.val("a_CreateVoucher_VoucherDate", View.chosen(View.last || "grid")[0], "VoucherDate"), UsdExrate: View.val("a_CreateVoucher_UsdExrate", View.chosen(View.last || "grid")[0], "UsdExrate"), User: View.val("a_CreateVoucher_User", View.chosen(View.last || "grid")[0], "User"), useRate: View.val("a_CreateVoucher_useRate", View.chosen(View.last || "grid")[0], "useRate"), feesql: View.condition("search"), DEPTGID: View.val("a_CreateVoucher_DEPTGID", View.chosen(View.last || "grid")[0], "DEPTGID"), zhaiyao: View.val("a_CreateVoucher_zhaiyao", View.chosen(View.last || "grid")[0], "zhaiyao") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
