<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="CRM_QUOTATION_CARRIER - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>CRM_QUOTATION_CARRIER - Index</h2>

<div id="search">
<label>BLTYPE <input name="BLTYPE" /></label>
<label>BLSTATUS <input name="BLSTATUS" /></label>
</div><div id="qargs">
<label>load <input name="load" value="<%: Request["load"] ?? "" %>" /></label>
<label>BLTYPE <input name="BLTYPE" value="<%: Request["BLTYPE"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_SaveChild"><legend>SaveChild</legend><label>opstatus <input name="opstatus" /></label> <label>parentgid <input name="parentgid" /></label> <label>DetailBody <input name="DetailBody" /></label> <label>DetailDelBody <input name="DetailDelBody" /></label> <button type="button" onclick="act_SaveChild()">SaveChild</button></fieldset>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_GetDetailList"><button type="button" onclick="act_GetDetailList()">GetDetailList</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)) + "&BLTYPE=" + encodeURIComponent(View.read("qargs").BLTYPE || ""); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_SaveChild() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveChild"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveChild") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_GetDetailList() { var f = View.read("p_GetDetailList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDetailList") %>', f, shown); }
query();
</script>
</asp:Content>
