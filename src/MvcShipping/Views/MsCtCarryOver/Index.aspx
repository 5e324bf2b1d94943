<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtCarryOver - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtCarryOver - Index</h2>

<div id="search">
<label>STARTGID <input name="STARTGID" /></label>
<label>ACCDAY <input name="ACCDAY" data-op="=" /></label>
<label>YEAR <input name="YEAR" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_onCARRYClick"><legend>onCARRYClick</legend><label>ACCDAY <input name="ACCDAY" /></label> <label>ISCARRY <input name="ISCARRY" /></label> <button type="button" onclick="act_onCARRYClick()">onCARRYClick</button></fieldset>
<fieldset id="p_onRETURNClick"><legend>onRETURNClick</legend><label>ACCDAY <input name="ACCDAY" /></label> <button type="button" onclick="act_onRETURNClick()">onRETURNClick</button></fieldset>
<fieldset id="p_onIsCARRY"><legend>onIsCARRY</legend><label>gid <input name="gid" /></label> <label>voudate <input name="voudate" /></label> <label>tablename <input name="tablename" /></label> <button type="button" onclick="act_onIsCARRY()">onIsCARRY</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_onCARRYClick() { var f = View.read("p_onCARRYClick"), rows = f.ACCDAY ? [{ ISCARRY: "1" }] : View.need("grid"); if (!rows) return; if (!f.ACCDAY) f.ACCDAY = rows[0].ACCDAY; if (!f.ISCARRY) f.ISCARRY = rows[0].ISCARRY; View.post('<%= Url.Action("onCARRYClick") %>', f, query); }
function act_onRETURNClick() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onRETURNClick"); if (!f.ACCDAY) f.ACCDAY = View.text(rows[0].ACCDAY).substring(0, 10); View.post('<%= Url.Action("onRETURNClick") %>', f, query); }
function act_onIsCARRY() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onIsCARRY"); if (!f.gid) f.gid = rows[0].GID; View.post('<%= Url.Action("onIsCARRY") %>', f, query); }
query();
</script>
</asp:Content>
