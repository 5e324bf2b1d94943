<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwVouchersGlInvoiceHeXiao - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwVouchersGlInvoiceHeXiao - Index</h2>

<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>INVNO <input name="INVNO" /></label>
<label>VOUNO <input name="VOUNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListSQL"><button type="button" onclick="act_GetDataListSQL()">GetDataListSQL</button></span>
<fieldset id="p_GetCodeCurrencyList"><legend>GetCodeCurrencyList (选中发票的外币及汇率, 汇率可改)</legend><button type="button" onclick="act_GetCodeCurrencyList()">GetCodeCurrencyList</button><table id="rates" border="1"></table></fieldset>
<fieldset id="p_onIsCwVouchers"><legend>onIsCwVouchers (选中发票)</legend><button type="button" onclick="act_onIsCwVouchers()">onIsCwVouchers</button></fieldset>
<fieldset id="p_onAddCwVouchers"><legend>onAddCwVouchers (选中发票, 外币按上面的汇率)</legend><label>VOUDATE 凭证日期 <input name="VOUDATE" /></label> <label>PREPARED 制单人 <input name="PREPARED" /></label> <button type="button" onclick="act_onAddCwVouchers()">onAddCwVouchers</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof a.Data === "string") View.say(a.Data); else View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetDataListSQL() { var f = View.read("p_GetDataListSQL"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListSQL") %>', f, shown); }
function act_GetCodeCurrencyList() { var rows = View.need("grid"); if (!rows) return; View.post('<%= Url.Action("GetCodeCurrencyList") %>', { strBILLNOs: " and BILLNO in (" + View.cols(rows, "BILLNO", true) + ")" }, function (a) { View.table("rates", View.found(a)); View.editable("rates"); }); }
function act_onIsCwVouchers() { var rows = View.need("grid"); if (!rows) return; var f = { strBILLNOs: View.cols(rows, "BILLNO") }; View.post('<%= Url.Action("onIsCwVouchers") %>', f, function (a) { if (a.Success) View.say("可生成凭证 (" + rows.length + ")"); }); }
function act_onAddCwVouchers() { var rows = View.need("grid"); if (!rows) return; var f = { strBILLNOs: View.cols(rows, "BILLNO") }; f.dataDiv = JSON.stringify(View.read("p_onAddCwVouchers")); f.jsonBody = JSON.stringify([{ CURR: "RMB", FCYEXRATE: "1" }].concat(View.rowsOf("rates"))); View.post('<%= Url.Action("onAddCwVouchers") %>', f, query); }
query();
</script>
</asp:Content>
