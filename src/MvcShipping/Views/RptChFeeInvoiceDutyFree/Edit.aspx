<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptChFeeInvoiceDutyFree - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptChFeeInvoiceDutyFree - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "CUSTOMERNAME_d", "BSTYPE", "FEEID", "FEENAME", "CURRENCY_d", "AMOUNT_d", "DOAMOUNT", "FEETYPE", "CATEGORY", "BILLSTATUS_d", "REMARK_d", "ISDELETED", "EXCHANGERATE_d", "ORIGCURRENCY", "ORIGAMOUNT", "INVOICESETTLENO", "ORIGSTLAMOUNT", "BSNO", "OPTYPE", "OPLB", "OPLBNAME", "CUSTOMERNAME", "CUSTNO", "ORDERNO", "MBLNO", "HBLNO", "ETD", "VESSEL", "VOYNO", "INPUTBY", "CREATETIME", "BSSTATUS", "SALE", "OP", "DOC", "CUSTSERVICE", "PORTLOAD", "PORTDISCHARGE", "CUSTOMNO", "ACCDATE", "CARRIER", "BSSOURCE", "BSSOURCEDETAIL", "LANE", "FORWARDER", "NETWEIGHT", "KGS", "TEU", "CNTRTOTAL", "CORPID", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TRADETYPE", "GOODSNAME", "FEESTATUS", "OPDATE", "CUSTOMDATE", "ENTERP", "GID_i", "INVOICENO", "CUSTOMERNAME_i", "INVOICECUSTNAME", "INVOICEMAKETIME", "BANK", "ACCOUNT", "AMOUNT", "AMOUNTCAPITAL", "CURRENCY", "REMARK", "COMPANYID", "KEYVALUE_k1", "KEYVALUE_k2", "gjUSD", "gjRMB", "gkRMB", "qtRMB"]);
function subs() { if (handle !== "edit") return;  }
loaded = {}; View.fill("fields", loaded);
</script>
</asp:Content>
