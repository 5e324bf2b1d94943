<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_ZALDEREN_FuelTruckList - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车队加油导入 (ValreRel_ZALDEREN_FuelTruckList - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="View.picker('TRUCKNO', '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: '' })">选择 TRUCKNO</button>
<button type="button" onclick="View.picker('DRVCODE', '<%= Url.Action("GetDrvNameList", "ValreRelPc") %>', { condition: '' }, { DRVNAME: 'DrvName' })">选择 DRVCODE</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "TRUCKNO", "DRVCODE", "DRVNAME", "EXPDATE_BGN", "EXPDATE_END", "REALFUEL", "FUELPRICE", "FUELPRICE_AGIO", "AMOUNT", "REMARK", "RATEDFUEL", "OVERLOADMIL", "FUELRATE", "SAVEAMOUNT", "TimeMark", "RatedFuelAmount", "FuelRemain"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
