<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn - HistryFeeIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn - HistryFeeIndex</h2>

<table id="bill" border="1"></table>
<div id="fees"></div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen bill's fees taken over from an earlier bill of its client (View.histryFees: the earlier bills by this controller's GetDataList, their fees and the copy by MsChFee).
var bsno = View.query("bsno"), loaded = null;
View.billOpened('<%= Url.Action("GetData") %>', ["BSNO", "CUSTNO", "MBLNO", "CUSTOMERNAME", "BSDATE", "FEESTATUSREF"], function (bill) {
    loaded = bill;
    View.histryFees("fees", loaded, '<%= Url.Action("GetDataList") %>', "", "<%= Session["USERID"] %>");
});
</script>
</asp:Content>
