<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - RptCtnList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - RptCtnList</h2>

<div id="search">
<label>B.MBLNO <input name="B.MBLNO" value="<%: Request["mblno"] ?? "" %>" /></label>
<label>B.VESSEL <input name="B.VESSEL" /></label>
<label>B.VOYNO <input name="B.VOYNO" /></label>
<label>B.CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<label>B.ETD &gt;= <input name="B.ETD" data-op=">=" /></label>
<label>B.ETD &lt;= <input name="B.ETD" data-op="<=" /></label>
</div>
<button type="button" onclick="query()">查询 (GetOpCtnList)</button>
<button type="button" onclick="types()">箱型 (GetCtnList)</button>
<button type="button" onclick="sum()">箱量统计 (GetCtnSum)</button>
<button type="button" onclick="View.exportGrid('grid', 'RptCtnList')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="res" border="1"></table>
<script type="text/javascript">
// The container report: the containers (op_ctn) of the sea bills that the search finds, each with its bill's
// MBLNO, vessel, dates and ports; the types among them, and the bills' and containers' sums by type.
// Opened from the Index with a bill chosen, it starts on that bill's MBLNO.
function query() { View.fetch('<%= Url.Action("GetOpCtnList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function types() { View.load("res", '<%= Url.Action("GetCtnList") %>', { condition: View.condition("search") }); }
function sum() { View.load("res", '<%= Url.Action("GetCtnSum") %>', { condition: View.condition("search") }); }
query();
</script>
</asp:Content>
