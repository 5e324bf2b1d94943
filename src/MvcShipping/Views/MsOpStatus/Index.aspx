<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpStatus - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpStatus - Index</h2>

<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>STATUS <input name="STATUS" /></label>
<label>ISCOMP <input name="ISCOMP" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="add()">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<a href="<%= Url.Action("PiLiang") %>">批量设置状态 (PiLiang)</a>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<span id="p_bill"><label>bsno (海运出口) <input id="f_bsno" name="bsno" /></label> <button type="button" onclick="View.picker('bsno', '<%= Url.Action("GetDataList", "MsOpSeae") %>', { start: 0, limit: 100, sort: '', condition: '', load: '' })">选择 bsno (MsOpSeae)</button></span>
<table id="result" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<div id="actions">
<span id="p_GetListData"><button type="button" onclick="act_GetListData()">GetListData</button></span>
<fieldset id="p_Delete"><legend>Delete</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("ST_ID", row.ST_ID); }
var handle = "add", loaded = null;
View.form("fields", ["ST_ID", "BSNO", "STATUS", "ISCOMP", "COMPTIME", "COMPOP", "INPUTBY", "INPUTTIME", "ORDNO", "REMARK", "STATUS_OPSEAE"]);
function load(h, cond) { handle = h; var f = {}; f.handle = h; f.condition = cond; View.fetch('<%= Url.Action("GetData") %>', f, function (r) { loaded = View.record(r); View.fill("fields", loaded); }); }
// GetData answers the first status for an empty condition: a new status starts from an empty form (ISCOMP true or false).
function add() { handle = "add"; loaded = { ST_ID: "", BSNO: "*", ISCOMP: false, ORDNO: 0 }; var inputs = document.getElementById("fields").getElementsByTagName("input"); for (var i = 0; i < inputs.length; i++) inputs[i].value = View.text(loaded[inputs[i].name]); }
function openRow(row) { load("edit", keyOf(row), row); }
// A new status (BSNO *) goes in under the bill chosen above; a listed one keeps its own BSNO.
function query() { View.fetch('<%= Url.Action("GetListData") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function save() { var rec = View.entered("fields", loaded), bill = rec.BSNO && rec.BSNO !== "*" ? rec.BSNO : View.read("p_bill").bsno; if (!bill) { alert("请选择 bsno"); return; } if (handle === "add") rec.BSNO = "*"; View.post('<%= Url.Action("Save") %>', { bsno: bill, body: JSON.stringify([rec]) }, function (r) { if (r.Success !== false && r.success !== false && rec.BSNO === "*") load("edit", View.key("BSNO", bill) + " and " + View.key("STATUS", rec.STATUS || "")); query(); }); }   // Save answers no record: a new status is read back by its bill and status
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&st_id=" + encodeURIComponent(rows[0].ST_ID) : "?handle=add"); }
function act_GetListData() { var f = View.read("p_GetListData"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetListData") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); if (!f.bsno) f.bsno = rows[0].BSNO; f.data = JSON.stringify(rows); View.post('<%= Url.Action("Delete") %>', f, query); }
add();
query();
</script>
</asp:Content>
