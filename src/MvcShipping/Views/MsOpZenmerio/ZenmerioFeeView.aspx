<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpZenmerio - ZenmerioFeeView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>费用一览 (MsOpZenmerio - ZenmerioFeeView)</h2>

<table id="bill" border="1"></table>
<p><a href="<%= Url.Action("FeeEdit") %>?handle=edit&amp;condition=<%: Url.Encode(Request["condition"]) %>&amp;bsno=<%: Url.Encode(Request["bsno"]) %>">费用录入 (FeeEdit)</a></p>
<h3>应收 (MsChFee GetDataList, type 1)</h3><table id="dr" border="1"></table>
<h3>应付 (type 2)</h3><table id="cr" border="1"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The bill chosen on the Index (its GetData by BSNO).
var bill = null;
function showBill(r) { bill = View.record(r) || {}; View.table("bill", [{ BSNO: bill.BSNO, CUSTNO: bill.CUSTNO, MBLNO: bill.MBLNO, CUSTOMERNAME: bill.CUSTOMERNAME, VESSEL: bill.VESSEL, VOYNO: bill.VOYNO, ETA: bill.ETA, OP: bill.OP, SALE: bill.SALE }]); }
// Its receivable and payable fees (ch_fee by BsNo) as MsChFee lists them, read only; they are entered on FeeEdit.
function cols(a) { return View.found(a).map(function (f) { return { FeeName: f.FeeName, CustomerName: f.CustomerName, Unit: f.Unit, UnitPrice: f.UnitPrice, Quantity: f.Quantity, Amount: f.Amount, Currency: f.Currency, ExChangerate: f.ExChangerate, FeeStatus_Ref: f.FeeStatus_Ref, Settlement: f.Settlement, Invoice: f.Invoice, Remark: f.Remark }; }); }
View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.query("condition") }, function (r) {
    showBill(r); if (!bill.BSNO) return;
    [["dr", 1], ["cr", 2]].forEach(function (t) { View.fetch('<%= Url.Action("GetDataList", "MsChFee") %>', { billno: bill.BSNO, type: t[1], optype: "op_Zenmerio", condition: "" }, function (a) { View.table(t[0], cols(a)); }); });
});
</script>
</asp:Content>
