<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwVouchersGlInvoiceHeXiao - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwVouchersGlInvoiceHeXiao - Index</h2>

<div id="search">
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListSQL"><button type="button" onclick="act_GetDataListSQL()">GetDataListSQL</button></span>
<fieldset id="p_GetCodeCurrencyList"><legend>GetCodeCurrencyList</legend><label>strBILLNOs <input name="strBILLNOs" /></label> <button type="button" onclick="act_GetCodeCurrencyList()">GetCodeCurrencyList</button></fieldset>
<fieldset id="p_onIsCwVouchers"><legend>onIsCwVouchers</legend><label>strBILLNOs <input name="strBILLNOs" /></label> <button type="button" onclick="act_onIsCwVouchers()">onIsCwVouchers</button></fieldset>
<fieldset id="p_onAddCwVouchers"><legend>onAddCwVouchers</legend><label>strBILLNOs <input name="strBILLNOs" /></label> <button type="button" onclick="act_onAddCwVouchers()">onAddCwVouchers</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetDataListSQL() { var f = View.read("p_GetDataListSQL"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListSQL") %>', f, shown); }
function act_GetCodeCurrencyList() { var f = View.read("p_GetCodeCurrencyList"); View.post('<%= Url.Action("GetCodeCurrencyList") %>', f, shown); }
function act_onIsCwVouchers() { var f = View.read("p_onIsCwVouchers"); View.post('<%= Url.Action("onIsCwVouchers") %>', f, query); }
function act_onAddCwVouchers() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onAddCwVouchers"); f.dataDiv = JSON.stringify(rows[0]); f.jsonBody = JSON.stringify(rows); View.post('<%= Url.Action("onAddCwVouchers") %>', f, query); }
query();
</script>
</asp:Content>
