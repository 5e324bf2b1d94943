<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port - Other" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区作业 (ValreRel_Port - Other)</h2>
<div id="search">
<label>TRUCKNO <input name="TRUCKNO" /></label>
<label>DRVNAME <input name="d.DRVNAME" /></label>
<label>GID <input id="q_GID" value="<%: Request["GID"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_Port.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetOtherData()">GetOtherData</button></div>
<div> <button type="button" onclick="SaveOther()">SaveOther</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetOther") %>', { start: 0, limit: 100, sort: "", GID: View.val("q_GID") }); }
function GetOtherData() {
    View.load("result", '<%= Url.Action("GetOtherData") %>', { handle: "edit", condition: View.condition("search") });
}
function SaveOther() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveOther") %>', { opstatus: "edit", data: JSON.stringify(rows[0]), Other: JSON.stringify(rows), OtherDel: "[]" }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
