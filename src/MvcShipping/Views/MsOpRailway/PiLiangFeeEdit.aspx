<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - PiLiangFeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - PiLiangFeeEdit</h2>

<table id="bill" border="1"></table>
<div id="fees"></div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen bills' fees changed at once (View.piliangFees: MsChFee's GetDataList and Save, bill by bill); the table above shows the first chosen bill.
var bsno = View.query("bsno"), loaded = null;
View.billOpened('<%= Url.Action("GetData") %>', ["BSNO", "CUSTNO", "MBLNO", "CUSTOMERNAME", "BSDATE", "FEESTATUSREF"], function (bill) {
    loaded = bill;
    View.piliangFees("fees", View.query("bsnos").split(",").filter(function (s) { return s; }), "op_railway");
});
</script>
</asp:Content>
