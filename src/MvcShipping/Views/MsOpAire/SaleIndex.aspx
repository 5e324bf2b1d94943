<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAire - SaleIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAire - SaleIndex</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>HBLNO <input name="HBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ETD 从 <input name="ETD" data-op=">=" /></label>
<label>ETD 到 <input name="ETD" data-op="<=" /></label>
<button type="button" onclick="query()">查询 (GetSaleDataList)</button>
</div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
// The bills whose SALE is the signed-in user (GetSaleDataList), searched by the boxes above; a double click opens one on SaleEdit.
function query() { View.fetch('<%= Url.Action("GetSaleDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search"), load: "" }, function (a) { View.table("grid", View.found(a)); }); }
document.getElementById("grid").onopen = function (row) { location.href = '<%= Url.Action("SaleEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", row.BSNO)) + "&bsno=" + encodeURIComponent(row.BSNO); };
query();
</script>
</asp:Content>
