<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Invoicehexiao - BalIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>发票核销 (Chfee_Invoicehexiao - BalIndex)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Invoicehexiao.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Audit") %>'">Audit</button>
<button type="button" onclick="location.href = '<%= Url.Action("BalEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("Edit") %>')">Edit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
<button type="button" onclick="openView('<%= Url.Action("PayEdit") %>')">PayEdit</button>
</div>
<div id="acts">
<div> <button type="button" onclick="DeleteBal()">DeleteBal 删除入账主表及明细表</button></div>
<div> <button type="button" onclick="CreateBal()">CreateBal 新增入账申请</button></div>
<div> <button type="button" onclick="LockBalList()">LockBalList 入账</button></div>
<div> <button type="button" onclick="UnLockBalList()">UnLockBalList 反入账</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetBalPayList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("BalEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function DeleteBal() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteBal?")) return;
    View.post('<%= Url.Action("DeleteBal") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function CreateBal() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("CreateBal") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function LockBalList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("LockBalList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
function UnLockBalList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UnLockBalList") %>', { bills: View.cols(rows, "BILLNO") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
