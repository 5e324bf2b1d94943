<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptChFeeInvoiceDutyFree - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptChFeeInvoiceDutyFree - Edit</h2>

<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>INVOICENO <input name="INVOICENO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME_i" /></label>
</div><div id="qargs">
<label>ACCDATEbgn <input name="ACCDATEbgn" value="<%: Request["ACCDATEbgn"] ?? "" %>" /></label>
<label>ACCDATEend <input name="ACCDATEend" value="<%: Request["ACCDATEend"] ?? "" %>" /></label>
<label>strCbHSKM <input name="strCbHSKM" value="<%: Request["strCbHSKM"] ?? "" %>" /></label>
<label>strCURRENCY <input name="strCURRENCY" value="<%: Request["strCURRENCY"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
<fieldset id="p_GetDataListSQL"><legend>GetDataListSQL</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_GetDataListSQL()">GetDataListSQL</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataListSQL() { var f = View.read("p_GetDataListSQL"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListSQL") %>', f, shown); }
query();
</script>
</asp:Content>
