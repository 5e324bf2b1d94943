<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnApply - CostAudit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>放箱成本审核 (MsOpCtnApply - CostAudit)</h2>
<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>pricetype <input id="q_pricetype" value="<%: Request["pricetype"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsOpCtnApply.xls')">导出</button>
</div>
<div id="acts">
<div><button type="button" onclick="SubmitCostAudit(true)">SubmitCostAudit 提交选中的申请</button> <button type="button" onclick="SubmitCostAudit(false)">SubmitCostAudit 取消提交</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), pricetype: View.val("q_pricetype") }); }
// The chosen application (its three parts, as SubmitCostAudit joins them) with its own cost rows, submitted (Audit true) or taken back.
function SubmitCostAudit(audit) {
    var rows = View.need("grid"); if (!rows) return;
    View.fetch('<%= Url.Action("GetCtnApplyCostItemsList") %>', { condition: View.key("LINKGID", View.col(rows[0], "GID")), sort: "" }, function (c) {
        var parts = View.parts(rows[0], 3);
        View.post('<%= Url.Action("SubmitCostAudit") %>', { data: parts[0], data2: parts[1], data3: parts[2], body: JSON.stringify(View.found(c)), Audit: audit }, function (r) { if (r.Success || r.success) query(); });
    });
}
query();
</script>
</asp:Content>
