<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelTruckTeam - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车队编组 (ValreRelTruckTeam - Index)</h2>
<div id="search">
<label>ORGCODE <input name="ORGCODE" /></label>
<label>COMPANYNAME <input name="COMPANYNAME" /></label>
<label>TEAMNAME <input name="TEAMNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRelTruckTeam.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><label>TEAMGID <input id="a_AddTeamTruck_TEAMGID" value="" /></label> <label>TRUCKNO <input id="a_AddTeamTruck_TRUCKNO" value="" /></label> <button type="button" onclick="AddTeamTruck()">AddTeamTruck</button></div>
<div><label>TRUCKNO <input id="a_DelTeamTruck_TRUCKNO" value="" /></label> <button type="button" onclick="DelTeamTruck()">DelTeamTruck</button></div>
<div> <button type="button" onclick="GetTruckNoList()">GetTruckNoList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function AddTeamTruck() {
    View.post('<%= Url.Action("AddTeamTruck") %>', { TEAMGID: View.val("a_AddTeamTruck_TEAMGID", View.chosen(View.last || "grid")[0], "TEAMGID"), TRUCKNO: View.val("a_AddTeamTruck_TRUCKNO", View.chosen(View.last || "grid")[0], "TRUCKNO") }, function (r) { if (r.Success || r.success) query(); });
}
function DelTeamTruck() {
    if (!confirm("DelTeamTruck?")) return;
    View.post('<%= Url.Action("DelTeamTruck") %>', { TRUCKNO: View.val("a_DelTeamTruck_TRUCKNO", View.chosen(View.last || "grid")[0], "TRUCKNO") }, function (r) { if (r.Success || r.success) query(); });
}
function GetTruckNoList() {
    View.load("result", '<%= Url.Action("GetTruckNoList") %>', { condition: View.condition("search") });
}
query();
</script>
</asp:Content>
