<%@ Page Language="C#" MasterPageFile="~/Areas/RptMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptPcStatQry - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>派车统计 (MsRptPcStatQry - Index)</h2>
<div id="search">
<label>PS_ORGCODE <input name="PS_ORGCODE" /></label>
<label>PS_EXPDATEBGN <input name="PS_EXPDATEBGN" /></label>
<label>PS_EXPDATEEND <input name="PS_EXPDATEEND" /></label>
<label>PS_RETURNDATEBEGIN <input name="PS_RETURNDATEBEGIN" /></label>
<label>PS_RETURNDATEEND <input name="PS_RETURNDATEEND" /></label>
<label>PS_TRUCKNO <input name="PS_TRUCKNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsRptPcStatQry.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="QryData_Day()">QryData_Day 获取查询结果</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("QryData") %>', { start: 0, limit: 100, condition: JSON.stringify(View.all("search")) }); }
function QryData_Day() {
    View.load("result", '<%= Url.Action("QryData_Day") %>', { start: 0, limit: 100, condition: JSON.stringify(View.all("search")) });
}
query();
</script>
</asp:Content>
