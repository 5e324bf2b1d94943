<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - FenList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - FenList</h2>

<table id="bill" border="1"></table>
<button type="button" onclick="addFen()">新增分单 (Edit)</button>
<button type="button" onclick="openFen()">编辑分单 (FenEdit)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>分单 (GetDataList by MASTERNO)</h3><table id="grid" border="1"></table>
<script type="text/javascript">
// The chosen master bill's house bills: the bills whose MASTERNO is its BSNO (the master itself, whose MASTERNO is its own BSNO, left out).
// A new one is made in Edit under the master (its MASTERNO from the address); a double click or 编辑分单 opens one in FenEdit.
var bsno = View.query("bsno"), loaded = null;
function query() { View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("MASTERNO", bsno) + " and BSNO<>'" + bsno.replace(/'/g, "''") + "'" }, function (a) { View.table("grid", View.found(a)); }); }
function addFen() { if (bsno) location.href = '<%= Url.Action("Edit") %>?handle=add&masterno=' + encodeURIComponent(bsno); else View.say("请在列表中选择业务"); }
function openRow(row) { location.href = '<%= Url.Action("FenEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", row.BSNO)) + "&bsno=" + encodeURIComponent(row.BSNO) }
function openFen() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
View.billOpened('<%= Url.Action("GetData") %>', ["BSNO", "CUSTNO", "MBLNO", "CUSTOMERNAME", "TRAINNO", "PLACELOAD", "DESTINATION"], function (bill) {
    loaded = bill;
    query();
});
</script>
</asp:Content>
