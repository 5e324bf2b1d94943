<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBsAudit - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>业务费用审核 (ValreRelBsAudit - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>MblNo <input name="MblNo" /></label>
<label>CustName <input name="CustName" /></label>
<label>TruckNo <input name="TruckNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRelBsAudit.xls')">导出</button>
</div>
<div id="acts">
<div><label>lockType <select id="a_Lock_lockType"><option value="0">0 费用 (FeeStatus)</option><option value="1">1 单据 (BillStatus)</option></select></label> <label>newStatus <select id="a_Lock_newStatus"><option value="1">1 锁定</option><option value="0">0 解锁</option></select></label> <button type="button" onclick="Lock()">Lock 锁定或解锁数据</button></div>
<div><label>billtype <input id="a_GetFixFeeDataList_billtype" value="" /></label> <button type="button" onclick="GetFixFeeDataList()">GetFixFeeDataList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function Lock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Lock") %>', { jsonbilllist: JSON.stringify(rows), lockType: View.val("a_Lock_lockType", View.chosen(View.last || "grid")[0], "lockType"), newStatus: View.val("a_Lock_newStatus", View.chosen(View.last || "grid")[0], "newStatus") }, function (r) { if (r.Success || r.success) query(); });
}
function GetFixFeeDataList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetFixFeeDataList") %>', { billno: View.col(rows[0], "billno"), billtype: View.val("a_GetFixFeeDataList_billtype", View.chosen(View.last || "grid")[0], "billtype") });
}
query();
</script>
</asp:Content>
