<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpZenmerio - SaleIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>销售跟踪 (MsOpZenmerio - SaleIndex)</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="edit()">查看</button>
<button type="button" onclick="sums()">箱型统计 (GetSaleCtnSum)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<h3>箱型统计</h3>
<table id="sum" border="1"></table>
<script type="text/javascript">
// The user's own sales (op_zenmerio whose SALE is the user, GetSaleDataList) by the search; a double click opens one on SaleEdit.
// GetSaleCtnSum counts the bills, packages, weight, volume and containers by type of the bills that the search finds (B.: the bill).
function query() { View.fetch('<%= Url.Action("GetSaleDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function sums() { var c = View.condition("search").replace(/(^| and )(\w+)/g, "$1B.$2"); View.fetch('<%= Url.Action("GetSaleCtnSum") %>', { condition: c ? c + " and B.SALE='<%: (Session["SHOWNAME"] ?? "").ToString().Replace("'", "''") %>'" : "B.SALE='<%: (Session["SHOWNAME"] ?? "").ToString().Replace("'", "''") %>'" }, function (a) { View.table("sum", View.found(a)); }); }
function openRow(row) { location.href = '<%= Url.Action("SaleEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", row.BSNO)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
