<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn - HistryBillIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn - HistryBillIndex (历史业务)</h2>
<div id="search">
<label>CUSTOMERNAME <input name="B.CUSTOMERNAME" data-op="=" id="q_CUSTOMERNAME" /></label>
<label>MBLNO <input name="B.MBLNO" /></label>
<label>BLTYPE <input name="B.BLTYPE" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// The customer's bills (GetDataList), the chosen bill's customer to start with; a double click opens one on the Edit.
function openBill(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", row.BSNO)) + "&BLTYPE=" + encodeURIComponent(row.BLTYPE || ""); }
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }); }
document.getElementById("grid").onopen = openBill;
if (View.query("handle") === "edit") View.post('<%= Url.Action("GetData") %>', { handle: View.query("handle") || "add", condition: View.query("condition") }, function (r) { var d = View.record(r); document.getElementById("q_CUSTOMERNAME").value = d && d.CUSTOMERNAME || ""; query(); });
else query();
</script>
</asp:Content>
