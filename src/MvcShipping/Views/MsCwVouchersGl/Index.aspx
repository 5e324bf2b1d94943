<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwVouchersGl - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwVouchersGl - Index</h2>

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
<span id="p_GetDataVW"><button type="button" onclick="act_GetDataVW()">GetDataVW</button></span>
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_GetDataListStrHJ"><button type="button" onclick="act_GetDataListStrHJ()">GetDataListStrHJ</button></span>
<fieldset id="p_Delete"><legend>Delete</legend><button type="button" onclick="act_Delete()">Delete</button></fieldset>
<fieldset id="p_setISCHECKED"><legend>setISCHECKED</legend><label>iTYPE (1 审核, 0 取消) <input name="iTYPE" value="1" /></label> <label>iOK <input name="iOK" value="0" /></label> <label>iSkip <input name="iSkip" value="0" /></label> <button type="button" onclick="act_setISCHECKED()">setISCHECKED</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataListHJ") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("ORDNO", row.ORDNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataVW() { var rows = View.need("grid"); if (!rows) return; View.post('<%= Url.Action("GetDataVW") %>', { handle: "edit", condition: keyOf(rows[0]) }, shown); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataListStrHJ() { var f = View.read("p_GetDataListStrHJ"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStrHJ") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; View.post('<%= Url.Action("Delete") %>', { gids: View.cols(rows, "ORDNO") }, query); }
function act_setISCHECKED() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_setISCHECKED"); f.gids = View.cols(rows, "ORDNO"); View.post('<%= Url.Action("setISCHECKED") %>', f, query); }
query();
</script>
</asp:Content>
