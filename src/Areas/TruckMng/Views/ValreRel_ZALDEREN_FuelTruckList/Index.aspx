<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_ZALDEREN_FuelTruckList - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车队加油导入 (ValreRel_ZALDEREN_FuelTruckList - Index)</h2>
<div id="upFile">File <input type="file" name="file" /> <button type="button" onclick="View.upload('<%= Url.Action("File") %>', 'upFile')">File</button></div>
<div id="search">
<label>TRUCKNO <input name="TRUCKNO" /></label>
<label>DRVNAME <input name="DRVNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_ZALDEREN_FuelTruckList.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="Delete()">Delete 删除</button></div>
<div id="lines"><label>CH <input name="CH" /></label> <label>CKR <input name="CKR" /></label> <label>BSNO <input name="BSNO" /></label> <button type="button" onclick="GetFuelDateInputList()">GetFuelDateInputList 取得数据</button></div>
<div> <button type="button" onclick="DeleteDetail()">DeleteDetail 从数据导入列表中删掉取消，以免以后重复导入</button></div>
<div> <button type="button" onclick="AddZALDERENFuel()">AddZALDERENFuel</button></div>
<div> <button type="button" onclick="DelZALDERENFuel()">DelZALDERENFuel</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
// the imported fuel lines (GetFuelDateInputList, searched by their own columns) in "result": the chosen ones are deleted
// (DeleteDetail), or added to / taken from the statement chosen in the list (AddZALDERENFuel, DelZALDERENFuel)
function DeleteDetail() {
    var lines = View.need("result"); if (!lines || !confirm("DeleteDetail?")) return;
    View.post('<%= Url.Action("DeleteDetail") %>', { FuelDateInputList: View.cols(lines, "GID") }, function (r) { if (r.Success || r.success) GetFuelDateInputList(); });
}
function GetFuelDateInputList() {
    View.load("result", '<%= Url.Action("GetFuelDateInputList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("lines") });
}
function File_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
function AddZALDERENFuel() {
    var rows = View.need("grid"), lines = rows && View.need("result"); if (!lines) return;
    View.post('<%= Url.Action("AddZALDERENFuel") %>', { GID: View.col(rows[0], "GID"), GIDList: View.cols(lines, "GID") }, function (r) { if (r.Success || r.success) { query(); GetFuelDateInputList(); } });
}
function DelZALDERENFuel() {
    var rows = View.need("grid"), lines = rows && View.need("result"); if (!lines || !confirm("DelZALDERENFuel?")) return;
    View.post('<%= Url.Action("DelZALDERENFuel") %>', { GID: View.col(rows[0], "GID"), GIDList: View.cols(lines, "GID") }, function (r) { if (r.Success || r.success) { query(); GetFuelDateInputList(); } });
}
query();
</script>
</asp:Content>
