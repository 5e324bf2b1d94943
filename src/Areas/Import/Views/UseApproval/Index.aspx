<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="UseApproval - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>许可证使用 (UseApproval - Index)</h2>
<div id="search">
<label>ContractNo 合同 <input id="f_ContractNo" value="" /></label>
<label>cargo_id 货物 <input id="f_cargo_id" value="<%: Request["cargo_id"] ?? "" %>" /></label>
<label>app_id 许可证 <input id="f_app_id" value="<%: Request["app_id"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'UseApproval.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetHTState()">GetHTState</button></div>
<div> <button type="button" onclick="Getused()">Getused</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// a contract's cargo and a license, chosen from their lists (GetAppCargo: whether the license is for that cargo)
var cargo = View.choice("cargo_id", '<%= Url.Action("GetCargoList", "ImportTrade") %>', { condition: "" }, "id", "name");
View.choice("ContractNo", '<%= Url.Action("GetDataList", "GARTADOR") %>', { start: 0, limit: 1000, sort: "", condition: "" }, "ContractNo", "ContractNo").onchose = function (no) { cargo.fill({ condition: no }); };
View.choice("app_id", '<%= Url.Action("GetDataList", "approval") %>', { start: 0, limit: 1000, sort: "", condition: "" }, "id", "APPNO");
function query() { View.post('<%= Url.Action("GetAppCargo") %>', { app_id: View.val("f_app_id"), cargo_id: View.val("f_cargo_id") }, function (r) { View.table("grid", [View.record(r)]); }); }   // its answer: one record (Match)
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&contractno=' + encodeURIComponent(View.val("f_ContractNo")) + '&app_id=' + encodeURIComponent(View.val("f_app_id")) + '&cargo_id=' + encodeURIComponent(View.val("f_cargo_id")); }
function edit() { openRow(); }
document.getElementById("grid").onopen = openRow;
function GetHTState() {
    View.load("result", '<%= Url.Action("GetHTState") %>', { contractno: View.val("f_ContractNo") });
}
function Getused() {
    View.post('<%= Url.Action("Getused") %>', { cargo_id: View.val("f_cargo_id") }, function (r) { View.table("result", [View.record(r)]); });
}
query();
</script>
</asp:Content>
