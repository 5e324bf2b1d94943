<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_recvapplication - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>收费申请 (Chfee_recvapplication - Index)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="cm.BILLSTATUS" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_recvapplication.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Audit") %>'">Audit</button>
<button type="button" onclick="openView('<%= Url.Action("BLEdit") %>')">BLEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetBillList()">GetBillList</button></div>
<div> <button type="button" onclick="GetBillSum()">GetBillSum</button></div>
<div> <button type="button" onclick="GetFeeDataList()">GetFeeDataList</button></div>
<div> <button type="button" onclick="GetBillDataList()">GetBillDataList</button></div>
<div> <button type="button" onclick="GetFeeDetailList()">GetFeeDetailList</button></div>
<div> <button type="button" onclick="GetAddSum()">GetAddSum</button></div>
<div> <button type="button" onclick="Delete()">Delete 删除数据</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
// the chosen application's fees (c.BILLNO of ch_fee_do) and its customer's open fees (f.CUSTOMERNAME of ch_fee)
function GetBillList() {
    View.load("result", '<%= Url.Action("GetBillList") %>', { condition: View.chosenKey("grid", "c.BILLNO", "BILLNO"), sort: "" });
}
function GetBillSum() {
    View.load("result", '<%= Url.Action("GetBillSum") %>', { condition: View.chosenKey("grid", "c.BILLNO", "BILLNO") });
}
function GetFeeDataList() {
    View.load("result", '<%= Url.Action("GetFeeDataList") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetBillDataList() {
    View.load("result", '<%= Url.Action("GetBillDataList") %>', { start: 0, limit: 100, sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetFeeDetailList() {
    View.load("result", '<%= Url.Action("GetFeeDetailList") %>', { sort: "", condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function GetAddSum() {
    View.load("result", '<%= Url.Action("GetAddSum") %>', { condition: View.chosenKey("grid", "f.CUSTOMERNAME", "CUSTOMERNAME", true) });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
