<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtBankJournal - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtBankJournal - Index</h2>

<div id="search">
<label>ACCDATE <input name="ACCDATE" data-op="=" /></label>
<label>ACCGID <input id="f_ACCGID" name="ACCGID" data-op="=" /></label> <button type="button" onclick="View.picker('ACCGID', '<%= Url.Action("GetCwAccitems", "BasicDataRef", new { area = "CommMng" }) %>', { condition: 'DETAILED=1' }, { ACCGID: 'GID' })">选 ACCGID</button>
<label>FCYNO <input name="FCYNO" data-op="=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetInitData"><legend>GetInitData</legend><label>isInitial <input name="isInitial" /></label> <button type="button" onclick="act_GetInitData()">GetInitData</button></fieldset>
<span id="p_SaveEdit"><button type="button" onclick="act_SaveEdit()">SaveEdit</button></span>
<fieldset id="p_Delete"><legend>Delete</legend><button type="button" onclick="act_Delete()">Delete</button></fieldset>
<span id="p_onImportExcelData"><button type="button" onclick="act_onImportExcelData()">onImportExcelData</button></span>
<fieldset id="p_isImportExcelGID"><legend>isImportExcelGID</legend><label>gids <input name="gids" /></label> <button type="button" onclick="act_isImportExcelGID()">isImportExcelGID</button></fieldset>
<fieldset id="p_onImportExcelGID"><legend>onImportExcelGID</legend><label>gids <input name="gids" /></label> <label>sTYPE <input name="sTYPE" /></label> <label>sCtGID <input name="sCtGID" /></label> <button type="button" onclick="act_onImportExcelGID()">onImportExcelGID</button></fieldset>
</div>
<table id="result" border="1"></table>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetInitData() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetInitData"); if (!f.isInitial) f.isInitial = rows[0].ISINITIAL; View.post('<%= Url.Action("GetInitData") %>', f, shown); }
function act_SaveEdit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveEdit"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveEdit") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); if (!f.gids) f.gids = rows.map(function (r) { return r.GID; }).join(","); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_onImportExcelData() { var f = View.read("p_onImportExcelData"); f.condition = View.condition("search"); View.post('<%= Url.Action("onImportExcelData") %>', f, query); }
function act_isImportExcelGID() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_isImportExcelGID"); if (!f.gids) f.gids = rows.map(function (r) { return r.GID; }).join(","); View.post('<%= Url.Action("isImportExcelGID") %>', f, query); }
function act_onImportExcelGID() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onImportExcelGID"); if (!f.gids) f.gids = rows.map(function (r) { return r.GID; }).join(","); View.post('<%= Url.Action("onImportExcelGID") %>', f, query); }
query();
</script>
</asp:Content>
