<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptOpReceipt - RptOpReceiptIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptOpReceipt - RptOpReceiptIndex</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_Delete_Main"><legend>Delete_Main</legend><label>gids <input name="gids" /></label> <button type="button" onclick="act_Delete_Main()">Delete_Main</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_Delete_Main() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete_Main?")) return; var f = View.read("p_Delete_Main"); if (!f.gids) f.gids = rows.map(function (r) { return r.GID; }).join(","); View.post('<%= Url.Action("Delete_Main") %>', f, query); }
query();
</script>
</asp:Content>
