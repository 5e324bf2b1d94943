<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSysReportRangeSet - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSysReportRangeSet - Edit</h2>

<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<div id="search">
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetUseReportList"><legend>GetUseReportList</legend><label>userid <input name="userid" /></label> <button type="button" onclick="act_GetUseReportList()">GetUseReportList</button></fieldset>
<fieldset id="p_SetRptUseClick"><legend>SetRptUseClick</legend><label>type <input name="type" /></label> <label>userid <input name="userid" /></label> <button type="button" onclick="act_SetRptUseClick()">SetRptUseClick</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetUseReportList() { var f = View.read("p_GetUseReportList"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetUseReportList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function act_SetRptUseClick() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SetRptUseClick"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SetRptUseClick") %>', f, shown); }
</script>
</asp:Content>
