<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WMSPrice - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>WMSPrice - Index</h2>

<div id="search">
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="r_grid"></table>
<button type="button" onclick="View.picker('CUSTOMERNAME', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选择 CUSTOMERNAME</button>
<button type="button" onclick="View.addFormRow('grid', 'r_grid', { GID: '*' })">新行</button><button type="button" onclick="View.setRow('grid', 'r_grid')">改行</button>
<table id="result" border="1"></table>
<div id="actions">
<span id="p_SaveList"><button type="button" onclick="act_SaveList()">SaveList</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
// A rate's row form: a new rate (GID *, SaveList gives it its own) and a changed one are saved with SaveList as the chosen rows.
View.rowForm("grid", "r_grid", ["CUSTOMERNAME", "PRICEDATE", "PRICE_PAY", "PRICE_RECV", "remark"]);
function keyOf(row) { return View.key("GID", row.GID); }
function act_SaveList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveList"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("SaveList") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("Delete") %>', f, query); }
query();
</script>
</asp:Content>
