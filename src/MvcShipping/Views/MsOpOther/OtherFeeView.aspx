<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpOther - OtherFeeView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpOther - OtherFeeView</h2>

<table id="bill" border="1"></table>
<p><a href="<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_other&amp;type=1">应收费用 (MsChFee)</a> <a href="<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_other&amp;type=2">应付费用 (MsChFee)</a></p>
<h3>利润 (MsChFee GetGainData)</h3><table id="gain" border="1"></table>
<div id="fees"></div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen bill's statement: its receivable and payable fees and its totals (MsChFee's GetDataList, GetGainData); its fees are entered and changed on MsChFee's screen (the links).
var bsno = View.query("bsno"), loaded = null;
View.billOpened('<%= Url.Action("GetData") %>', ["BSNO", "CUSTNO", "MBLNO", "CUSTOMERNAME", "BSDATE", "FEESTATUSREF"], function (bill) {
    loaded = bill;
    View.billFeeTables("fees", "fee", bsno, "op_other");
    View.load("gain", '<%= Url.Action("GetGainData", "MsChFee") %>', { bsno: bsno });
});
</script>
</asp:Content>
