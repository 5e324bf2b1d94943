<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptCwFunds - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptCwFunds - Index</h2>

<div id="search">
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_ListData"><legend>ListData</legend><label>startdate <input name="startdate" /></label> <label>account <input name="account" /></label> <label>printstr <input name="printstr" /></label> <button type="button" onclick="act_ListData()">ListData</button></fieldset>
<fieldset id="p_SumListData"><legend>SumListData</legend><label>nocondition <input name="nocondition" /></label> <button type="button" onclick="act_SumListData()">SumListData</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_ListData() { var f = View.read("p_ListData"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("ListData") %>', f, shown); }
function act_SumListData() { var f = View.read("p_SumListData"); f.condition = View.condition("search"); View.post('<%= Url.Action("SumListData") %>', f, shown); }
</script>
</asp:Content>
