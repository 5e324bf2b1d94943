<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwVouchers - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwVouchers - Index</h2>

<div id="search">
<label>VOUNO <input name="VOUNO" /></label>
<label>VKNO <input name="VKNO" /></label>
<label>VOUDATE <input name="VOUDATE" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_Delete"><legend>Delete</legend><button type="button" onclick="act_Delete()">Delete</button></fieldset>
<fieldset id="p_getIsExport"><legend>getIsExport</legend><button type="button" onclick="act_getIsExport()">getIsExport</button> <button type="button" onclick="act_export()">导出 (RptExport)</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataListHJ") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("ORDNO", row.ORDNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; View.post('<%= Url.Action("Delete") %>', { gids: View.cols(rows, "ORDNO") }, query); }
function exported() { return { condition: View.condition("search"), gids: View.cols(View.chosen("grid"), "ORDNO") }; }
function act_getIsExport(done) { var f = exported(); View.post('<%= Url.Action("getIsExport") %>', f, function (a) { if (a.Success) { View.say("可以导出"); if (done) done(f); } }); }
// The finance-software export of the chosen vouchers (or of the search's condition where none is chosen), once getIsExport passes them.
function act_export() { act_getIsExport(function (f) { window.open('<%= Url.Content("~/Reports/RptExport.aspx") %>?handle=MsCwVouchersIndex&formname=MsCwVouchers&condition1=' + encodeURIComponent(f.condition) + '&gids=' + encodeURIComponent(f.gids)); }); }
query();
</script>
</asp:Content>
