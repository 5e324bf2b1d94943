<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpOther - PiLiangServiceFeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpOther - PiLiangServiceFeeEdit (批量服务费)</h2>
<h3>The bills chosen on the Index (GetDataList)</h3><table id="bills" border="1"></table>
<table id="tpl"></table>
<h3>The template's fees (MsCodeServiceFeeTemplate's GetBodyList)</h3><table id="t_fees" border="1"></table>
<button type="button" onclick="act_PiliangServiceFee()">PiliangServiceFee</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>The bills' fees (MsChFee's GetDataList)</h3>
<label for="q_type">FeeType</label> <select id="q_type" onchange="load_saved()"><option value="1">1 应收</option><option value="2">2 应付</option></select>
<table id="saved" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var bsnos = View.query("bsnos").split(",").filter(function (b) { return b !== ""; });
// the bills chosen on the Index, as a condition on the column given
// The chosen bills get the fees of the chosen service fee template for the services that each bill has ticked, none twice (PiliangServiceFee).
View.form("tpl", ["TEMPLATEID"]);
function load_bills() { View.load("bills", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.keyIn("op_other.BSNO", bsnos) }); }
function load_fees() { var t = View.val("f_TEMPLATEID"); View.load("t_fees", '<%= Url.Action("GetBodyList", "MsCodeServiceFeeTemplate") %>', { condition: t ? View.key("TEMPLATEID", t) : "1=0" }); }
function load_saved() { View.billFees("saved", bsnos, View.val("q_type"), "op_other"); }
View.choice("TEMPLATEID", '<%= Url.Action("GetDataList", "MsCodeServiceFeeTemplate") %>', { condition: "" }, "GID", "NAME").onchose = load_fees;
function act_PiliangServiceFee() {
    var bills = document.getElementById("bills").rowsData || [], fees = document.getElementById("t_fees").rowsData || [];
    if (!bills.length || !fees.length) { View.say("请选择业务和服务费模板"); return; }
    View.post('<%= Url.Action("PiliangServiceFee") %>', { bill: JSON.stringify(bills.map(function (b) { return { BSNO: b.BSNO, CUSTOMERNAME: b.CUSTOMERNAME }; })), fee: JSON.stringify(fees) }, load_saved);
}
load_bills(); load_saved();
</script>
</asp:Content>
