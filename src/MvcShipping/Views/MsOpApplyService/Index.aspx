<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpApplyService - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpApplyService - Index</h2>

<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>OPFIELD <input name="OPFIELD" /></label>
<label>STATUS <input name="STATUS" /></label>
</div><div id="qargs">
<label>BsNo <input name="BsNo" value="<%: Request["BsNo"] ?? "" %>" /></label>
<label>OPField <input name="OPField" value="<%: Request["OPField"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetViewData"><legend>GetViewData</legend><label>handle <input name="handle" /></label> <label>BsNo <input name="BsNo" /></label> <button type="button" onclick="act_GetViewData()">GetViewData</button></fieldset>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)) + "&BsNo=" + encodeURIComponent(row.BSNO) + "&OPField=" + encodeURIComponent(row.OPFIELD); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetViewData() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetViewData"); if (!f.BsNo) f.BsNo = rows[0].BSNO; View.post('<%= Url.Action("GetViewData") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
query();
</script>
</asp:Content>
