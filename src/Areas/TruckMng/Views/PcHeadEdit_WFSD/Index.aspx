<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="PcHeadEdit_WFSD - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>外协派车 (PcHeadEdit_WFSD - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>MblNo <input name="MblNo" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CustomerName <input name="CustomerName" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'PcHeadEdit_WFSD.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("FeeEdit") %>')">FeeEdit</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDataFenList()">GetDataFenList</button></div>
<div> <button type="button" onclick="SaveWFSDList()">SaveWFSDList</button></div>
<div><label>CustomerName <input id="a_CreatePC_CustomerName" value="" /></label> <label>ContainerQty <input id="a_CreatePC_ContainerQty" value="" /></label> <label>Ton <input id="a_CreatePC_Ton" value="" /></label> <label>LoadCount <input id="a_CreatePC_LoadCount" value="" /></label> <button type="button" onclick="CreatePC()">CreatePC</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function () { View.editable("grid"); }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BillNo", View.col(row, "BillNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("BillNo", View.col(rows[0], "BillNo"))); }
function GetDataFenList() {
    View.load("result", '<%= Url.Action("GetDataFenList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function SaveWFSDList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveWFSDList") %>', { data: JSON.stringify(View.isoDates(rows)) }, function (r) { if (r.Success || r.success) query(); });
}
function CreatePC() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("CreatePC") %>', { MblNo: View.col(rows[0], "MblNo"), CustomerName: View.val("a_CreatePC_CustomerName", View.chosen(View.last || "grid")[0], "CustomerName"), ContainerQty: View.val("a_CreatePC_ContainerQty", View.chosen(View.last || "grid")[0], "ContainerQty"), Ton: View.val("a_CreatePC_Ton", View.chosen(View.last || "grid")[0], "Ton"), LoadCount: View.val("a_CreatePC_LoadCount", View.chosen(View.last || "grid")[0], "LoadCount") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
