<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - PiLiangFeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - PiLiangFeeEdit</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>VESSEL <input name="VESSEL" /></label>
<label>VOYNO <input name="VOYNO" /></label>
</div>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>The bills (choose them: click, Ctrl+click)</h3>
<table id="grid" border="1"></table>
<h3>The fee for each chosen bill</h3>
<table id="fields"></table>
<button type="button" onclick="pick_FeeName()">选择 FeeName (GetFeeTypeRefList)</button>
<button type="button" onclick="pick_CustomerName()">选择 CustomerName (GetCustomRefList)</button>
<table id="result" border="1"></table>
<button type="button" onclick="addToBills()">加到所选业务 (MsChFee Save)</button>
<h3>The chosen bills' fees (MsChFee GetDataList, of the FeeType above)</h3>
<table id="t_fees" border="1"></table>
<script type="text/javascript">
// A batch fee: the fee entered once goes in under each chosen bill (a new fee: its own GId, BsNo *, entered status),
// through MsChFee's Save as the bill's fee screen (MsChFee TemplateAddIndex) saves one.
var user = "<%= Session["USERID"] %>";
function load_fees(bills) { if (!bills.length) { View.table("t_fees", []); return; } View.billFees("t_fees", bills.map(function (r) { return r.BSNO; }), document.getElementById("f_FeeType").value || 1, "op_Seae"); }
View.form("fields", ["FeeType", "FeeName", "CustomerName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "Remark"]);
document.getElementById("f_FeeType").value = "1"; document.getElementById("f_Currency").value = "RMB"; document.getElementById("f_ExChangerate").value = "1";
function pick_FeeName() { View.picker("FeeName", '<%= Url.Action("GetFeeTypeRefList", "MsChFee") %>', { condition: "" }); }
function pick_CustomerName() { View.picker("CustomerName", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
document.getElementById("f_FeeType").onchange = function () { load_fees(View.chosen("grid")); };
// The list starts on the bills chosen on the Index (bsnos), chosen here too; a search lists others, none chosen.
var first = View.query("bsnos");
function query() { var c = View.condition("search"), picked = !c && first; if (picked) c = View.keyIn("BSNO", first.split(",")); first = ""; View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: c, load: "" }, function (a) { View.table("grid", View.found(a)); var t = document.getElementById("grid"); if (picked) for (var i = 0; i < t.tBodies[0].rows.length; i++) t.tBodies[0].rows[i].className = "selected"; load_fees(View.chosen("grid")); }); }
document.getElementById("grid").addEventListener("click", function () { load_fees(View.chosen("grid")); });
function addToBills() { var bills = View.need("grid"); if (!bills) return; var fee = View.read("fields"); if (!fee.FeeName) { alert("FeeName?"); return; } View.saveFees(bills.map(function (b) { return { bsno: b.BSNO, fees: [View.feeCopy(fee, user)] }; }), function () { load_fees(bills); }); }
query();
</script>
</asp:Content>
