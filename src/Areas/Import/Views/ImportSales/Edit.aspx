<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportSales - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>销售订单 (ImportSales - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetDetailList 销售明细 (its cells are typed into)</h3>
<button type="button" onclick="DeleteDetail()">DeleteDetail</button>
<table id="sub_detail" border="1"></table>
<h3>GetCargoList 可售货物 (AddSales adds the chosen ones)</h3>
<button type="button" onclick="AddSales()">AddSales</button>
<table id="cargo" border="1"></table>
<h3>GetFeeList 费用列表</h3>
<button type="button" onclick="View.addRow('sub_GetFeeList', ['FeeType', 'FeeName', 'CustomerName', 'UnitPrice', 'Quantity', 'Amount', 'Currency', 'ExChangerate', 'Remark'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeList')">删除行</button>
<table id="sub_GetFeeList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CARGONAME()">选择 CARGONAME (GetCargoRefList)</button></div>
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
<div> <button type="button" onclick="SaveFee()">SaveFee</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "SALESNO", "CUSTOMERNAME", "OP", "SALER", "CORPID", "DEPTGID", "CARGONAME", "REMARK", "CURRENCY", "EXCHANGERATE", "AMOUNT", "AMOUNTRMB", "SALESDATE", "DELIVERYDATE", "DELIVERYADDRESS", "DELIVERYCONTACTS", "DELIVERYTEL", "BSSTATUS", "FEESTATUS", "TimeMark", "OPRef", "SALERRef", "BSSTATUSRef", "FEESTATUSRef", "DELIVERYWEIGHT", "MAINSTATE", "SALESTATUS", "MAINSTATERef", "SALESTATUSRef", "Forecast_Amount", "Forecast_Remain", "WHX_YS", "KERENKUAN", "DAIRENKUAN", "REPLY", "ISMAKED", "PREPAYMENT", "FUNDRATE", "SALES_AMOUNT", "SALES_SETTLEMENT", "SALEINFO", "DeliveryInfo", "PAYCOMPANY", "AMOUNTRMB_ACT", "AMOUNTRMB_REMAIN", "ArrivalDate", "ISINVOICE", "ISINVOICE_REF", "port"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetFeeList(); load_detail();
    });
}
function load_GetFeeList(said) { document.getElementById("sub_GetFeeList").deleted = []; View.load("sub_GetFeeList", '<%= Url.Action("GetFeeList") %>', { SALESNO: View.col(loaded, "SALESNO"), sort: "" }, function () { View.editable("sub_GetFeeList"); if (said) View.say(said); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), SaleDetailList: JSON.stringify(View.rowsOf("sub_detail")), chfeebody: "[]", chfeedelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) { load_GetFeeList(r.Message || r.message); load_detail(r.Message || r.message); }
    });
}
// the order's details (by SALESNO), the cargo it can sell (AddSales: the chosen cargo's GIDs) and its fees
function load_detail(said) {
    var no = View.col(loaded, "SALESNO");
    View.load("sub_detail", '<%= Url.Action("GetDetailList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("s.SALESNO", no) }, function () { View.editable("sub_detail"); if (said) View.say(said); });
    View.load("cargo", '<%= Url.Action("GetCargoList") %>', { start: 0, limit: 1000, sort: "", condition: "" }, function () { if (said) View.say(said); });
}
function DeleteDetail() {
    var rows = View.need("sub_detail"); if (!rows || !confirm("Delete?")) return;
    View.post('<%= Url.Action("DeleteDetail") %>', { SALESNO: View.col(loaded, "SALESNO"), GIDList: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) load_detail(r.Message || r.message); });
}
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CARGONAME() { View.picker("CARGONAME", '<%= Url.Action("GetCargoRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function AddSales() {
    var rows = View.need("cargo"); if (!rows) return;
    if (!View.col(loaded, "SALESNO")) { alert("请先保存"); return; }
    View.post('<%= Url.Action("AddSales") %>', { SALESNO: View.col(loaded, "SALESNO"), CargoList: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) load_detail("AddSales: " + r.TotalCount); });
}
function SaveFee() {
    View.post('<%= Url.Action("SaveFee") %>', { SALESNO: View.col(loaded, "SALESNO"), chfeebody: JSON.stringify(View.rowsOf("sub_GetFeeList").map(function (f) {   // a new fee: its key, and the order it is listed under (GetFeeList reads SALESNO)
        if (!f.GId) f.GId = View.guid(); if (!f.SALESNO) f.SALESNO = View.col(loaded, "SALESNO"); return f; })), chfeedelbody: JSON.stringify(document.getElementById("sub_GetFeeList").deleted || []) }, function (r) { if (r.Success || r.success) load_GetFeeList(r.Message || r.message); });
}
load();
</script>
</asp:Content>
