<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port - MovCtn" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区作业 (ValreRel_Port - MovCtn)</h2>
<div id="search">
<label>TRUCKNO <input name="TRUCKNO" /></label>
<label>DRVNAME <input name="d.DRVNAME" /></label>
<label>GID <input id="q_GID" value="<%: Request["GID"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_Port.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetMovCtn") %>', { start: 0, limit: 100, sort: "", GID: View.val("q_GID") }); }
query();
</script>
</asp:Content>
