<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBill - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBill - Edit</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>HBLNO <input name="HBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>OPLBNAME <input name="OPLBNAME" /></label>
<label>ETD &gt;= <input name="ETD" data-op="&gt;=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="openView('<%= Url.Action("MsOpFeeView") %>')">费用确认 (MsOpFeeView)</button>
<button type="button" onclick="openView('<%= Url.Action("MsFeeHistoryView") %>')">发票核销 (MsFeeHistoryView)</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="fields"></table>
<script type="text/javascript">
// Every business's bills (v_op_bill, GetBLListData); a double click shows one (GetBLData by its BSNO); the chosen bill's fee records open in MsOpFeeView and MsFeeHistoryView.
View.form("fields", ["BSNO", "OPLBNAME", "MBLNO", "HBLNO", "CUSTNO", "CUSTOMERNAME", "VESSEL", "VOYNO", "ETD", "PORTLOAD", "PORTDISCHARGE", "OP", "SALE", "ACCDATE", "BSSTATUSREF", "FEESTATUSREF"]);
function query() { View.fetch('<%= Url.Action("GetBLListData") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
document.getElementById("grid").onopen = function (row) { View.fetch('<%= Url.Action("GetBLData") %>', { condition: View.key("BSNO", row.BSNO) }, function (r) { View.fill("fields", View.record(r)); }); };
function openView(u) { var rows = View.need("grid"); if (rows) location.href = u + "?bsno=" + encodeURIComponent(rows[0].BSNO); }
if (View.query("bsno")) document.getElementById("grid").onopen({ BSNO: View.query("bsno") });
query();
</script>
</asp:Content>
