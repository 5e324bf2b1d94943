<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSysUpdateSql - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSysUpdateSql - Index</h2>

<div id="search">
<label>SQLVER <input name="SQLVER" /></label>
<label>SORT <input name="SORT" /></label>
<label>SQLTEXT <input name="SQLTEXT" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<div id="views">
<button type="button" onclick="openView('InvIndex', '<%= Url.Action("InvIndex") %>')">InvIndex (选中的脚本的表单, GetData)</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<button type="button" onclick="addRow()">新行</button>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_SaveDetail"><button type="button" onclick="act_SaveDetail()">SaveDetail (保存列表的行)</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
// the scripts edited in place (SQLVER, SORT, SQLTEXT, REMARKS typed into the cells); a new one has GID *, as SaveDetail reads it
var cols = ["GID", "SQLVER", "SORT", "SQLTEXT", "REMARKS", "INPUTBY", "INPUTBYREF", "INPUTTIME"];
function pick(row) { var d = {}; for (var i = 0; i < cols.length; i++) d[cols[i]] = View.text(row[cols[i]]); return d; }
function query() { var f = {}; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a).map(pick)); View.editable("grid"); }); }
function addRow() { var t = document.getElementById("grid"), rows = t.rowsData || []; rows.push({ GID: "*", SQLVER: "", SORT: "0", SQLTEXT: "", REMARKS: "", INPUTBY: "", INPUTBYREF: "", INPUTTIME: "" }); View.table("grid", rows); View.editable("grid"); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify({ GID: rows[0].GID }); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_SaveDetail() { var f = View.read("p_SaveDetail"); f.body = JSON.stringify(View.rowsOf("grid")); View.post('<%= Url.Action("SaveDetail") %>', f, query); }
query();
</script>
</asp:Content>
