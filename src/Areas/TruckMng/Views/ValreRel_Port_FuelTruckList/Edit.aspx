<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port_FuelTruckList - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区加油 (ValreRel_Port_FuelTruckList - Edit)</h2>
<table id="fields"></table>
<h3>GetFuelDate (机械明细)</h3>
<button type="button" onclick="View.addRow('sub_FuelDate', ['GID', 'TRUCKNO', 'DRVCODE', 'FuelType', 'FuelQty', 'FuelDate']); newRow()">添加行</button>
<button type="button" onclick="View.delRows('sub_FuelDate')">删除行</button>
<button type="button" onclick="View.pickCell('sub_FuelDate', '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: '' }, { TRUCKNO: 'TruckNo' })">选中行的 TRUCKNO</button>
<button type="button" onclick="View.pickCell('sub_FuelDate', '<%= Url.Action("GetDrvNameList", "ValreRelPc") %>', { condition: '' }, { DRVCODE: 'DrvCode' })">选中行的 DRVCODE</button>
<table id="sub_FuelDate" border="1"></table>
<h3>GetFuelPrice (加油价格)</h3>
<label>begin date <input id="a_GetFuelPrice_begin" /></label> <label>end date <input id="a_GetFuelPrice_end" /></label>
<button type="button" onclick="load_FuelPrice()">GetFuelPrice</button>
<table id="sub_FuelPrice" border="1"></table>
<button type="button" onclick="save('FuelDate')">保存 机械明细</button>
<button type="button" onclick="save('FuelPrice')">保存 加油价格</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the truck's fuel (GetFuelTruck) over its days (GetFuelDate, typed into), and the days' prices (GetFuelPrice); SaveFuelDate saves
// one of the two lists at a time: a row that the list gave is changed (its inserted mark set), a new one (a new GID) added
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["TRUCKNO", "DRVCODE", "FuelType", "FuelQty", "begindate", "enddate", "Amount"]);
function mark(id) { var rows = document.getElementById(id).rowsData || []; for (var i = 0; i < rows.length; i++) if (!rows[i].inserted) rows[i].inserted = "1"; }
function newRow() { var rows = document.getElementById("sub_FuelDate").rowsData, r = rows[rows.length - 1]; r.GID = View.guid(); r.TRUCKNO = View.val("f_TRUCKNO"); r.FuelType = View.val("f_FuelType"); View.table("sub_FuelDate", rows); View.editable("sub_FuelDate"); }
function load() {
    View.post('<%= Url.Action("GetFuelTruck") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_FuelDate();
    });
}
function load_FuelDate() {
    var cond = handle === "edit" ? View.query("condition") : "1=2";
    View.load("sub_FuelDate", '<%= Url.Action("GetFuelDate") %>', { start: 0, limit: 1000, sort: "", condition: cond }, function () { mark("sub_FuelDate"); document.getElementById("sub_FuelDate").deleted = []; View.editable("sub_FuelDate"); });
}
function load_FuelPrice() {
    View.load("sub_FuelPrice", '<%= Url.Action("GetFuelPrice") %>', { start: 0, limit: 1000, sort: "", condition: "'" + View.val("a_GetFuelPrice_begin").replace(/'/g, "") + "','" + View.val("a_GetFuelPrice_end").replace(/'/g, "") + "'", condition2: "" }, function (rows) {
        for (var i = 0; i < rows.length; i++) if (!rows[i].inserted && rows[i].Price !== "") rows[i].inserted = "1";
        View.editable("sub_FuelPrice");
    });
}
function save(which) {
    var f = { FuelDate: "[]", FuelDateDel: "[]", FuelPrice: "[]", FuelPriceDel: "[]" };
    if (which === "FuelDate") { f.FuelDate = JSON.stringify(View.rowsOf("sub_FuelDate")); f.FuelDateDel = JSON.stringify(document.getElementById("sub_FuelDate").deleted || []); }
    else f.FuelPrice = JSON.stringify(View.rowsOf("sub_FuelPrice").filter(function (r) { return r.Price !== undefined; }));
    View.post('<%= Url.Action("SaveFuelDate") %>', f, function (r) {
        if (!(r.Success || r.success)) return;
        if (which === "FuelDate") load_FuelDate(); else load_FuelPrice();
    });
}
load();
</script>
</asp:Content>
