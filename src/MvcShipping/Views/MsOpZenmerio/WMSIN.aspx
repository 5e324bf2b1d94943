<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpZenmerio - WMSIN" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>仓储入库 (MsOpZenmerio - WMSIN)</h2>

<table id="bill" border="1"></table>
<p><a href="<%= Url.Action("Index", "WMSMain") %>">入库 (WMSMain/Index)</a></p>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The bill chosen on the Index (its GetData by BSNO).
var bill = null;
function showBill(r) { bill = View.record(r) || {}; View.table("bill", [{ BSNO: bill.BSNO, CUSTNO: bill.CUSTNO, MBLNO: bill.MBLNO, CUSTOMERNAME: bill.CUSTOMERNAME, VESSEL: bill.VESSEL, VOYNO: bill.VOYNO, ETA: bill.ETA, OP: bill.OP, SALE: bill.SALE }]); }
// The warehouse receipts and issues (wms, wms_out) are entered and listed on WMSMain and WMSOUTMain; no column of theirs names a sea import bill.
View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.query("condition") }, showBill);
</script>
</asp:Content>
