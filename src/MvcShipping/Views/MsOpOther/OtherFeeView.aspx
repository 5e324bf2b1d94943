<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpOther - OtherFeeView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpOther - OtherFeeView (费用查看)</h2>
<table id="fields"></table>
<p><a href="<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_other&amp;type=1">应收费用 (MsChFee)</a> <a href="<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_other&amp;type=2">应付费用 (MsChFee)</a></p>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>应收 (FeeType 1)</h3><table id="t_dr" border="1"></table>
<h3>应付 (FeeType 2)</h3><table id="t_cr" border="1"></table>
<h3>利润 (GetGainData)</h3><table id="t_gain" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen bill's fees, to read: its receivable and payable fees (MsChFee's GetDataList) and its profit (GetGainData);
// they are entered and changed on MsChFee's fee screen (the links).
var bsno = View.query("bsno");
View.form("fields", ["BSNO", "CUSTNO", "MBLNO", "CUSTOMERNAME"]);
View.post('<%= Url.Action("GetData") %>', { handle: View.query("handle") || "add", condition: View.query("condition") }, function (r) { View.fill("fields", View.record(r)); });
View.load("t_dr", '<%= Url.Action("GetDataList", "MsChFee") %>', { billno: bsno, type: 1, optype: "op_other" });
View.load("t_cr", '<%= Url.Action("GetDataList", "MsChFee") %>', { billno: bsno, type: 2, optype: "op_other" });
View.load("t_gain", '<%= Url.Action("GetGainData", "MsChFee") %>', { bsno: bsno });
</script>
</asp:Content>
