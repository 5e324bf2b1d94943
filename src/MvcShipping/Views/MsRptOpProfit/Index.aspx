<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptOpProfit - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptOpProfit - Index</h2>

<div id="search">
<label>ETD 从 <input name="B.ETD" data-op=">=" placeholder="2026-01-01" /></label>
<label>ETD 到 <input name="B.ETD" data-op="<=" placeholder="2026-12-31" /></label>
<label>OPDATE 从 <input name="B.OPDATE" data-op=">=" /></label>
<label>OPDATE 到 <input name="B.OPDATE" data-op="<=" /></label>
<label>ACCDATE (会计期间) <input name="B.ACCDATE" data-op="=" placeholder="2026-12" /></label>
<label>BSNO <input name="B.BSNO" /></label>
<label>MBLNO <input name="B.MBLNO" /></label>
<label>CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<label>SALE <input name="B.SALE" /></label>
<label>OP <input name="B.OP" /></label>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_BsListData"><legend>BsListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_BsListData()">BsListData</button></fieldset>
<fieldset id="p_CustListData"><legend>CustListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_CustListData()">CustListData</button></fieldset>
<fieldset id="p_SaleListData"><legend>SaleListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_SaleListData()">SaleListData</button></fieldset>
<fieldset id="p_DeptListData"><legend>DeptListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_DeptListData()">DeptListData</button></fieldset>
<fieldset id="p_OpListData"><legend>OpListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_OpListData()">OpListData</button></fieldset>
<fieldset id="p_BsSourceListData"><legend>BsSourceListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_BsSourceListData()">BsSourceListData</button></fieldset>
<fieldset id="p_BsSourceDetailListData"><legend>BsSourceDetailListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_BsSourceDetailListData()">BsSourceDetailListData</button></fieldset>
<fieldset id="p_SumListData"><legend>SumListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_SumListData()">SumListData</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_BsListData() { var f = View.read("p_BsListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("BsListData") %>', f, shown); }
function act_CustListData() { var f = View.read("p_CustListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("CustListData") %>', f, shown); }
function act_SaleListData() { var f = View.read("p_SaleListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("SaleListData") %>', f, shown); }
function act_DeptListData() { var f = View.read("p_DeptListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("DeptListData") %>', f, shown); }
function act_OpListData() { var f = View.read("p_OpListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("OpListData") %>', f, shown); }
function act_BsSourceListData() { var f = View.read("p_BsSourceListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("BsSourceListData") %>', f, shown); }
function act_BsSourceDetailListData() { var f = View.read("p_BsSourceDetailListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("BsSourceDetailListData") %>', f, shown); }
function act_SumListData() { var f = View.read("p_SumListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("SumListData") %>', f, shown); }
</script>
</asp:Content>
