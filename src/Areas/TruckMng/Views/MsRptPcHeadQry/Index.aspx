<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptPcHeadQry - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>派车单查询 (MsRptPcHeadQry - Index)</h2>
<div id="search">
<label>BillNo <input name="A.BillNo" /></label>
<label>TruckNo <input name="A.TruckNo" /></label>
<label>RefBillNo <input name="A.RefBillNo" /></label>
<label>MblNo <input name="B.MblNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsRptPcHeadQry.xls')">导出</button>
</div>
<div id="acts">
<div><button type="button" onclick="location.href = '<%= Url.Action("Edit", "ValreRelPc") %>?handle=add'">新增派车 (ValreRelPc_Edit)</button></div>
<div><button type="button" onclick="openView('<%= Url.Action("Edit", "ValreRelPc") %>')">ValreRelPc_Edit</button></div>
<div><button type="button" onclick="openView('<%= Url.Action("Edit_ZALDEREN", "ValreRelPc") %>')">ValreRelPc_Edit_ZALDEREN</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("QryData") %>', { start: 0, limit: 100, condition: View.condition("search") || "1=1", sort: "" }); }
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
query();
</script>
</asp:Content>
