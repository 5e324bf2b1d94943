<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn_Main - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn_Main - Index</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add&BLTYPE=' + encodeURIComponent('国内主单')">新增 国内主单</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add&BLTYPE=' + encodeURIComponent('国内分单')">新增 国内分单</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="fees()">FeeEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
// The domestic air bills together (MsOpAirn's GetDataList): one opened in this controller's Edit, or its fees in FeeEdit, which keep them on MsOpAirn's own forms.
function query() { View.fetch('<%= Url.Action("GetDataList", "MsOpAirn") %>', { start: 0, limit: 1000, sort: "", load: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", row.BSNO)) + "&BLTYPE=" + encodeURIComponent(row.BLTYPE || ""); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
function fees() { var rows = View.need("grid"); if (rows) location.href = '<%= Url.Action("FeeEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", rows[0].BSNO)) + "&bsno=" + encodeURIComponent(rows[0].BSNO); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
