<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptNoTotalZl - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptNoTotalZl - Index</h2>

<div id="search">
<!-- the reports' lists read V_OP_BILL as B: the condition names its columns so -->
<label>B.ETD &gt;= <input name="B.ETD" data-op="&gt;=" /></label>
<label>B.ETD &lt;= <input name="B.ETD" data-op="&lt;=" /></label>
<label>B.CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<label>B.MBLNO <input name="B.MBLNO" /></label>
</div>
<div id="views">
<button type="button" onclick="openView('ZlSet', '<%= Url.Action("ZlSet") %>')">ZlSet</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_SaleListData"><legend>SaleListData</legend><label>printstr <input name="printstr" /></label> <label>strdate (the bill's date that its age counts from: ETD, OPDATE, BSDATE) <input name="strdate" value="ETD" /></label> <button type="button" onclick="act_SaleListData()">SaleListData</button></fieldset>
<fieldset id="p_CustListData"><legend>CustListData</legend><label>printstr <input name="printstr" /></label> <label>strdate (the bill's date that its age counts from: ETD, OPDATE, BSDATE) <input name="strdate" value="ETD" /></label> <button type="button" onclick="act_CustListData()">CustListData</button></fieldset>
<fieldset id="p_SaleCustListData"><legend>SaleCustListData</legend><label>printstr <input name="printstr" /></label> <label>strdate (the bill's date that its age counts from: ETD, OPDATE, BSDATE) <input name="strdate" value="ETD" /></label> <button type="button" onclick="act_SaleCustListData()">SaleCustListData</button></fieldset>
<fieldset id="p_SumListData"><legend>SumListData</legend><label>strdate (the bill's date that its age counts from: ETD, OPDATE, BSDATE) <input name="strdate" value="ETD" /></label> <button type="button" onclick="act_SumListData()">SumListData</button></fieldset>
<span id="p_GetZlSet"><button type="button" onclick="act_GetZlSet()">GetZlSet</button></span>
<span id="p_SaveZlSet"><button type="button" onclick="act_SaveZlSet()">SaveZlSet (ZlSet)</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof (a.Data || a.data) === "string") View.say(a.Data || a.data); else View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
function act_SaleListData() { var f = View.read("p_SaleListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("SaleListData") %>', f, shown); }
function act_CustListData() { var f = View.read("p_CustListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("CustListData") %>', f, shown); }
function act_SaleCustListData() { var f = View.read("p_SaleCustListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("SaleCustListData") %>', f, shown); }
function act_SumListData() { var f = View.read("p_SumListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("SumListData") %>', f, shown); }
function act_GetZlSet() { var f = View.read("p_GetZlSet"); View.post('<%= Url.Action("GetZlSet") %>', f, shown); }
function act_SaveZlSet() { location.href = '<%= Url.Action("ZlSet") %>'; }
</script>
</asp:Content>
