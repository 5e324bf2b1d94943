<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeCtnTk - CtnView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>修改货柜车维护 (MsCodeCtnTk - CtnView)</h2>
<div id="search">
<label>LINKGID <input name="LINKGID" /></label>
<label>LANEGID <input name="LANEGID" /></label>
<label>LANE <input name="LANE" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsCodeCtnTk.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetCodeCtnTkNoLaneItemsList") %>', { condition: View.condition("search"), sort: "" }); }
query();
</script>
</asp:Content>
