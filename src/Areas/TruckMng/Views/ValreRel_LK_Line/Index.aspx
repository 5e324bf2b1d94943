<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_LK_Line - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>零担线路 (ValreRel_LK_Line - Index)</h2>
<div id="search">
<label>NAME <input name="NAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_LK_Line.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetPointList()">GetPointList 自提点</button></div>
<div> <button type="button" onclick="SavePoint()">SavePoint 自提点</button></div>
<div><label>LINE_GID <input id="a_GetLineDetailList_LINE_GID" value="" /></label> <button type="button" onclick="GetLineDetailList()">GetLineDetailList 自提线路明细</button></div>
<div> <button type="button" onclick="SaveLineDetail()">SaveLineDetail</button></div>
<div><label>LINE_GID <input id="a_AddLineDetail_LINE_GID" value="" /></label> <label>POINTGIDList <input id="a_AddLineDetail_POINTGIDList" value="" /></label> <button type="button" onclick="AddLineDetail()">AddLineDetail</button></div>
<div><label>LineDetailList <input id="a_DelLineDetail_LineDetailList" value="" /></label> <button type="button" onclick="DelLineDetail()">DelLineDetail</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetPointList() {
    View.load("result", '<%= Url.Action("GetPointList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function SavePoint() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SavePoint") %>', { Body: JSON.stringify(rows), DelBody: "[]" }, function (r) { if (r.Success || r.success) query(); });
}
function GetLineDetailList() {
    View.load("result", '<%= Url.Action("GetLineDetailList") %>', { start: 0, limit: 100, sort: "", LINE_GID: View.val("a_GetLineDetailList_LINE_GID", View.chosen(View.last || "grid")[0], "LINE_GID") });
}
function SaveLineDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveLineDetail") %>', { Body: JSON.stringify(rows), DelBody: "[]" }, function (r) { if (r.Success || r.success) query(); });
}
function AddLineDetail() {
    View.post('<%= Url.Action("AddLineDetail") %>', { LINE_GID: View.val("a_AddLineDetail_LINE_GID", View.chosen(View.last || "grid")[0], "LINE_GID"), POINTGIDList: View.val("a_AddLineDetail_POINTGIDList", View.chosen(View.last || "grid")[0], "POINTGIDList") }, function (r) { if (r.Success || r.success) query(); });
}
function DelLineDetail() {
    if (!confirm("DelLineDetail?")) return;
    View.post('<%= Url.Action("DelLineDetail") %>', { LineDetailList: View.val("a_DelLineDetail_LineDetailList", View.chosen(View.last || "grid")[0], "LineDetailList") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
