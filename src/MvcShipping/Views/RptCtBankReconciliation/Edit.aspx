<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCtBankReconciliation - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCtBankReconciliation - Edit</h2>

<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<div id="search">
<label>ITEM1 <input name="ITEM1" /></label>
<label>AMOUNT1 <input name="AMOUNT1" /></label>
<label>LINENUM1 <input name="LINENUM1" /></label>
</div><div id="qargs">
<label>sACCGID <input name="sACCGID" value="<%: Request["sACCGID"] ?? "" %>" /></label>
<label>sFCYNO <input name="sFCYNO" value="<%: Request["sFCYNO"] ?? "" %>" /></label>
<label>sVOUDATE <input name="sVOUDATE" value="<%: Request["sVOUDATE"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><label>sACCGID <input name="sACCGID" /></label> <label>sFCYNO <input name="sFCYNO" /></label> <label>sVOUDATE <input name="sVOUDATE" /></label> <label>sTYPE <input name="sTYPE" /></label> <button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
query();
</script>
</asp:Content>
