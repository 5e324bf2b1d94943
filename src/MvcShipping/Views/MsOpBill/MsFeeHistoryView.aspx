<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBill - MsFeeHistoryView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBill - MsFeeHistoryView</h2>

<div id="search">
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<div id="views">
<button type="button" onclick="openView('MsOpFeeView', '<%= Url.Action("MsOpFeeView") %>')">MsOpFeeView</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetBLListData"><button type="button" onclick="act_GetBLListData()">GetBLListData</button></span>
<span id="p_GetBLData"><button type="button" onclick="act_GetBLData()">GetBLData</button></span>
<fieldset id="p_GetFeeDoList"><legend>GetFeeDoList</legend><label>dotype <input name="dotype" /></label> <button type="button" onclick="act_GetFeeDoList()">GetFeeDoList</button></fieldset>
<span id="p_GetInvHXFeeDoList"><button type="button" onclick="act_GetInvHXFeeDoList()">GetInvHXFeeDoList</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
function act_GetBLListData() { var f = View.read("p_GetBLListData"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetBLListData") %>', f, shown); }
function act_GetBLData() { var f = View.read("p_GetBLData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBLData") %>', f, shown); }
function act_GetFeeDoList() { var f = View.read("p_GetFeeDoList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetFeeDoList") %>', f, shown); }
function act_GetInvHXFeeDoList() { var f = View.read("p_GetInvHXFeeDoList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetInvHXFeeDoList") %>', f, shown); }
</script>
</asp:Content>
