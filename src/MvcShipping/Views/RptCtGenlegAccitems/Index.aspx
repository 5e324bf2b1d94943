<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCtGenlegAccitems - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCtGenlegAccitems - Index</h2>

<div id="search">
<label>YEAR <input name="YEAR" /></label>
<label>MONTH <input name="MONTH" /></label>
<label>DAY <input name="DAY" /></label>
</div><div id="qargs">
<label>sVOUDATE <input name="sVOUDATE" value="<%: Request["sVOUDATE"] ?? "" %>" /></label>
<label>sACCID <input name="sACCID" value="<%: Request["sACCID"] ?? "" %>" /></label>
<label>sCURRENCY <input name="sCURRENCY" value="<%: Request["sCURRENCY"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><label>sVOUDATE <input name="sVOUDATE" /></label> <label>sACCID <input name="sACCID" /></label> <label>sCURRENCY <input name="sCURRENCY" /></label> <label>sTYPE <input name="sTYPE" /></label> <button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
query();
</script>
</asp:Content>
