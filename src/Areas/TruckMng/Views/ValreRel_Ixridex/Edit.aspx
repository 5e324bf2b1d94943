<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Ixridex - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>运单处理 (ValreRel_Ixridex - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" id="wx" onclick="save('<%= Url.Action("CreateWXPC") %>')">CreateWXPC 新建维修派车单</button>
<button type="button" onclick="View.picker('TruckNo', '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: '' })">选择 TruckNo</button>
<button type="button" onclick="View.picker('DrvCode', '<%= Url.Action("GetDrvNameList", "ValreRelPc") %>', { condition: '' }, { DrvName: 'DrvName' })">选择 DrvCode</button>
<button type="button" onclick="View.picker('ContainerType', '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { ContainerType: 'CtnCode', ContainerType_Ref: 'CtnName' })">选择 ContainerType</button>
<table id="result" border="1"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "UserCode", "UserName", "OrgCode", "OrgName", "TruckNo", "TruckNo_Ref", "DrvCode", "DrvName", "DrvName_Ref", "Mobile", "ExpDate", "ContainerType", "ContainerType_Ref", "ContainerQty", "VoyVeg", "VoyVeg_Ref", "EtDate", "EndPortDate", "MblNo", "YardCode", "YardCode_Ref", "YardName", "RtnYardCode", "RtnYardCode_Ref", "RtnYardName", "FuelQty", "OilLrDate", "OilUser", "OilUser_Ref", "FeeStatus"]);
function load() {   // a row to change: the list's row of its key (the controller has no GetData)
    loaded = {};
    if (handle === "edit") View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
// a new dispatch is made by CreatePC (or CreateWXPC, a repair dispatch) with a new key; SavePC changes a listed one
if (handle === "edit") document.getElementById("wx").style.display = "none";
function save(url) {
    var d = View.read("fields", loaded);
    if (handle !== "edit") d.GId = View.guid();
    View.post(url || (handle === "edit" ? '<%= Url.Action("SavePC") %>' : '<%= Url.Action("CreatePC") %>'), { data: JSON.stringify(View.isoDates([d])[0]) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
