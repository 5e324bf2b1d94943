<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptChInvTotal - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptChInvTotal - Index</h2>

<div id="search">
<!-- the bills' lists (BsListData, CustListData) read V_OP_BILL as B: the condition names its columns so -->
<label>B.ETD &gt;= <input name="B.ETD" data-op="&gt;=" /></label>
<label>B.ETD &lt;= <input name="B.ETD" data-op="&lt;=" /></label>
<label>B.CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<label>B.MBLNO <input name="B.MBLNO" /></label>
</div>
<div id="inv">
<!-- the invoices (ch_fee_invoice as i: InvListData, BsListData; SumListData sums the invoices by this condition alone) -->
<label>i.INVOICENO <input name="i.INVOICENO" /></label>
<label>i.INVOICEMAKETIME &gt;= <input name="i.INVOICEMAKETIME" data-op="&gt;=" /></label>
<label>i.INVOICEMAKETIME &lt;= <input name="i.INVOICEMAKETIME" data-op="&lt;=" /></label>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_BsListData"><legend>BsListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_BsListData()">BsListData</button></fieldset>
<fieldset id="p_InvListData"><legend>InvListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_InvListData()">InvListData</button></fieldset>
<span id="p_GetSqlStr"><button type="button" onclick="act_GetSqlStr()">GetSqlStr</button></span>
<fieldset id="p_CustListData"><legend>CustListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_CustListData()">CustListData</button></fieldset>
<span id="p_SumListData"><button type="button" onclick="act_SumListData()">SumListData</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof (a.Data || a.data) === "string") View.say(a.Data || a.data); else View.table("res", View.found(a)); }
function both() { return [View.condition("search"), View.condition("inv")].filter(function (c) { return c; }).join(" and "); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_BsListData() { var f = View.read("p_BsListData"); f.start = 0; f.limit = 1000; f.condition = both(); f.sort = ""; View.post('<%= Url.Action("BsListData") %>', f, shown); }
function act_InvListData() { var f = View.read("p_InvListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("inv"); f.sort = ""; View.post('<%= Url.Action("InvListData") %>', f, shown); }
function act_GetSqlStr() { var f = View.read("p_GetSqlStr"); f.condition = both(); View.post('<%= Url.Action("GetSqlStr") %>', f, shown); }
function act_CustListData() { var f = View.read("p_CustListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("CustListData") %>', f, shown); }
function act_SumListData() { var f = View.read("p_SumListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("inv"); f.sort = ""; View.post('<%= Url.Action("SumListData") %>', f, shown); }
</script>
</asp:Content>
