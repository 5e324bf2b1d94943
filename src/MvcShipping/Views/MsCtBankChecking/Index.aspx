<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtBankChecking - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtBankChecking - Index</h2>

<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>ACCGID <input name="ACCGID" /></label>
<label>FCYNO <input name="FCYNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStatement"><button type="button" onclick="act_GetDataListStatement()">GetDataListStatement</button></span>
<fieldset id="p_GetDataStatement"><legend>GetDataStatement</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetDataStatement()">GetDataStatement</button></fieldset>
<fieldset id="p_onAutoClick"><legend>onAutoClick</legend><label>sACCGID <input name="sACCGID" /></label> <label>sVOUDATE <input name="sVOUDATE" /></label> <label>sVOUDATEend <input name="sVOUDATEend" /></label> <label>sDaysOf <input name="sDaysOf" /></label> <label>sCbSETTLETYPE <input name="sCbSETTLETYPE" /></label> <label>sCbBILLNO <input name="sCbBILLNO" /></label> <label>sCbVOUDATE <input name="sCbVOUDATE" /></label> <button type="button" onclick="act_onAutoClick()">onAutoClick</button></fieldset>
<fieldset id="p_onAddClick"><legend>onAddClick</legend><label>gidJ <input name="gidJ" /></label> <label>gidS <input name="gidS" /></label> <label>sACCGID <input name="sACCGID" /></label> <label>sVOUDATE <input name="sVOUDATE" /></label> <button type="button" onclick="act_onAddClick()">onAddClick</button></fieldset>
<fieldset id="p_Delete"><legend>Delete</legend><label>gidJ <input name="gidJ" /></label> <label>gidS <input name="gidS" /></label> <label>sql <input name="sql" /></label> <label>sCbVOUDATE <input name="sCbVOUDATE" /></label> <label>sACCGID <input name="sACCGID" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataListStatement() { var f = View.read("p_GetDataListStatement"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStatement") %>', f, shown); }
function act_GetDataStatement() { var f = View.read("p_GetDataStatement"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataStatement") %>', f, shown); }
function act_onAutoClick() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onAutoClick"); if (!f.sVOUDATE) f.sVOUDATE = rows[0].SVOUDATE; View.post('<%= Url.Action("onAutoClick") %>', f, query); }
function act_onAddClick() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onAddClick"); if (!f.gidS) f.gidS = rows.map(function (r) { return r.GID; }).join(","); if (!f.sVOUDATE) f.sVOUDATE = rows[0].SVOUDATE; View.post('<%= Url.Action("onAddClick") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); if (!f.gidS) f.gidS = rows.map(function (r) { return r.GID; }).join(","); View.post('<%= Url.Action("Delete") %>', f, query); }
query();
</script>
</asp:Content>
