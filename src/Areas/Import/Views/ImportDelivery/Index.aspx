<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportDelivery - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>出运通知 (ImportDelivery - Index)</h2>
<div id="search">
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>TRUCKNO <input name="TRUCKNO" /></label>
<label>SALESNO <input name="SALESNO" /></label>
<label>DELIVERYNO <input name="DELIVERYNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ImportDelivery.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetCargoList()">GetCargoList</button></div>
<div> <button type="button" onclick="GetDetailList()">GetDetailList</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="DeleteDetail()">DeleteDetail</button></div>
<div> <button type="button" onclick="LockDelivery()">LockDelivery</button></div>
<div> <button type="button" onclick="UnLockDelivery()">UnLockDelivery</button></div>
<div> <button type="button" onclick="SetSettlement()">SetSettlement</button></div>
<div><label>DODATE <input id="a_SetWMSOUT_DODATE" value="" /></label> <button type="button" onclick="SetWMSOUT()">SetWMSOUT</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetCargoList() {
    View.load("result", '<%= Url.Action("GetCargoList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetDetailList() {
    View.load("result", '<%= Url.Action("GetDetailList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function DeleteDetail() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteDetail?")) return;
    View.post('<%= Url.Action("DeleteDetail") %>', { DELIVERYNO: View.col(rows[0], "DELIVERYNO"), GIDList: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) query(); });
}
function LockDelivery() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("LockDelivery") %>', { DELIVERYNO: View.col(rows[0], "DELIVERYNO") }, function (r) { if (r.Success || r.success) query(); });
}
function UnLockDelivery() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UnLockDelivery") %>', { DELIVERYNO: View.col(rows[0], "DELIVERYNO") }, function (r) { if (r.Success || r.success) query(); });
}
function SetSettlement() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetSettlement") %>', { DELIVERYNO: View.col(rows[0], "DELIVERYNO") }, function (r) { if (r.Success || r.success) query(); });
}
function SetWMSOUT() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetWMSOUT") %>', { DELIVERYNO: View.col(rows[0], "DELIVERYNO"), DODATE: View.val("a_SetWMSOUT_DODATE", View.chosen(View.last || "grid")[0], "DODATE") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
