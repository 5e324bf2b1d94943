<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBulk - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBulk - Index</h2>

<div id="search">
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<!-- A bill's truck and train lines are saved, audited and deleted in its Edit; the stations' stock (StationKc) opens a station's movements (StationKcDetail), whose corrections are made in StationKcModify. -->
<button type="button" onclick="openView('HistryFeeIndex', '<%= Url.Action("HistryFeeIndex") %>')">HistryFeeIndex</button>
<button type="button" onclick="openView('StationKc', '<%= Url.Action("StationKc") %>')">StationKc</button>
<button type="button" onclick="openView('ApplyFeeView', '<%= Url.Action("ApplyFeeView") %>')">ApplyFeeView</button>
<button type="button" onclick="openView('ReceiptEdit', '<%= Url.Action("ReceiptEdit") %>')">ReceiptEdit</button>
<button type="button" onclick="openView('PiLiangFeeEdit', '<%= Url.Action("PiLiangFeeEdit") %>')">PiLiangFeeEdit</button>
<button type="button" onclick="openView('FeeAmendEdit', '<%= Url.Action("FeeAmendEdit") %>')">FeeAmendEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
// GetDataListStr answers the list's query as text (rows: a string), shown as it comes.
function shown(a) { var r = View.found(a); View.table("res", r.length ? r : [a]); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("BSNO", row.BSNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
// A view opens with the first chosen bill (PiLiangFeeEdit with all the chosen ones, bsnos); StationKc needs none.
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&bsno=" + encodeURIComponent(rows[0].BSNO) + "&bsnos=" + encodeURIComponent(View.cols(rows, "BSNO")) : "?handle=add"); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
query();
</script>
</asp:Content>
