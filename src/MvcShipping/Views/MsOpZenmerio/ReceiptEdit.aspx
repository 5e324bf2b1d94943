<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpZenmerio - ReceiptEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>单证 (MsOpZenmerio - ReceiptEdit)</h2>

<table id="bill" border="1"></table>
<p><a id="go" href="<%= Url.Action("TemplateAddIndex", "MsOpReceipt") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_Zenmerio">本票单证的录入、修改、删除 (MsOpReceipt)</a></p>
<h3>本票单证 (MsOpReceipt GetDataList)</h3>
<table id="receipts" border="1"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The bill chosen on the Index (its GetData by BSNO).
var bill = null;
function showBill(r) { bill = View.record(r) || {}; View.table("bill", [{ BSNO: bill.BSNO, CUSTNO: bill.CUSTNO, MBLNO: bill.MBLNO, CUSTOMERNAME: bill.CUSTOMERNAME, VESSEL: bill.VESSEL, VOYNO: bill.VOYNO, ETA: bill.ETA, OP: bill.OP, SALE: bill.SALE }]); }
// Its receipts (op_receipt by BSNO) are listed here and entered on MsOpReceipt's screen for the bill.
View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.query("condition") }, function (r) {
    showBill(r); if (bill.BSNO) View.load("receipts", '<%= Url.Action("GetDataList", "MsOpReceipt") %>', { billno: bill.BSNO, optype: "op_Zenmerio" });
});
</script>
</asp:Content>
