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
<fieldset id="p_GetDataVW"><legend>GetDataVW</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetDataVW()">GetDataVW</button></fieldset>
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_GetDataListStrHJ"><button type="button" onclick="act_GetDataListStrHJ()">GetDataListStrHJ</button></span>
<fieldset id="p_SaveEdit"><legend>SaveEdit</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveEdit()">SaveEdit</button></fieldset>
<fieldset id="p_Delete"><legend>Delete</legend><label>gids <input name="gids" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
<fieldset id="p_GetFCYEXRATE"><legend>GetFCYEXRATE</legend><label>FCY <input name="FCY" /></label> <label>LINKGID <input name="LINKGID" /></label> <button type="button" onclick="act_GetFCYEXRATE()">GetFCYEXRATE</button></fieldset>
<fieldset id="p_GetISFINANCESOFTCODE"><legend>GetISFINANCESOFTCODE</legend><label>TYPE <input name="TYPE" /></label> <label>VALUE <input name="VALUE" /></label> <button type="button" onclick="act_GetISFINANCESOFTCODE()">GetISFINANCESOFTCODE</button></fieldset>
<fieldset id="p_setISCHECKED"><legend>setISCHECKED</legend><label>gids <input name="gids" /></label> <label>iTYPE <input name="iTYPE" /></label> <label>iOK <input name="iOK" value="0" /></label> <label>iSkip <input name="iSkip" value="0" /></label> <button type="button" onclick="act_setISCHECKED()">setISCHECKED</button></fieldset>
<fieldset id="p_setPrevious"><legend>setPrevious</legend><label>iTYPE <input name="iTYPE" value="0" /></label> <label>ORDNO <input name="ORDNO" /></label> <label>strCondition <input name="strCondition" /></label> <button type="button" onclick="act_setPrevious()">setPrevious</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataListHJ") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("ORDNO", row.ORDNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataVW() { var f = View.read("p_GetDataVW"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataVW") %>', f, shown); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataListStrHJ() { var f = View.read("p_GetDataListStrHJ"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStrHJ") %>', f, shown); }
function act_SaveEdit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveEdit"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows); f.DelBody = JSON.stringify(rows); View.post('<%= Url.Action("SaveEdit") %>', f, query); }
function act_Delete() { if (!confirm("Delete?")) return; var f = View.read("p_Delete"); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_GetFCYEXRATE() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetFCYEXRATE"); if (!f.FCY) f.FCY = rows[0].FCY; View.post('<%= Url.Action("GetFCYEXRATE") %>', f, shown); }
function act_GetISFINANCESOFTCODE() { var f = View.read("p_GetISFINANCESOFTCODE"); View.post('<%= Url.Action("GetISFINANCESOFTCODE") %>', f, shown); }
function act_setISCHECKED() { var f = View.read("p_setISCHECKED"); View.post('<%= Url.Action("setISCHECKED") %>', f, query); }
function act_setPrevious() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_setPrevious"); if (!f.ORDNO) f.ORDNO = rows[0].ORDNO; View.post('<%= Url.Action("setPrevious") %>', f, query); }
query();
</script>
</asp:Content>
