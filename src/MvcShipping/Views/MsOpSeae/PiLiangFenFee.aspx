<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - PiLiangFenFee" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - PiLiangFenFee</h2>

<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>The master's house bills (GetFenList; choose them: click, Ctrl+click)</h3>
<button type="button" onclick="query()">GetFenList</button>
<table id="grid" border="1"></table>
<h3>The fee for each chosen house bill</h3>
<table id="fields"></table>
<button type="button" onclick="pick_FeeName()">选择 FeeName (GetFeeTypeRefList)</button>
<button type="button" onclick="pick_CustomerName()">选择 CustomerName (GetCustomRefList)</button>
<table id="result" border="1"></table>
<button type="button" onclick="addToBills()">加到所选分票 (MsChFee Save)</button>
<h3>The chosen house bills' fees (MsChFee GetDataList, of the FeeType above)</h3>
<table id="t_fees" border="1"></table>
<script type="text/javascript">
// A batch fee over the house bills (分票) of the master chosen on the Index (its bsno): the fee entered once goes in
// under each chosen house bill (its own GId, BsNo *), through MsChFee's Save.
var master = View.query("bsno");
var user = "<%= Session["USERID"] %>";
function load_fees(bills) { if (!bills.length) { View.table("t_fees", []); return; } View.billFees("t_fees", bills.map(function (r) { return r.BSNO; }), document.getElementById("f_FeeType").value || 1, "op_Seae"); }
View.form("fields", ["FeeType", "FeeName", "CustomerName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "Remark"]);
document.getElementById("f_FeeType").value = "1"; document.getElementById("f_Currency").value = "RMB"; document.getElementById("f_ExChangerate").value = "1";
function pick_FeeName() { View.picker("FeeName", '<%= Url.Action("GetFeeTypeRefList", "MsChFee") %>', { condition: "" }); }
function pick_CustomerName() { View.picker("CustomerName", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function query() { View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("B.MASTERNO", master) + " and B.BSNO<>'" + master.replace(/'/g, "''") + "'" }, function (a) { View.table("grid", View.found(a)); load_fees([]); }); }
document.getElementById("grid").addEventListener("click", function () { load_fees(View.chosen("grid")); });
function addToBills() { var bills = View.need("grid"); if (!bills) return; var fee = View.read("fields"); if (!fee.FeeName) { alert("FeeName?"); return; } View.saveFees(bills.map(function (b) { return { bsno: b.BSNO, fees: [View.feeCopy(fee, user)] }; }), function () { load_fees(bills); }); }
query();
</script>
</asp:Content>
