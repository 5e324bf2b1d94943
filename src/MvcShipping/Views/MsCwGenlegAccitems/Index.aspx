<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwGenlegAccitems - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwGenlegAccitems - Index</h2>

<div id="search">
<label>YEAR <input name="YEAR" /></label>
<label>MONTH <input name="MONTH" /></label>
<label>LINKGID <input name="LINKGID" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<fieldset id="p_GetDataListCA"><legend>GetDataListCA</legend><label>PACCGID <input name="PACCGID" /></label> <button type="button" onclick="act_GetDataListCA()">GetDataListCA</button></fieldset>
<span id="p_SaveRow"><button type="button" onclick="act_SaveRow()">SaveRow</button></span>
<span id="p_GetDataListHJ"><button type="button" onclick="act_GetDataListHJ()">GetDataListHJ</button></span>
<span id="p_GetDataEdit"><button type="button" onclick="act_GetDataEdit()">GetDataEdit</button></span>
<span id="p_SaveEdit"><button type="button" onclick="act_SaveEdit()">SaveEdit</button></span>
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
<fieldset id="p_GetISENABLE"><legend>GetISENABLE</legend><label>ISENABLE <input name="ISENABLE" /></label> <button type="button" onclick="act_GetISENABLE()">GetISENABLE</button></fieldset>
<fieldset id="p_setISENABLE"><legend>setISENABLE</legend><label>ISENABLE <input name="ISENABLE" /></label> <button type="button" onclick="act_setISENABLE()">setISENABLE</button></fieldset>
<fieldset id="p_setSTARTMONTH"><legend>setSTARTMONTH</legend><label>isSTART <input name="isSTART" /></label> <label>STARTMONTH <input name="STARTMONTH" /></label> <button type="button" onclick="act_setSTARTMONTH()">setSTARTMONTH</button></fieldset>
<fieldset id="p_GetSTARTMONTH"><legend>GetSTARTMONTH</legend><label>STARTGID <input name="STARTGID" /></label> <button type="button" onclick="act_GetSTARTMONTH()">GetSTARTMONTH</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataListCA() { var f = View.read("p_GetDataListCA"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListCA") %>', f, shown); }
function act_SaveRow() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveRow"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveRow") %>', f, query); }
function act_GetDataListHJ() { var f = View.read("p_GetDataListHJ"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListHJ") %>', f, shown); }
function act_GetDataEdit() { var f = View.read("p_GetDataEdit"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataEdit") %>', f, shown); }
function act_SaveEdit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveEdit"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveEdit") %>', f, query); }
function act_DeleteDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.dataER = JSON.stringify(rows[0]); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, query); }
function act_GetISENABLE() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetISENABLE"); if (!f.ISENABLE) f.ISENABLE = rows[0].ISENABLE; View.post('<%= Url.Action("GetISENABLE") %>', f, shown); }
function act_setISENABLE() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_setISENABLE"); if (!f.ISENABLE) f.ISENABLE = rows[0].ISENABLE; View.post('<%= Url.Action("setISENABLE") %>', f, query); }
function act_setSTARTMONTH() { var f = View.read("p_setSTARTMONTH"); View.post('<%= Url.Action("setSTARTMONTH") %>', f, query); }
function act_GetSTARTMONTH() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetSTARTMONTH"); if (!f.STARTGID) f.STARTGID = rows[0].STARTGID; View.post('<%= Url.Action("GetSTARTMONTH") %>', f, shown); }
query();
</script>
</asp:Content>
