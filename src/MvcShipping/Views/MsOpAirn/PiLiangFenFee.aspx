<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn - PiLiangFenFee" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn - PiLiangFenFee (批量费用)</h2>
<h3>The master's house bills (GetFenList: 国内分单 of the master's MBLNO)</h3><table id="bills" border="1"></table>
<h3>费用 (a row each fee; each bill gets them all)</h3>
<label for="q_type">FeeType</label> <select id="q_type"><option value="1">1 应收</option><option value="2">2 应付</option></select>
<button type="button" onclick="View.addRow('fees', COLS)">新行</button>
<button type="button" onclick="View.delRows('fees')">删行</button>
<table id="fees" border="1"></table>
<button type="button" onclick="pick_FeeName()">选择 FeeName</button> <button type="button" onclick="pick_CustomerName()">选择 CustomerName</button>
<table id="result" border="1"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>The bills' fees (MsChFee's GetDataList)</h3><table id="saved" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var bsnos = View.query("bsnos").split(",").filter(function (b) { return b !== ""; });
// the bills chosen on the Index, as a condition on the column given
var COLS = ["FeeName", "CustomerName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "Remark"];
// Each fee row typed here goes to every bill listed, through MsChFee's Save (a new fee: BsNo "*" and a GId of its own under each bill).
function load_bills() {
    View.post('<%= Url.Action("GetData") %>', { handle: View.query("handle") || "add", condition: View.query("condition") }, function (r) { var m = View.record(r) || {};
        View.load("bills", '<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: m.MBLNO ? "B.BLTYPE='国内分单' and " + View.key("B.MBLNO", m.MBLNO) : "1=0" }, function (rows) { bsnos = rows.map(function (b) { return b.BSNO; }); load_saved(); });
    });
}
function load_saved() { View.billFees("saved", bsnos, View.val("q_type"), ""); }
function pick_FeeName() { View.pickCell("fees", '<%= Url.Action("GetFeeTypeRefList", "MsChFee") %>', { condition: "" }, { FeeName: "Name" }); }
function pick_CustomerName() { View.pickCell("fees", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { CustomerName: "CustName" }); }
function save() {
    var fees = View.rowsOf("fees").filter(function (f) { return f.FeeName; }), bills = document.getElementById("bills").rowsData || [];
    if (!bills.length || !fees.length) { View.say("请选择业务并录入费用 (FeeName)"); return; }
    fees.forEach(function (f) { f.FeeType = View.val("q_type"); if (!f.Amount && f.UnitPrice && f.Quantity) f.Amount = String(+f.UnitPrice * +f.Quantity); });
    View.saveFees(bills.map(function (b) { return { bsno: b.BSNO, fees: fees.map(function (f) { return View.feeCopy(f, "<%= Session["USERID"] %>"); }) }; }), load_saved);
}
document.getElementById("q_type").onchange = load_saved;
View.table("fees", []); View.addRow("fees", COLS);
load_bills();
</script>
</asp:Content>
