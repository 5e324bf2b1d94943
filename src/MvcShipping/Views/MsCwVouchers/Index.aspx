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
<fieldset id="p_SaveEdit"><legend>SaveEdit</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveEdit()">SaveEdit</button></fieldset>
<fieldset id="p_Delete"><legend>Delete</legend><label>gids <input name="gids" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
<fieldset id="p_GetFCYEXRATE"><legend>GetFCYEXRATE</legend><label>FCY <input name="FCY" /></label> <label>LINKGID <input name="LINKGID" /></label> <button type="button" onclick="act_GetFCYEXRATE()">GetFCYEXRATE</button></fieldset>
<fieldset id="p_GetISFINANCESOFTCODE"><legend>GetISFINANCESOFTCODE</legend><label>TYPE <input name="TYPE" /></label> <label>VALUE <input name="VALUE" /></label> <button type="button" onclick="act_GetISFINANCESOFTCODE()">GetISFINANCESOFTCODE</button></fieldset>
<fieldset id="p_getIsExport"><legend>getIsExport</legend><label>gids <input name="gids" /></label> <button type="button" onclick="act_getIsExport()">getIsExport</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataListHJ") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("ORDNO", row.ORDNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_SaveEdit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveEdit"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows); f.DelBody = JSON.stringify(rows); View.post('<%= Url.Action("SaveEdit") %>', f, query); }
function act_Delete() { if (!confirm("Delete?")) return; var f = View.read("p_Delete"); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_GetFCYEXRATE() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetFCYEXRATE"); if (!f.FCY) f.FCY = rows[0].FCY; View.post('<%= Url.Action("GetFCYEXRATE") %>', f, shown); }
function act_GetISFINANCESOFTCODE() { var f = View.read("p_GetISFINANCESOFTCODE"); View.post('<%= Url.Action("GetISFINANCESOFTCODE") %>', f, shown); }
function act_getIsExport() { var f = View.read("p_getIsExport"); f.condition = View.condition("search"); View.post('<%= Url.Action("getIsExport") %>', f, shown); }
query();
</script>
</asp:Content>
