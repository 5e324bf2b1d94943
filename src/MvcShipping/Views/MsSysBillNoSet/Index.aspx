<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSysBillNoSet - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSysBillNoSet - Index</h2>

<div id="search">
<label>COMPANYID <input name="COMPANYID" /></label>
<label>OPLBNAME <input name="OPLBNAME" /></label>
<label>RULEBLNO <input name="RULEBLNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_SaveDetail"><button type="button" onclick="act_SaveDetail()">SaveDetail</button></span>
<fieldset id="p_DeleteBsNo"><legend>DeleteBsNo</legend><label>custno <input name="custno" /></label> <button type="button" onclick="act_DeleteBsNo()">DeleteBsNo</button></fieldset>
</div>
<table id="res" border="1"></table>
<h3>单据类型 (tSysBillType)</h3>
<table id="types" border="1"></table>
<button type="button" onclick="addType()">新行</button>
<button type="button" onclick="saveType()">保存选中 (SaveBillType)</button>
<button type="button" onclick="saveTypes()">保存列表 (SaveBillTypeDetail)</button>
<button type="button" onclick="delType()">删除选中 (DeleteBillType)</button>
<button type="button" onclick="rereadType()">重读选中 (GetBillTypeData)</button>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_SaveDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveDetail") %>', f, query); }
function act_DeleteBsNo() { if (!confirm("DeleteBsNo?")) return; var f = View.read("p_DeleteBsNo"); View.post('<%= Url.Action("DeleteBsNo") %>', f, query); }
// The bill types (their numbering rules) in their own list, typed into: a chosen one saved (SaveBillType: a new one, GID *, added under a new GID)
// or deleted (DeleteBillType); the whole list saved at once (SaveBillTypeDetail: GID * rows added, the others changed).
function types() { View.load("types", '<%= Url.Action("GetBillTypeDataList") %>', { condition: "", sort: "" }, function () { View.editable("types"); }); }
function addType() { View.addRow("types", ["GID", "BillCode", "BillName", "BillGrp", "IsRule", "NoLength", "IsPrefix", "PrefixLen", "PrefixNo", "IsDate", "DateFmt", "SerialLen", "MaxSerial", "BillHeadTbl"]); var t = document.getElementById("types"), r = t.rowsData[t.rowsData.length - 1]; r.GID = "*"; r.MaxSerial = "0"; View.table("types", t.rowsData); View.editable("types"); }
function saveType() { var rows = View.need("types"); if (!rows) return; var t = document.getElementById("types"), d = View.rowsOf("types")[t.rowsData.indexOf(rows[0])], add = d.GID === "*"; if (add) d.GID = View.guid(); View.post('<%= Url.Action("SaveBillType") %>', { opstatus: add ? "add" : "edit", data: JSON.stringify(d) }, types); }
function saveTypes() { View.post('<%= Url.Action("SaveBillTypeDetail") %>', { body: JSON.stringify(View.rowsOf("types")) }, types); }
// The chosen saved type read again from the database (GetBillTypeData), what was typed into it since left.
function rereadType() { var rows = View.need("types"); if (!rows || rows[0].GID === "*") return; var t = document.getElementById("types"), i = t.rowsData.indexOf(rows[0]);
    View.post('<%= Url.Action("GetBillTypeData") %>', { handle: "edit", condition: View.key("GID", rows[0].GID) }, function (r) { var d = View.record(r); if (d) { t.rowsData[i] = d; View.table("types", t.rowsData); View.editable("types"); t.tBodies[0].rows[i].className = "selected"; } }); }
function delType() { var rows = View.need("types"); if (!rows || !confirm("DeleteBillType?")) return; if (rows[0].GID === "*") return View.delRows("types"); View.post('<%= Url.Action("DeleteBillType") %>', { data: JSON.stringify(rows[0]) }, types); }
query(); types();
</script>
</asp:Content>
