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
<div><label>data2 <input id="a_SubmitCostAudit_data2" value="" /></label> <label>data3 <input id="a_SubmitCostAudit_data3" value="" /></label> <label>body <input id="a_SubmitCostAudit_body" value="" /></label> <label>Audit <input id="a_SubmitCostAudit_Audit" value="false" /></label> <button type="button" onclick="SubmitCostAudit()">SubmitCostAudit</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), pricetype: View.val("q_pricetype") }); }
function SubmitCostAudit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitCostAudit") %>', { data: JSON.stringify(rows[0]), data2: View.val("a_SubmitCostAudit_data2", View.chosen(View.last || "grid")[0], "data2"), data3: View.val("a_SubmitCostAudit_data3", View.chosen(View.last || "grid")[0], "data3"), body: View.val("a_SubmitCostAudit_body", View.chosen(View.last || "grid")[0], "body"), Audit: View.val("a_SubmitCostAudit_Audit", View.chosen(View.last || "grid")[0], "Audit") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
