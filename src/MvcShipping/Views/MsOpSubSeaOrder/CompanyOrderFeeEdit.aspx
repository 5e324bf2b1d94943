<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - CompanyOrderFeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - CompanyOrderFeeEdit</h2>
<%-- The signed-in company's standard order fees (GetCompanyFeeList): rows added, changed and taken out here, then the whole list
     saved by SaveCompanyFee, which replaces the company's fees with it. AGENTFEE: 1 代理费用, 0 船东费用. --%>
<button type="button" onclick="query()">GetCompanyFeeList</button>
<button type="button" onclick="save()">保存 (SaveCompanyFee)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="fees" border="1"></table><table id="r_fees"></table>
<button type="button" onclick="View.addFormRow('fees', 'r_fees', {})">新行</button><button type="button" onclick="View.setRow('fees', 'r_fees')">改行</button><button type="button" onclick="View.delRows('fees')">删行</button>
<table id="result" border="1"></table>
<script type="text/javascript">
View.rowForm("fees", "r_fees", ["FEENAME", "UNIT", "UNITPRICE", "CURRENCY", "EXCHANGERATE", "SORT", "AGENTFEE"]);
View.billPicks("r_fees");
function query() { View.fetch('<%= Url.Action("GetCompanyFeeList") %>', { condition: "" }, function (a) { View.table("fees", View.found(a)); }); }
function save() { View.post('<%= Url.Action("SaveCompanyFee") %>', { fee: JSON.stringify(View.rowsOf("fees")) }, function (r) { if (r.Success) View.table("fees", View.found(r)); }); }
query();
</script>
</asp:Content>
