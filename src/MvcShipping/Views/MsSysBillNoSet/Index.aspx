<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSysBillNoSet - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSysBillNoSet - Index</h2>

<div id="search">
<label>COMPANYID <input name="COMPANYID" /></label>
<label>OPLBNAME <input name="OPLBNAME" /></label>
<label>RULEBLNO <input name="RULEBLNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_SaveDetail"><button type="button" onclick="act_SaveDetail()">SaveDetail</button></span>
<span id="p_GetBillTypeDataList"><button type="button" onclick="act_GetBillTypeDataList()">GetBillTypeDataList</button></span>
<fieldset id="p_GetBillTypeData"><legend>GetBillTypeData</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetBillTypeData()">GetBillTypeData</button></fieldset>
<fieldset id="p_SaveBillType"><legend>SaveBillType</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveBillType()">SaveBillType</button></fieldset>
<span id="p_DeleteBillType"><button type="button" onclick="act_DeleteBillType()">DeleteBillType</button></span>
<span id="p_SaveBillTypeDetail"><button type="button" onclick="act_SaveBillTypeDetail()">SaveBillTypeDetail</button></span>
<fieldset id="p_DeleteBsNo"><legend>DeleteBsNo</legend><label>custno <input name="custno" /></label> <button type="button" onclick="act_DeleteBsNo()">DeleteBsNo</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_SaveDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveDetail") %>', f, query); }
function act_GetBillTypeDataList() { var f = View.read("p_GetBillTypeDataList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetBillTypeDataList") %>', f, shown); }
function act_GetBillTypeData() { var f = View.read("p_GetBillTypeData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBillTypeData") %>', f, shown); }
function act_SaveBillType() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveBillType"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveBillType") %>', f, query); }
function act_DeleteBillType() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteBillType?")) return; var f = View.read("p_DeleteBillType"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteBillType") %>', f, query); }
function act_SaveBillTypeDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveBillTypeDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveBillTypeDetail") %>', f, query); }
function act_DeleteBsNo() { if (!confirm("DeleteBsNo?")) return; var f = View.read("p_DeleteBsNo"); View.post('<%= Url.Action("DeleteBsNo") %>', f, query); }
query();
</script>
</asp:Content>
