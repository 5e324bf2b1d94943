<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnBsCard - ProfitIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>箱业务利润 (MsOpCtnBsCard - ProfitIndex)</h2>
<div id="search">
<label>BSNO <input name="b.BSNO" /></label>
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>datetype <input id="q_datetype" value="<%: Request["datetype"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsOpCtnBsCard.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("ClearingAudit") %>'">ClearingAudit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
<button type="button" onclick="location.href = '<%= Url.Action("RepairAudit") %>'">RepairAudit</button>
<button type="button" onclick="location.href = '<%= Url.Action("RptCtnStatus") %>'">RptCtnStatus</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataFeeList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), datetype: View.val("q_datetype") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
