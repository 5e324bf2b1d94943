<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn - FenList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn - FenList (分单)</h2>
<table id="fields"></table>
<h3>The master's house bills (GetFenList)</h3><div>
<button type="button" onclick="load_fen()">GetFenList</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add&BLTYPE=' + encodeURIComponent('国内分单')">新增 国内分单</button>
</div><table id="t_fen" border="1"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen master bill's (国内主单) house bills: the 国内分单 bills that carry its MBLNO (its Save writes the master's MBLNO
// into the house bill of its HBLNO). A double click opens one on the Edit; a new house bill is made there and joins
// a master when the master is saved with its HBLNO.
var master = null;
View.form("fields", ["BSNO", "BLTYPE", "MBLNO", "HBLNO", "CUSTOMERNAME"]);
function openBill(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", row.BSNO)) + "&BLTYPE=" + encodeURIComponent(row.BLTYPE || ""); }
function load_fen() { if (master) View.load("t_fen", '<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: master.MBLNO ? "B.BLTYPE='国内分单' and " + View.key("B.MBLNO", master.MBLNO) : "1=0" }); }
document.getElementById("t_fen").onopen = openBill;
View.post('<%= Url.Action("GetData") %>', { handle: View.query("handle") || "add", condition: View.query("condition") }, function (r) { master = View.record(r); View.fill("fields", master); load_fen(); });
</script>
</asp:Content>
