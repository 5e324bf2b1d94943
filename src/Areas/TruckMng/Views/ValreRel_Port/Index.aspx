<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区作业 (ValreRel_Port - Index)</h2>
<div id="search">
<label>TRUCKNO <input name="p.TRUCKNO" /></label>
<label>DRVNAME <input name="d.DRVNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_Port.xls')">导出</button>
<button type="button" onclick="openKind('<%= Url.Action("Ctn") %>')">Ctn</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openKind('<%= Url.Action("GJ") %>')">GJ</button>
<button type="button" onclick="openKind('<%= Url.Action("MovCtn") %>')">MovCtn</button>
<button type="button" onclick="openKind('<%= Url.Action("Other") %>')">Other</button>
<button type="button" onclick="openKind('<%= Url.Action("RO") %>')">RO</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetROData()">GetROData</button></div>
<div> <button type="button" onclick="GetGJData()">GetGJData</button></div>
<div> <button type="button" onclick="SaveRO()">SaveRO</button></div>
<div> <button type="button" onclick="SaveGJ()">SaveGJ</button></div>
<div><label>DATE <input id="a_GetFuelPrice_DATE" value="" /></label> <label>TruckNo <input id="a_GetFuelPrice_TruckNo" value="" /></label> <button type="button" onclick="GetFuelPrice()">GetFuelPrice</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("P.GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
// a chosen record's rows of one kind: its first row (Get...Data, by the record's GID), or its page (Ctn, GJ...), where they are typed and saved (SaveRO, SaveGJ...)
function openKind(url) { var rows = View.need("grid"); if (rows) location.href = url + "?GID=" + encodeURIComponent(View.col(rows[0], "GID")); }
function GetROData() {
    var rows = View.need("grid"); if (rows) View.load("result", '<%= Url.Action("GetROData") %>', { handle: "edit", condition: View.col(rows[0], "GID") });
}
function GetGJData() {
    var rows = View.need("grid"); if (rows) View.load("result", '<%= Url.Action("GetGJData") %>', { handle: "edit", condition: View.col(rows[0], "GID") });
}
function SaveRO() { openKind('<%= Url.Action("RO") %>'); }
function SaveGJ() { openKind('<%= Url.Action("GJ") %>'); }
function GetFuelPrice() {
    View.load("result", '<%= Url.Action("GetFuelPrice") %>', { DATE: View.val("a_GetFuelPrice_DATE", View.chosen(View.last || "grid")[0], "DATE"), TruckNo: View.val("a_GetFuelPrice_TruckNo", View.chosen(View.last || "grid")[0], "TruckNo") });
}
function File_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
query();
</script>
</asp:Content>
