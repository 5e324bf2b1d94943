<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpPrice - HistryFeeYardIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>箱价格 (MsOpPrice - HistryFeeYardIndex)</h2>
<div id="search">
<label>pricetype <input id="q_pricetype" value="<%: Request["pricetype"] ?? "" %>" /></label>
<label>printstr <input id="q_printstr" value="<%: Request["printstr"] ?? "false" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsOpPrice.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
<button type="button" onclick="openView('<%= Url.Action("PiLiangFeeEdit") %>')">PiLiangFeeEdit</button>
<button type="button" onclick="openView('<%= Url.Action("SeaeEdit") %>')">SeaeEdit</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetFeeListData") %>', { start: 0, limit: 100, pricetype: View.val("q_pricetype"), condition: View.condition("search") || "1=1", sort: "", printstr: View.val("q_printstr") }); }
function openRow(row) { location.href = '<%= Url.Action("AgentEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
query();
</script>
</asp:Content>
