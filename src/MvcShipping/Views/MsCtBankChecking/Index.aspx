<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtBankChecking - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtBankChecking - Index</h2>

<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>ACCGID <input id="f_ACCGID" name="ACCGID" data-op="=" /></label> <button type="button" onclick="View.picker('ACCGID', '<%= Url.Action("GetCwAccitems", "BasicDataRef", new { area = "CommMng" }) %>', { condition: 'DETAILED=1' }, { ACCGID: 'GID' })">选 ACCGID</button>
<label>FCYNO <input name="FCYNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<h3>GetDataListStatement</h3><table id="t_statement" border="1"></table>
<div id="actions">
<span id="p_GetDataListStatement"><button type="button" onclick="act_GetDataListStatement()">GetDataListStatement</button></span>
<span id="p_GetDataStatement"><button type="button" onclick="act_GetDataStatement()">GetDataStatement</button></span>
<fieldset id="p_onAutoClick"><legend>onAutoClick</legend><label>sVOUDATE <input name="sVOUDATE" /></label> <label>sVOUDATEend <input name="sVOUDATEend" /></label> <label>sDaysOf <input name="sDaysOf" value="0" /></label> <label>sCbSETTLETYPE <input name="sCbSETTLETYPE" value="0" /></label> <label>sCbBILLNO <input name="sCbBILLNO" value="0" /></label> <label>sCbVOUDATE <input name="sCbVOUDATE" value="0" /></label> <button type="button" onclick="act_onAutoClick()">onAutoClick</button></fieldset>
<fieldset id="p_onAddClick"><legend>onAddClick</legend><label>sVOUDATE <input name="sVOUDATE" /></label> <button type="button" onclick="act_onAddClick()">onAddClick</button></fieldset>
<fieldset id="p_Delete"><legend>Delete</legend><label>sCbVOUDATE <input name="sCbVOUDATE" value="0" /></label> <label>sql <input name="sql" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataListStatement() { var f = { start: 0, limit: 1000, sort: "", condition: View.condition("search") }; View.fetch('<%= Url.Action("GetDataListStatement") %>', f, function (a) { View.table("t_statement", View.found(a)); }); }
function act_GetDataStatement() { var rows = View.need("t_statement"); if (!rows) return; View.post('<%= Url.Action("GetDataStatement") %>', { handle: "edit", condition: View.key("GID", rows[0].GID) }, shown); }
// The journal's chosen entries (the list) and the bank statement's (its list below), of the searched account.
function pair() { var j = View.chosen("grid"), s = View.chosen("t_statement"); if (!j.length || !s.length) { alert("请选择记录"); return null; } return { gidJ: View.cols(j, "GID"), gidS: View.cols(s, "GID"), sACCGID: j[0].ACCGID, day: String(s[0].VOUDATE).substring(0, 10) }; }
function act_onAutoClick() { var f = View.read("p_onAutoClick"); f.sACCGID = document.getElementById("f_ACCGID").value; if (!f.sACCGID) { alert("ACCGID?"); return; } View.post('<%= Url.Action("onAutoClick") %>', f, function () { query(); act_GetDataListStatement(); }); }
function act_onAddClick() { var p = pair(); if (!p) return; var f = View.read("p_onAddClick"); View.post('<%= Url.Action("onAddClick") %>', { gidJ: p.gidJ, gidS: p.gidS, sACCGID: p.sACCGID, sVOUDATE: f.sVOUDATE || p.day }, function () { query(); act_GetDataListStatement(); }); }
function act_Delete() { var p = pair(); if (!p) return; if (!confirm("Delete?")) return; var f = View.all("p_Delete"); View.post('<%= Url.Action("Delete") %>', { gidJ: p.gidJ, gidS: p.gidS, sql: f.sql, sCbVOUDATE: f.sCbVOUDATE, sACCGID: p.sACCGID }, function () { query(); act_GetDataListStatement(); }); }
query(); act_GetDataListStatement();
</script>
</asp:Content>
