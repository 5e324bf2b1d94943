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
<h3>自提点 (GetPointList / SavePoint)</h3>
<button type="button" onclick="GetPointList()">GetPointList 自提点</button>
<button type="button" onclick="addPoint()">添加自提点行</button>
<button type="button" onclick="View.delRows('points')">删除自提点行</button>
<button type="button" onclick="SavePoint()">SavePoint 保存自提点</button>
<button type="button" onclick="AddLineDetail()">AddLineDetail 选中的自提点加入选中的线路</button>
<table id="points" border="1"></table>
<h3>选中线路的明细 (GetLineDetailList)</h3>
<button type="button" onclick="GetLineDetailList()">GetLineDetailList 自提线路明细</button>
<button type="button" onclick="SaveLineDetail()">SaveLineDetail 保存明细 (SEQUENCE, REMARK)</button>
<button type="button" onclick="DelLineDetail()">DelLineDetail 删除选中的明细</button>
<table id="details" border="1"></table>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
var line = null;   // the line whose details are shown: the grid's chosen line
function GetPointList() {
    View.load("points", '<%= Url.Action("GetPointList") %>', { start: 0, limit: 500, sort: "", condition: "" }, function () { document.getElementById("points").deleted = []; View.editable("points"); });
}
// A new point: INSERTED (its bill-number field) empty, so SavePoint adds it.
function addPoint() {
    View.addRow("points", ["GID", "NAME", "POINTTYPE", "DESCRIPTION", "ADDRESS", "CONTACTER", "TEL", "Remark", "INSERTED", "SEQUENCE", "AREA"]);
    var t = document.getElementById("points"); t.rowsData[t.rowsData.length - 1].GID = View.guid(); View.table("points", t.rowsData); View.editable("points");
}
function SavePoint() {
    View.post('<%= Url.Action("SavePoint") %>', { Body: JSON.stringify(View.rowsOf("points")), DelBody: JSON.stringify(document.getElementById("points").deleted || []) }, function (r) { if (r.Success || r.success) GetPointList(); });
}
function GetLineDetailList() {
    var rows = View.chosen("grid"); if (rows.length) line = rows[0]; if (!line) { alert("请选择线路"); return; }
    View.load("details", '<%= Url.Action("GetLineDetailList") %>', { start: 0, limit: 500, sort: "", LINE_GID: View.col(line, "GID") }, function () { View.editable("details"); });
}
function SaveLineDetail() {
    View.post('<%= Url.Action("SaveLineDetail") %>', { Body: JSON.stringify(View.rowsOf("details")), DelBody: "[]" }, function (r) { if (r.Success || r.success) GetLineDetailList(); });
}
function AddLineDetail() {
    var rows = View.chosen("grid"), points = View.need("points"); if (!points) return;
    if (rows.length) line = rows[0]; if (!line) { alert("请选择线路"); return; }
    View.post('<%= Url.Action("AddLineDetail") %>', { LINE_GID: View.col(line, "GID"), POINTGIDList: View.cols(points, "GID") }, function (r) { if (r.Success || r.success) GetLineDetailList(); });
}
function DelLineDetail() {
    var rows = View.need("details"); if (!rows || !confirm("DelLineDetail?")) return;
    View.post('<%= Url.Action("DelLineDetail") %>', { LineDetailList: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) GetLineDetailList(); });
}
query();
</script>
</asp:Content>
