<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_HH_ZY_Audit - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>货代转运审核 (ValreRel_HH_ZY_Audit - Index)</h2>
<div id="upFile">File <input type="file" name="file" /> <button type="button" onclick="View.upload('<%= Url.Action("File") %>', 'upFile')">File</button></div>
<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>TruckNo <input name="hz.TruckNo" /></label>
<label>ContractNo <input name="ContractNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_HH_ZY_Audit.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDataList_2()">GetDataList_2</button></div>
<div><label>Price_1 <input id="a_SetPrice_Price_1" value="" /></label> <label>Price_2 <input id="a_SetPrice_Price_2" value="" /></label> <label>Amount_2 <input id="a_SetPrice_Amount_2" value="" /></label> <button type="button" onclick="SetPrice()">SetPrice</button></div>
<div><label>Amount_Settlement <input id="a_SetSettlement_Amount_Settlement" value="" /></label> <label>Type <select id="a_SetSettlement_Type"><option value="1">1 Amount_1</option><option value="2">2 Amount_2</option></select></label> <button type="button" onclick="SetSettlement()">SetSettlement</button></div>
<div> <button type="button" onclick="Submit()">Submit</button></div>
<div> <button type="button" onclick="Repeal()">Repeal</button></div>
<div> <button type="button" onclick="Reject()">Reject</button></div>
<div> <button type="button" onclick="Audit()">Audit</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetDataList_2() {
    View.load("result", '<%= Url.Action("GetDataList_2") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function File_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
function SetPrice() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetPrice") %>', { Price_1: View.val("a_SetPrice_Price_1", View.chosen(View.last || "grid")[0], "Price_1"), Price_2: View.val("a_SetPrice_Price_2", View.chosen(View.last || "grid")[0], "Price_2"), Amount_2: View.val("a_SetPrice_Amount_2", View.chosen(View.last || "grid")[0], "Amount_2"), GIdSql: "(" + View.cols(rows, "GID", true) + ")" }, function (r) { if (r.Success || r.success) query(); });
}
function SetSettlement() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetSettlement") %>', { GIDList: View.cols(rows, "GID", true), Amount_Settlement: View.val("a_SetSettlement_Amount_Settlement", View.chosen(View.last || "grid")[0], "Amount_Settlement"), Type: View.val("a_SetSettlement_Type", View.chosen(View.last || "grid")[0], "Type") }, function (r) { if (r.Success || r.success) query(); });
}
function Submit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Submit") %>', { GIDList: View.cols(rows, "GID", true) }, function (r) { if (r.Success || r.success) query(); });
}
function Repeal() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Repeal") %>', { GIDList: View.cols(rows, "GID", true) }, function (r) { if (r.Success || r.success) query(); });
}
function Reject() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Reject") %>', { GIDList: View.cols(rows, "GID", true) }, function (r) { if (r.Success || r.success) query(); });
}
function Audit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Audit") %>', { GIDList: View.cols(rows, "GID", true) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
