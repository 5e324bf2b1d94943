<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsZenmerioFee - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsZenmerioFee - Edit</h2>

<p><a href="<%= Url.Action("HistryIndex") %>">HistryIndex</a></p>
<div id="search">
<label>MBLNO <input name="MBLNO" /></label> <label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="act_GetBLListData()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<div id="views">
<button type="button" onclick="openView('AmendEdit', '<%= Url.Action("AmendEdit") %>')">AmendEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetBLListData"><button type="button" onclick="act_GetBLListData()">GetBLListData</button></span>
<span id="p_GetBLData"><button type="button" onclick="act_GetBLData()">GetBLData</button></span>
<span id="p_GetCtnUnitList"><button type="button" onclick="act_GetCtnUnitList()">GetCtnUnitList</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
// A bill's row opens its fees (MsChFee), receivable; the fee screen's type box turns to payable (2).
function openRow(row) { location.href = '<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=' + encodeURIComponent(row.BSNO) + '&optype=op_Zenmerio&type=1'; }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
function act_GetBLListData() { var f = View.read("p_GetBLListData"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetBLListData") %>', f, function (a) { View.table("grid", View.found(a)); }); }
act_GetBLListData();
function act_GetBLData() { var f = View.read("p_GetBLData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBLData") %>', f, shown); }
function act_GetCtnUnitList() { var f = View.read("p_GetCtnUnitList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCtnUnitList") %>', f, shown); }
</script>
</asp:Content>
