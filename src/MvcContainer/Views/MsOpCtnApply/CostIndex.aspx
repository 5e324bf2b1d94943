<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnApply - CostIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>放箱成本录入 (MsOpCtnApply - CostIndex)</h2>
<div id="search">
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsOpCtnApply.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("AddCtn") %>'">AddCtn</button>
<button type="button" onclick="openView('<%= Url.Action("AddCtnEdit") %>')">AddCtnEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("CostAudit") %>'">CostAudit</button>
<button type="button" onclick="openView('<%= Url.Action("CostAuditEdit") %>')">CostAuditEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("CostEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="location.href = '<%= Url.Action("GoodsAudit") %>'">GoodsAudit</button>
<button type="button" onclick="openView('<%= Url.Action("GoodsAuditEdit") %>')">GoodsAuditEdit</button>
</div>
<div id="acts">
<div><button type="button" onclick="SaveAuditCost()">SaveAuditCost</button></div>
<div><button type="button" onclick="AuditCostPass()">AuditCostPass</button></div>
<div><button type="button" onclick="AuditCostBack()">AuditCostBack</button></div>
<div> <button type="button" onclick="GetCtnApplyCostItemsList()">GetCtnApplyCostItemsList 选中申请的费用</button> <button type="button" onclick="DeleteOpCtnApplyCostItems()">DeleteOpCtnApplyCostItems</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the applications (their costs entered on CostEdit, audited here); a chosen one's cost rows listed in "result" for DeleteOpCtnApplyCostItems
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), pricetype: "" }); }
function GetCtnApplyCostItemsList() { var rows = View.need("grid"); if (rows) View.load("result", '<%= Url.Action("GetCtnApplyCostItemsList") %>', { condition: View.key("LINKGID", View.col(rows[0], "GID")), sort: "" }); }
function openRow(row) { location.href = '<%= Url.Action("CostEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function SaveAuditCost() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveAuditCost") %>', { data: View.parts(rows[0], 3)[0], data2: View.parts(rows[0], 3)[1], data3: View.parts(rows[0], 3)[2] }, function (r) { if (r.Success || r.success) query(); });
}
function AuditCostPass() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditCostPass") %>', { data: View.parts(rows[0], 3)[0], data2: View.parts(rows[0], 3)[1], data3: View.parts(rows[0], 3)[2] }, function (r) { if (r.Success || r.success) query(); });
}
function AuditCostBack() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditCostBack") %>', { data: View.parts(rows[0], 3)[0], data2: View.parts(rows[0], 3)[1], data3: View.parts(rows[0], 3)[2] }, function (r) { if (r.Success || r.success) query(); });
}
function DeleteOpCtnApplyCostItems() {
    var rows = View.need("result"); if (!rows) return;
    if (!confirm("DeleteOpCtnApplyCostItems?")) return;
    View.post('<%= Url.Action("DeleteOpCtnApplyCostItems") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) GetCtnApplyCostItemsList(); });
}
query();
</script>
</asp:Content>
