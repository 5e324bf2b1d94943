<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Ixridex - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>运单处理 (ValreRel_Ixridex - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>MblNo <input name="MblNo" /></label>
<label>CustomerName <input name="CustomerName" /></label>
<label>CustName <input name="CustName" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_Ixridex.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="QryData()">QryData 运单处理</button></div>
<div> <button type="button" onclick="CreatePC()">CreatePC 新建派车单</button></div>
<div> <button type="button" onclick="CreateWXPC()">CreateWXPC 新建维修派车单</button></div>
<div> <button type="button" onclick="DeletePC()">DeletePC 删除派车单</button></div>
<div> <button type="button" onclick="fees()">费用 (MsChFee_GetDataList)</button> <button type="button" onclick="View.delRows('result')">删行</button> <button type="button" onclick="SaveCHFEE()">SaveCHFEE 保存收款单</button></div>
<div> <button type="button" onclick="View.load('result', '<%= Url.Action("GetDataList", "ValreRel_IxridexMain") %>', { start: 0, limit: 100, sort: '', condition: '' }, function () { View.editable('result'); })">移动汇总 (ValreRel_IxridexMain)</button></div>
<div> <button type="button" onclick="DeleteYDHZ()">DeleteYDHZ 删除移动汇总</button></div>
<div> <button type="button" onclick="SaveYDHZ()">SaveYDHZ 保存移动汇总</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BillNo", View.col(row, "BillNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function QryData() {
    View.load("result", '<%= Url.Action("QryData") %>', { start: 0, limit: 100, condition: View.condition("search") || "1=1", sort: "" });
}
function CreatePC() { location.href = '<%= Url.Action("Edit") %>?handle=add'; }   // the new dispatch's form: 保存 (CreatePC) or CreateWXPC
function CreateWXPC() { location.href = '<%= Url.Action("Edit") %>?handle=add'; }
function DeletePC() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeletePC?")) return;
    View.post('<%= Url.Action("DeletePC") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
// the chosen dispatch's fees (ch_fee under its BillNo) in "result", typed into; SaveCHFEE saves the receivable (FeeType 1) and payable (2) ones and the deleted ones
function fees() { var rows = View.need("grid"); if (rows) View.load("result", '<%= Url.Action("GetDataList", "MsChFee") %>', { billno: View.col(rows[0], "BillNo") }, function () { document.getElementById("result").deleted = []; View.editable("result"); }); }
function SaveCHFEE() {
    var t = document.getElementById("result"), rows = t.rowsData || [], gone = t.deleted || [], of = function (list, type) { return JSON.stringify(list.filter(function (r) { return View.col(r, "FeeType") === type; })); };
    View.post('<%= Url.Action("SaveCHFEE") %>', { ChFeeBody: of(rows, "1"), ChFeeDelBody: of(gone, "1"), ChFee_YFBody: of(rows, "2"), ChFee_YFDelBody: of(gone, "2") }, function (r) { if (r.Success || r.success) { query(); fees(); } });
}
function DeleteYDHZ() {   // a chosen row of the 移动汇总 list (result)
    var rows = View.need("result"); if (!rows) return;
    if (!confirm("DeleteYDHZ?")) return;
    View.post('<%= Url.Action("DeleteYDHZ") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function SaveYDHZ() {
    var rows = View.need("result"); if (!rows) return;
    View.post('<%= Url.Action("SaveYDHZ") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
