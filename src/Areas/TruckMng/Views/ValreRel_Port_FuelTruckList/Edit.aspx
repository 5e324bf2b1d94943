<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port_FuelTruckList - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区加油 (ValreRel_Port_FuelTruckList - Edit)</h2>
<table id="fields"></table>
<label>FuelDate <input id="a_SaveFuelDate_FuelDate" value="" /></label>
<label>FuelDateDel <input id="a_SaveFuelDate_FuelDateDel" value="" /></label>
<label>FuelPrice <input id="a_SaveFuelDate_FuelPrice" value="" /></label>
<label>FuelPriceDel <input id="a_SaveFuelDate_FuelPriceDel" value="" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["TRUCKNO", "DRVCODE", "FuelType", "FuelQty", "begindate", "enddate", "Amount"]);
function load() {
    View.post('<%= Url.Action("GetFuelTruck") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("SaveFuelDate") %>', { FuelDate: View.val("a_SaveFuelDate_FuelDate", loaded, "FuelDate"), FuelDateDel: View.val("a_SaveFuelDate_FuelDateDel", loaded, "FuelDateDel"), FuelPrice: View.val("a_SaveFuelDate_FuelPrice", loaded, "FuelPrice"), FuelPriceDel: View.val("a_SaveFuelDate_FuelPriceDel", loaded, "FuelPriceDel") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
