<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCtBankJSChecking - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCtBankJSChecking - Index</h2>

<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>ACCGID <input id="f_ACCGID" name="ACCGID" data-op="=" /></label> <button type="button" onclick="View.picker('ACCGID', '<%= Url.Action("GetCwAccitems", "BasicDataRef", new { area = "CommMng" }) %>', { condition: 'DETAILED=1' }, { ACCGID: 'GID' })">选 ACCGID</button>
<label>FCYNO <input id="f_FCYNO" name="FCYNO" data-op="=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="result" border="1"></table>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataList2"><button type="button" onclick="act_GetDataList2()">GetDataList2</button></span>
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><label>sTYPE <select name="sTYPE"><option></option><option>export</option></select></label> <button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
<fieldset id="p_GetDataListStr2"><legend>GetDataListStr2</legend><label>sTYPE <select name="sTYPE"><option></option><option>export</option></select></label> <button type="button" onclick="act_GetDataListStr2()">GetDataListStr2</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof a.data === "string") View.say(a.data); else View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetDataList2() { var f = View.read("p_GetDataList2"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataList2") %>', f, shown); }
function act_GetDataListStr() { var f = View.all("p_GetDataListStr"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataListStr2() { var f = View.all("p_GetDataListStr2"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr2") %>', f, shown); }
View.choice("FCYNO", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "CODENAME", "NAME");
query();
</script>
</asp:Content>
