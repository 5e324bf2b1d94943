<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBill - MsOpFeeView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBill - MsOpFeeView</h2>

<p><a href="<%= Url.Action("Edit") %>?bsno=<%: Request["bsno"] %>">Edit</a></p>
<table id="fields"></table>
<div id="p_list"><label>dotype (1 结算 / 4 付费申请 / 5 收费申请 / 6 发票申请 / 7 发票) <input name="dotype" value="1" /></label> <button type="button" onclick="list()">GetFeeDoList</button></div>
<pre id="out"></pre>
<table id="res" border="1"></table>
<script type="text/javascript">
// The bill's fee records (ch_fee_do by its BSNO) of a kind: dotype 1 结算, 4 付费申请, 5 收费申请, 6 发票申请, 7 发票.
var bsno = View.query("bsno");
View.form("fields", ["BSNO", "OPLBNAME", "MBLNO", "HBLNO", "CUSTOMERNAME", "ETD", "FEESTATUSREF"]);
View.fetch('<%= Url.Action("GetBLData") %>', { condition: View.key("BSNO", bsno) }, function (r) { View.fill("fields", View.record(r)); });
function list() { var f = View.read("p_list"); f.condition = View.key("c.BSNO", bsno); View.fetch('<%= Url.Action("GetFeeDoList") %>', f, function (a) { View.table("res", View.found(a)); }); }
list();
</script>
</asp:Content>
