<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAiri - ReceiptEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAiri - ReceiptEdit</h2>

<table id="bill" border="1"></table>
<p><a href="<%= Url.Action("TemplateAddIndex", "MsOpReceipt") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_Airi">单证 (MsOpReceipt)</a></p>
<h3>单证 (MsOpReceipt GetDataList)</h3><table id="receipts" border="1"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen bill's documents (op_receipt through MsOpReceipt's GetDataList); they are added, changed and handed over on MsOpReceipt's screen (the link).
var bsno = View.query("bsno"), loaded = null;
View.billOpened('<%= Url.Action("GetData") %>', ["BSNO", "CUSTNO", "MBLNO", "CUSTOMERNAME", "BSDATE", "FEESTATUSREF"], function (bill) {
    loaded = bill;
    View.load("receipts", '<%= Url.Action("GetDataList", "MsOpReceipt") %>', { billno: bsno, optype: "op_Airi" });
});
</script>
</asp:Content>
