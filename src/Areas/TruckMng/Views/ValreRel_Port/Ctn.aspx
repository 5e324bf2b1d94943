<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port - Ctn" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区作业 (ValreRel_Port - Ctn)</h2>
<div id="search">
<label>TRUCKNO <input name="T.TRUCKNO" /></label>
<label>DRVNAME <input name="d.DRVNAME" /></label>
<label>GID <input id="q_GID" value="<%: Request["GID"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_Port.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetCtnData()">GetCtnData</button></div>
<div> <button type="button" onclick="GetMovCtnData()">GetMovCtnData</button></div>
<div> <button type="button" onclick="SaveMovCtn()">SaveMovCtn</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetCtn") %>', { start: 0, limit: 100, sort: "", GID: View.val("q_GID") }); }
function GetCtnData() {
    View.load("result", '<%= Url.Action("GetCtnData") %>', { handle: "edit", condition: View.condition("search") });
}
function GetMovCtnData() {
    View.load("result", '<%= Url.Action("GetMovCtnData") %>', { handle: "edit", condition: View.condition("search") });
}
function SaveMovCtn() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveMovCtn") %>', { opstatus: "edit", data: JSON.stringify(rows[0]), MovCtn: JSON.stringify(rows), MovCtnDel: "[]" }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
