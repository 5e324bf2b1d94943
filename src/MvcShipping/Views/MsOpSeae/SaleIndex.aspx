<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - SaleIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - SaleIndex</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ETD &gt;= <input name="ETD" data-op=">=" /></label>
</div>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="edit()">查看 (SaleEdit)</button>
<button type="button" onclick="sum()">合计 (GetSaleDataListSum)</button>
<button type="button" onclick="ctnSum()">箱量 (GetSaleCtnSum)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="res" border="1"></table>
<script type="text/javascript">
// The bills whose SALE is the signed-in user (GetSaleDataList adds it); a double click opens one read-only in SaleEdit.
// The sums take the same search; the container sum's code adds no SALE of its own, so the condition carries it.
var sale = "<%= HttpUtility.JavaScriptStringEncode(Convert.ToString(Session["SHOWNAME"])) %>";
function cond() { return View.condition("search"); }
function query() { View.fetch('<%= Url.Action("GetSaleDataList") %>', { start: 0, limit: 1000, sort: "", condition: cond(), load: "" }, function (a) { View.table("grid", View.found(a)); }); }
function sum() { View.load("res", '<%= Url.Action("GetSaleDataListSum") %>', { start: 0, limit: 1000, sort: "", condition: cond() }); }
function ctnSum() { var c = cond(); View.load("res", '<%= Url.Action("GetSaleCtnSum") %>', { condition: View.key("B.SALE", sale) + (c ? " and " + c : "") }); }
function openRow(row) { location.href = '<%= Url.Action("SaleEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", row.BSNO)) + "&bsno=" + encodeURIComponent(row.BSNO); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
