<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAiri - PiLiangFeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAiri - PiLiangFeeEdit</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>HBLNO <input name="HBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ETD 从 <input name="ETD" data-op=">=" /></label>
<label>ETD 到 <input name="ETD" data-op="<=" /></label>
<button type="button" onclick="query()">查询 (GetDataList)</button>
</div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>业务 (a click chooses, Ctrl adds)</h3><table id="grid" border="1"></table>
<h3>费用 (FeeType 1 应收, 2 应付)</h3><table id="fee"></table>
<button type="button" onclick="View.picker('FeeName', '<%= Url.Action("GetFeeTypeRefList", "MsChFee") %>', { condition: '' })">选择 FeeName</button>
<button type="button" onclick="View.picker('CustomerName', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选择 CustomerName</button>
<button type="button" onclick="saveFees()">保存到选中业务 (MsChFee Save)</button>
<table id="result" border="1"></table>
<h3>选中业务的费用</h3><table id="t_fees" border="1"></table>
<script type="text/javascript">
// 批量费用登记: the bills searched (GetDataList), one fee saved under each chosen bill (MsChFee Save), their fees of that kind listed below.
var OPTYPE = "op_Airi", LIST = "grid";
View.form("fee", ["FeeType", "FeeName", "CustomerName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "Remark"]);
View.fill("fee", { FeeType: 1, Currency: "RMB", ExChangerate: 1, Quantity: 1 });
// each chosen bill gets the fee as a new row (its own GId; BsNo "*", which Save replaces by the bill; FeeStatus 1, entered)
function saveFees() {
    var bills = View.need(LIST), f = View.read("fee"); if (!bills) return;
    if (!f.FeeName) { alert("FeeName?"); return; }
    View.saveFees(bills.map(function (b) { return { bsno: b.BSNO, fees: [View.feeCopy(f, "<%= Session["USERID"] %>")] }; }), chosenFees);
}
function chosenFees() { var bills = View.chosen(LIST); if (!bills.length) return; View.billFees("t_fees", bills.map(function (b) { return b.BSNO; }), View.read("fee").FeeType || 1, OPTYPE); }
function query() { View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search"), load: "" }, function (a) { View.table("grid", View.found(a)); }); }
document.getElementById("grid").addEventListener("click", chosenFees);
query();
</script>
</asp:Content>
