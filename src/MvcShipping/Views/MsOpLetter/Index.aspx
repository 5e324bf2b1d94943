<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpLetter - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpLetter - Index</h2>

<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>HEAD_TO <input name="HEAD_TO" /></label>
<label>HEAD_ATTN <input name="HEAD_ATTN" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<div id="views">
<button type="button" onclick="openView('PcLSEdit', '<%= Url.Action("PcLSEdit") %>')">PcLSEdit</button>
<button type="button" onclick="openView('YardEdit', '<%= Url.Action("YardEdit") %>')">YardEdit</button>
<button type="button" onclick="openView('TruckEdit', '<%= Url.Action("TruckEdit") %>')">TruckEdit</button>
<button type="button" onclick="openView('TruckView', '<%= Url.Action("TruckView") %>')">TruckView</button>
<button type="button" onclick="openView('TruckLSEdit', '<%= Url.Action("TruckLSEdit") %>')">TruckLSEdit</button>
<button type="button" onclick="openView('SurEdit', '<%= Url.Action("SurEdit") %>')">SurEdit</button>
<button type="button" onclick="openView('ChangeEdit', '<%= Url.Action("ChangeEdit") %>')">ChangeEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
</div>
<script type="text/javascript">
function keyOf(row) { return View.key("LE_ID", row.LE_ID); }
// The letters listed on opening and by the search box (GetListData); a row is chosen for the views above.
function query() { View.fetch('<%= Url.Action("GetListData") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
// A double click opens the letter in the form of its kind (LETTERNAME, as each Save names it).
var forms = { "派车通知": '<%= Url.Action("TruckEdit") %>', "入货通知": '<%= Url.Action("YardEdit") %>', "电放保函": '<%= Url.Action("SurEdit") %>', "更改通知": '<%= Url.Action("ChangeEdit") %>' };
function openRow(row) { if (forms[row.LETTERNAME]) location.href = forms[row.LETTERNAME] + "?handle=edit&condition=" + encodeURIComponent(keyOf(row)); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&le_id=" + encodeURIComponent(rows[0].LE_ID) : "?handle=add"); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
query();
</script>
</asp:Content>
