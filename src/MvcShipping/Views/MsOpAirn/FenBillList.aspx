<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn - FenBillList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn - FenBillList (分单列表)</h2>
<div id="search">
<label>HBLNO <input name="B.HBLNO" /></label>
<label>MBLNO <input name="B.MBLNO" /></label>
<label>CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// Every house bill (国内分单, GetFenList), searched by the boxes; one with an empty MBLNO is in no master yet.
// A double click opens one on the Edit.
function openBill(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", row.BSNO)) + "&BLTYPE=" + encodeURIComponent(row.BLTYPE || ""); }
function query() { var c = View.condition("search"); View.load("grid", '<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: "B.BLTYPE='国内分单'" + (c ? " and " + c : "") }); }
document.getElementById("grid").onopen = openBill;
query();
</script>
</asp:Content>
