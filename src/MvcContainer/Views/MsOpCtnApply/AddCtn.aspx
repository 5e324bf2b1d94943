<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnApply - AddCtn" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>放箱配箱 (MsOpCtnApply - AddCtn)</h2>
<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>pricetype <input id="q_pricetype" value="<%: Request["pricetype"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsOpCtnApply.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("AddCtnEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="location.href = '<%= Url.Action("CostAudit") %>'">CostAudit</button>
<button type="button" onclick="openView('<%= Url.Action("CostAuditEdit") %>')">CostAuditEdit</button>
<button type="button" onclick="openView('<%= Url.Action("CostEdit") %>')">CostEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("CostIndex") %>'">CostIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("GoodsAudit") %>'">GoodsAudit</button>
<button type="button" onclick="openView('<%= Url.Action("GoodsAuditEdit") %>')">GoodsAuditEdit</button>
<button type="button" onclick="openView('<%= Url.Action("SalesEdit") %>')">SalesEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("SalesIndex") %>'">SalesIndex</button>
</div>
<div id="acts">
<div><label>pricetype <input id="a_GetDataListStr_pricetype" value="" /></label> <button type="button" onclick="GetDataListStr()">GetDataListStr</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div><button type="button" onclick="SaveAuditGoods()">SaveAuditGoods</button></div>
<div><button type="button" onclick="AuditGoodsPass()">AuditGoodsPass</button></div>
<div><button type="button" onclick="AuditGoodsBack()">AuditGoodsBack</button></div>
<div><button type="button" onclick="MNGAuditPass()">MNGAuditPass</button></div>
<div><button type="button" onclick="MNGAuditBack()">MNGAuditBack</button></div>
<div> <button type="button" onclick="GetCtnApplyCtnItemsList()">GetCtnApplyCtnItemsList 获取集装箱明细数据源</button></div>
<div> <button type="button" onclick="DeleteOpCtnApplySaleItems()">DeleteOpCtnApplySaleItems</button></div>
<div> <button type="button" onclick="DeleteOpCtnApplyCtnItems()">DeleteOpCtnApplyCtnItems</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), pricetype: View.val("q_pricetype") }); }
function openRow(row) { location.href = '<%= Url.Action("AddCtnEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function GetDataListStr() {
    View.load("result", '<%= Url.Action("GetDataListStr") %>', { sort: "", condition: View.condition("search"), pricetype: View.val("a_GetDataListStr_pricetype", View.chosen(View.last || "grid")[0], "pricetype") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function SaveAuditGoods() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveAuditGoods") %>', { data: View.parts(rows[0], 2)[0], data2: View.parts(rows[0], 2)[1] }, function (r) { if (r.Success || r.success) query(); });
}
function AuditGoodsPass() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditGoodsPass") %>', { data: View.parts(rows[0], 2)[0], data2: View.parts(rows[0], 2)[1] }, function (r) { if (r.Success || r.success) query(); });
}
function AuditGoodsBack() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditGoodsBack") %>', { data: View.parts(rows[0], 2)[0], data2: View.parts(rows[0], 2)[1] }, function (r) { if (r.Success || r.success) query(); });
}
function MNGAuditPass() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("MNGAuditPass") %>', { data: View.parts(rows[0], 3)[0], data2: View.parts(rows[0], 3)[1], data3: View.parts(rows[0], 3)[2] }, function (r) { if (r.Success || r.success) query(); });
}
function MNGAuditBack() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("MNGAuditBack") %>', { data: View.parts(rows[0], 3)[0], data2: View.parts(rows[0], 3)[1], data3: View.parts(rows[0], 3)[2] }, function (r) { if (r.Success || r.success) query(); });
}
function GetCtnApplyCtnItemsList() {
    View.load("result", '<%= Url.Action("GetCtnApplyCtnItemsList") %>', { condition: View.condition("search"), sort: "" });
}
function DeleteOpCtnApplySaleItems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteOpCtnApplySaleItems?")) return;
    View.post('<%= Url.Action("DeleteOpCtnApplySaleItems") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function DeleteOpCtnApplyCtnItems() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteOpCtnApplyCtnItems?")) return;
    View.post('<%= Url.Action("DeleteOpCtnApplyCtnItems") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
