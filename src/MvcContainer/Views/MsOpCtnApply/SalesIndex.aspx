<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnApply - SalesIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>放箱审批 (MsOpCtnApply - SalesIndex)</h2>
<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>pricetype <input id="q_pricetype" value="<%: Request["pricetype"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsOpCtnApply.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("AddCtn") %>'">AddCtn</button>
<button type="button" onclick="openView('<%= Url.Action("AddCtnEdit") %>')">AddCtnEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("GoodsAudit") %>'">GoodsAudit</button>
<button type="button" onclick="openView('<%= Url.Action("GoodsAuditEdit") %>')">GoodsAuditEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("SalesEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), pricetype: View.val("q_pricetype") }); }
function openRow(row) { location.href = '<%= Url.Action("SalesEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
query();
</script>
</asp:Content>
