<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoSaleProfitShareSet - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoSaleProfitShareSet - Index</h2>

<div id="search">
<label>PLANNAME <input name="PLANNAME" /></label>
<label>ISSTOPMONTH <input name="ISSTOPMONTH" /></label>
<label>POORDAY <input name="POORDAY" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_GetSaleProfitDetailDataList"><button type="button" onclick="act_GetSaleProfitDetailDataList()">GetSaleProfitDetailDataList</button></span>
<span id="p_DeleteSaleProfitDetail"><button type="button" onclick="act_DeleteSaleProfitDetail()">DeleteSaleProfitDetail</button></span>
<span id="p_GetSaleProfitLxDataList"><button type="button" onclick="act_GetSaleProfitLxDataList()">GetSaleProfitLxDataList</button></span>
<span id="p_DeleteSaleProfitLx"><button type="button" onclick="act_DeleteSaleProfitLx()">DeleteSaleProfitLx</button></span>
<span id="p_GetSaleProfitSetDataList"><button type="button" onclick="act_GetSaleProfitSetDataList()">GetSaleProfitSetDataList</button></span>
<span id="p_DeleteSaleProfitSet"><button type="button" onclick="act_DeleteSaleProfitSet()">DeleteSaleProfitSet</button></span>
<span id="p_SaveSaleProfitSet"><button type="button" onclick="act_SaveSaleProfitSet()">SaveSaleProfitSet</button></span>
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
function act_GetSaleProfitDetailDataList() { var f = View.read("p_GetSaleProfitDetailDataList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetSaleProfitDetailDataList") %>', f, shown); }
function act_DeleteSaleProfitDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteSaleProfitDetail?")) return; var f = View.read("p_DeleteSaleProfitDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteSaleProfitDetail") %>', f, query); }
function act_GetSaleProfitLxDataList() { var f = View.read("p_GetSaleProfitLxDataList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetSaleProfitLxDataList") %>', f, shown); }
function act_DeleteSaleProfitLx() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteSaleProfitLx?")) return; var f = View.read("p_DeleteSaleProfitLx"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteSaleProfitLx") %>', f, query); }
function act_GetSaleProfitSetDataList() { var f = View.read("p_GetSaleProfitSetDataList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetSaleProfitSetDataList") %>', f, shown); }
function act_DeleteSaleProfitSet() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteSaleProfitSet?")) return; var f = View.read("p_DeleteSaleProfitSet"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteSaleProfitSet") %>', f, query); }
function act_SaveSaleProfitSet() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveSaleProfitSet"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveSaleProfitSet") %>', f, query); }
query();
</script>
</asp:Content>
