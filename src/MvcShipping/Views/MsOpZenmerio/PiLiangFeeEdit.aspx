<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpZenmerio - PiLiangFeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>批量修改费用 (MsOpZenmerio - PiLiangFeeEdit)</h2>

<h3>所选业务</h3>
<table id="bills" border="1"></table>
<h3>所选业务的费用: 在格中改, 或选中行后删行</h3>
<table id="fees" border="1"></table>
<button type="button" onclick="View.delRows('fees')">删行</button>
<h3>每票都加上的费用</h3>
<table id="add"></table>
<button type="button" onclick="pick('FeeName', '<%= Url.Action("GetFeeTypeRefList", "MsChFee") %>')">选择 FeeName</button>
<button type="button" onclick="pick('CustomerName', '/CommMng/BasicDataRef/GetCustomRefList')">选择 CustomerName</button>
<button type="button" onclick="save()">保存 (MsChFee Save / Delete, 每票)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="result" border="1"></table>
<script type="text/javascript">
// The bills chosen on the Index (bsnos) and all their fees, typed into; the fee filled in below is added to each bill.
// 保存 sends each bill's rows to MsChFee's Save (the listed ones updated, the new one inserted under the bill) and its rows taken out to MsChFee's Delete.
var list = View.query("bsnos").split(",").filter(function (b) { return b; });
// The fees as MsChFee lists them, every column: its Save updates a listed fee from all of them.
function feeRows(a) { return View.found(a); }
// A bill's fees, receivable and payable, as MsChFee lists them (ch_fee by BsNo), into the table id.
function fees(id, bsno, done) {
    var all = [];
    View.fetch('<%= Url.Action("GetDataList", "MsChFee") %>', { billno: bsno, type: 1, optype: "op_Zenmerio", condition: "" }, function (a) {
        all = feeRows(a);
        View.fetch('<%= Url.Action("GetDataList", "MsChFee") %>', { billno: bsno, type: 2, optype: "op_Zenmerio", condition: "" }, function (b) { all = all.concat(feeRows(b)); View.table(id, all); if (done) done(all); });
    });
}
// New fee rows of a bill for MsChFee's Save: each its own GId, BsNo * (the save puts them under the bill), entered (FeeStatus 1) by the user.
function newFees(rows) { return rows.map(function (f) { return { GId: View.guid(), BsNo: "*", FeeStatus: 1, FeeType: f.FeeType, FeeName: f.FeeName, CustomerName: f.CustomerName, Unit: f.Unit || "", UnitPrice: f.UnitPrice || 0, Quantity: f.Quantity || 0, Amount: f.Amount || 0, Currency: f.Currency || "RMB", ExChangerate: f.ExChangerate || 1, Remark: f.Remark || "", WmsOutBsNo: "", EnteroPerator: "<%= Session["USERID"] %>" }; }); }
View.form("add", ["FeeType", "FeeName", "CustomerName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "Remark"]);
document.querySelector("label[for=f_FeeType]").textContent = "FeeType (1 应收, 2 应付)";
function pick(f, url) { View.picker(f, url, { condition: "" }); }
function load() {
    var all = [], n = 0; document.getElementById("fees").deleted = [];
    list.forEach(function (b) { fees("result", b, function (rows) { all = all.concat(rows); if (++n === list.length) { View.table("fees", all); View.editable("fees"); View.table("result", []); } }); });
}
function save() {
    var rows = View.rowsOf("fees"), gone = document.getElementById("fees").deleted || [], extra = View.read("add"), left = list.length;
    if (extra.FeeName && !extra.FeeType) { alert("请填写 FeeType"); return; }
    list.forEach(function (b) {
        var mine = rows.filter(function (f) { return f.BsNo === b; }).map(function (f) { var g = {}; for (var k in f) if (k !== "FeeStatus_Ref") g[k] = f[k]; g.WmsOutBsNo = ""; return g; });
        if (extra.FeeName) mine = mine.concat(newFees([extra]));
        var del = gone.filter(function (f) { return f.BsNo === b; });
        View.post('<%= Url.Action("Save", "MsChFee") %>', { bsno: b, chfeebody: JSON.stringify(mine) }, function () {
            if (del.length) View.post('<%= Url.Action("Delete", "MsChFee") %>', { bsno: b, data: View.cols(del, "GId", true) }, function () { if (--left === 0) load(); });
            else if (--left === 0) load();
        });
    });
}
if (list.length) View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.keyIn("BSNO", list) }, function (a) {
    View.table("bills", View.found(a).map(function (o) { return { BSNO: o.BSNO, CUSTNO: o.CUSTNO, MBLNO: o.MBLNO, CUSTOMERNAME: o.CUSTOMERNAME, VESSEL: o.VESSEL, VOYNO: o.VOYNO }; }));
});
if (list.length) load();
</script>
</asp:Content>
