<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - PiLiangFeeLREdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - PiLiangFeeLREdit</h2>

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
<h3>The chosen bills' fees (MsChFee GetDataList, of the FeeType below): choose those to change</h3>
<table id="t_fees" border="1"></table>
<h3>The values for each chosen fee (empty ones leave the fee's own)</h3>
<table id="fields"></table>
<button type="button" onclick="pick_FeeName()">选择 FeeName (GetFeeTypeRefList)</button>
<button type="button" onclick="pick_CustomerName()">选择 CustomerName (GetCustomRefList)</button>
<table id="result" border="1"></table>
<button type="button" onclick="changeFees()">改所选费用 (MsChFee Save)</button>
<script type="text/javascript">
// A batch change of fees: the values entered go into each chosen fee (the empty ones leave its own), saved under its
// own bill through MsChFee's Save, which updates a fee that has a BsNo. FeeType picks which fees are listed.
function load_fees(bills) { if (!bills.length) { View.table("t_fees", []); return; } View.billFees("t_fees", bills.map(function (r) { return r.BSNO; }), document.getElementById("f_FeeType").value || 1, "op_Seae"); }
View.form("fields", ["FeeType", "FeeName", "CustomerName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "Remark"]);
document.getElementById("f_FeeType").value = "1";
function pick_FeeName() { View.picker("FeeName", '<%= Url.Action("GetFeeTypeRefList", "MsChFee") %>', { condition: "" }); }
function pick_CustomerName() { View.picker("CustomerName", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
document.getElementById("f_FeeType").onchange = function () { load_fees(View.chosen("grid")); };
// The list starts on the bills chosen on the Index (bsnos), chosen here too; a search lists others, none chosen.
var first = View.query("bsnos");
function query() { var c = View.condition("search"), picked = !c && first; if (picked) c = View.keyIn("BSNO", first.split(",")); first = ""; View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: c, load: "" }, function (a) { View.table("grid", View.found(a)); var t = document.getElementById("grid"); if (picked) for (var i = 0; i < t.tBodies[0].rows.length; i++) t.tBodies[0].rows[i].className = "selected"; load_fees(View.chosen("grid")); }); }
document.getElementById("grid").addEventListener("click", function () { load_fees(View.chosen("grid")); });
function changeFees() { var fees = View.need("t_fees"); if (!fees) return; var vals = View.read("fields"), by = {}; delete vals.FeeType;
    fees.forEach(function (f) { var c = {}; for (var k in f) if (f[k] !== null && !/_Ref$|ref$|^OpName$|^MODIFIED/.test(k)) c[k] = f[k]; (by[f.BsNo] = by[f.BsNo] || []).push(View.changeFee(c, vals)); });
    var list = []; for (var b in by) list.push({ bsno: b, fees: by[b] }); View.saveFees(list, function () { load_fees(View.chosen("grid")); }); }
query();
</script>
</asp:Content>
