<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwVouchersGlInvoice - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwVouchersGlInvoice - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BILLNO", "CUSTOMERNAME", "ACTUALCUSTOMERNAME", "CURRENCY", "INVOICENO", "INVOICECUSTNAME", "INVOICETYPE", "INVOICETYPEREF", "BILLSTATUS", "BILLSTATUSREF", "INVOICECATEGORY", "INVOICECATEGORYREF", "INVAMOUNT", "AMOUNT", "OTCURRAMOUNT", "AMOUNTCAPITAL", "EXCHANGERATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "INVOICEMAKETIME", "OPERATOR", "OPERATORNAME", "OPERATETIME", "COMPANYID", "REMARK", "BSNO", "MBLNO", "VESSELVOYAGE", "ETD", "POL", "POD", "CUSTRATENO", "CUSTADDRTEL", "CUSTBANK", "BANK", "ACCOUNT", "LICENSECODE", "TAXCODE", "ISNEEDPRINT", "ISNEEDFEE", "ISDELETE", "DELETEOPERATOR", "DELOPERATORNAME", "DELETETIME", "VOUCHERNO", "NOSTL", "FEEAMOUNT", "VOUNO"]);
function subs() { if (handle !== "edit") return;  }
loaded = {}; View.fill("fields", loaded);
</script>
</asp:Content>
