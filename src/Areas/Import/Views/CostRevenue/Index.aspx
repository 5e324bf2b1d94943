<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CostRevenue - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>成本收入查询 (CostRevenue - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ContractNo <input name="M.ContractNo" /></label>
<label>VOUCHERNO <input name="cf.VOUCHERNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'CostRevenue.xls')">导出</button>
</div>
<div id="acts">
<div><label>VoucherDate <input id="a_CreateVoucher_VoucherDate" value="" /></label> <label>UsdExrate <input id="a_CreateVoucher_UsdExrate" value="" /></label> <label>User <input id="a_CreateVoucher_User" value="" /></label> <label>useRate <input id="a_CreateVoucher_useRate" value="" /></label> <button type="button" onclick="CreateVoucher()">CreateVoucher 生成成本收入凭证</button></div>
<div><label>ACCDATE <input id="a_SetACCDATE_ACCDATE" value="" /></label> <button type="button" onclick="SetACCDATE()">SetACCDATE 会计期间</button></div>
<div><label>ACCDATE <input id="a_SetAllACCDATE_ACCDATE" value="" /></label> <button type="button" onclick="SetAllACCDATE()">SetAllACCDATE 按查询条件串设置会计期间</button></div>
<div><label>ACCDATE <input id="a_SetBusinessACCDATE_ACCDATE" value="" /></label> <button type="button" onclick="SetBusinessACCDATE()">SetBusinessACCDATE 按选中的业务设置会计期间</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query(said) { View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function (r) { View.table("grid", View.found(r)); if (said) View.say(said); }); }
function CreateVoucher() {
    var rows = View.need("grid");
    if (!rows) return;
    View.post('<%= Url.Action("CreateVoucher") %>', { VoucherDate: View.val("a_CreateVoucher_VoucherDate", View.chosen(View.last || "grid")[0], "VoucherDate"), UsdExrate: View.val("a_CreateVoucher_UsdExrate", View.chosen(View.last || "grid")[0], "UsdExrate"), User: View.val("a_CreateVoucher_User", View.chosen(View.last || "grid")[0], "User"), useRate: View.val("a_CreateVoucher_useRate", View.chosen(View.last || "grid")[0], "useRate"), feesql: "(" + View.cols(rows, "GId", true) + ")" }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function SetACCDATE() {
    var rows = View.need("grid");
    if (!rows) return;
    View.post('<%= Url.Action("SetACCDATE") %>', { ACCDATE: View.val("a_SetACCDATE_ACCDATE", View.chosen(View.last || "grid")[0], "ACCDATE"), feesql: "(" + View.cols(rows, "GId", true) + ")" }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });   // the chosen fees' GIds
}
function SetAllACCDATE() {
    View.post('<%= Url.Action("SetAllACCDATE") %>', { ACCDATE: View.val("a_SetAllACCDATE_ACCDATE", View.chosen(View.last || "grid")[0], "ACCDATE"), condition: View.condition("search") }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function SetBusinessACCDATE() {
    var rows = View.need("grid");
    if (!rows) return;
    View.post('<%= Url.Action("SetBusinessACCDATE") %>', { ACCDATE: View.val("a_SetBusinessACCDATE_ACCDATE", View.chosen(View.last || "grid")[0], "ACCDATE"), feesql: "(" + View.cols(rows, "ContractNo", true) + ")" }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
query();
</script>
</asp:Content>
