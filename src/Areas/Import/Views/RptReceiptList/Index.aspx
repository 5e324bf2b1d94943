<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptReceiptList - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>单证状态表 (RptReceiptList - Index)</h2>
<div id="search">
<label>BSNO 业务 <input name="BSNO" /></label>
<label>RECEIPTNAME 单证 <input name="RECEIPTNAME" /></label>
<label>CUSTOMERNAME 客户 <input name="CUSTOMERNAME" /></label>
<label>R_DATE 从 <input name="R_DATE" data-op=">=" /></label>
<label>到 <input name="R_DATE" data-op="<=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'RptReceiptList.xls')">导出</button>
</div>
<div id="acts">
<div><label>optype <input id="a_GetBuzDataList_optype" value="" /></label> <button type="button" onclick="GetBuzDataList()">GetBuzDataList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function GetBuzDataList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetBuzDataList") %>', { billno: View.col(rows[0], "billno"), optype: View.val("a_GetBuzDataList_optype", View.chosen(View.last || "grid")[0], "optype") });
}
query();
</script>
</asp:Content>
