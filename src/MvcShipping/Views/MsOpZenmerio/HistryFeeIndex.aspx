<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpZenmerio - HistryFeeIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>历史费用 (MsOpZenmerio - HistryFeeIndex)</h2>

<table id="bill" border="1"></table>
<h3>本票费用</h3>
<table id="own" border="1"></table>
<h3>同一客户的其他业务 (GetDataList)</h3>
<table id="others" border="1"></table>
<h3>所选业务的费用</h3>
<table id="history" border="1"></table>
<button type="button" onclick="copy()">所选费用加入本票 (MsChFee Save)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen bill's customer's other sea import bills; a click on one lists its fees, and the fees chosen there (Ctrl adds)
// are added to this bill as new fees (MsChFee's Save under its BSNO), which its fee list then shows.
var bill = null;
function feeRows(a) { return View.found(a).map(function (f) { return { GId: f.GId, BsNo: f.BsNo, FeeType: f.FeeType, FeeName: f.FeeName, CustomerName: f.CustomerName, Unit: f.Unit, UnitPrice: f.UnitPrice, Quantity: f.Quantity, Amount: f.Amount, Currency: f.Currency, ExChangerate: f.ExChangerate, FeeStatus_Ref: f.FeeStatus_Ref, Remark: f.Remark }; }); }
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
function copy() { var rows = View.need("history"); if (!rows || !bill) return; View.post('<%= Url.Action("Save", "MsChFee") %>', { bsno: bill.BSNO, chfeebody: JSON.stringify(newFees(rows)) }, function (r) { if (r.Success) fees("own", bill.BSNO); }); }
document.getElementById("others").addEventListener("click", function () { var o = View.chosen("others")[0]; if (o) fees("history", o.BSNO); else View.table("history", []); });
View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.query("condition") }, function (r) {
    bill = View.record(r) || {}; if (!bill.BSNO) return;
    View.table("bill", [{ BSNO: bill.BSNO, CUSTNO: bill.CUSTNO, MBLNO: bill.MBLNO, CUSTOMERNAME: bill.CUSTOMERNAME, VESSEL: bill.VESSEL, VOYNO: bill.VOYNO }]);
    fees("own", bill.BSNO);
    View.load("others", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("CUSTOMERNAME", bill.CUSTOMERNAME) + " and BSNO<>" + View.key("", bill.BSNO).slice(1) }, function (rows) {
        View.table("others", rows.map(function (o) { return { BSNO: o.BSNO, CUSTNO: o.CUSTNO, MBLNO: o.MBLNO, VESSEL: o.VESSEL, VOYNO: o.VOYNO, ETA: o.ETA, BSDATE: o.BSDATE }; }));
    });
});
</script>
</asp:Content>
