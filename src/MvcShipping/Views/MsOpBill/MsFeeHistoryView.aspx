<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBill - MsFeeHistoryView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBill - MsFeeHistoryView</h2>

<p><a href="<%= Url.Action("Edit") %>?bsno=<%: Request["bsno"] %>">Edit</a></p>
<table id="fields"></table>
<div id="p_list"><button type="button" onclick="list()">GetInvHXFeeDoList</button></div>
<pre id="out"></pre>
<table id="res" border="1"></table>
<script type="text/javascript">
// The bill's receivable fees written off against invoices (ch_fee_do_invoice by its BSNO, with their write-off).
var bsno = View.query("bsno");
View.form("fields", ["BSNO", "OPLBNAME", "MBLNO", "HBLNO", "CUSTOMERNAME", "ETD", "FEESTATUSREF"]);
View.fetch('<%= Url.Action("GetBLData") %>', { condition: View.key("BSNO", bsno) }, function (r) { View.fill("fields", View.record(r)); });
function list() { var f = View.read("p_list"); f.condition = View.key("c.BSNO", bsno); View.fetch('<%= Url.Action("GetInvHXFeeDoList") %>', f, function (a) { View.table("res", View.found(a)); }); }
list();
</script>
</asp:Content>
