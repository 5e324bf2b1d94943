<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBulk - StationKc" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBulk - StationKc</h2>

<div id="search"><label>STATIONNO <input name="STATIONNO" /></label> <button type="button" onclick="query()">查询</button></div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
// The stations' stock (GetStationKcList, summed by STATIONNO); a station opens its movements.
function query() { View.fetch('<%= Url.Action("GetStationKcList") %>', { condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
document.getElementById("grid").onopen = function (row) { location.href = '<%= Url.Action("StationKcDetail") %>?station=' + encodeURIComponent(row.STATION); };
query();
</script>
</asp:Content>
