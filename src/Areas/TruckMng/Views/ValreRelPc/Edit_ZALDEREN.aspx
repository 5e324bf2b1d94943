<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelPc - Edit_ZALDEREN" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>联单派车 (ValreRelPc - Edit_ZALDEREN)</h2>
<table id="fields"></table>
<button type="button" onclick="View.picker('TruckNo', '<%= Url.Action("GetTruckNoList") %>', { condition: '' }, { DrvCode: 'DrvCode', DrvName: 'DrvName', Mobile: 'Mobile' })">选择 TruckNo (GetTruckNoList)</button>
<button type="button" onclick="View.picker('DrvName', '<%= Url.Action("GetDrvNameList") %>', { condition: '' }, { DrvCode: 'DrvCode', Mobile: 'Mobile' })">选择 DrvName (GetDrvNameList)</button>
<button type="button" onclick="View.picker('YardCode', '<%= Url.Action("GetCustomYardRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { YardCode: 'CustCode', YardName: 'CustName' })">选择 YardCode (GetCustomYardRefList)</button>
<button type="button" onclick="View.picker('RtnYardCode', '<%= Url.Action("GetCustomYardRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { RtnYardCode: 'CustCode', RtnYardName: 'CustName' })">选择 RtnYardCode (GetCustomYardRefList)</button>
<button type="button" onclick="View.picker('ContainerType', '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { ContainerType: 'CtnCode', ContainerType_Ref: 'CtnName' })">选择 ContainerType (GetCtnRefList)</button>
<button type="button" onclick="View.picker('ContainerNo', '<%= Url.Action("GetContainerNoList") %>', { pcbillNo: View.col(loaded, 'BillNo'), bsBillNo: View.col(loaded, 'RefBillNo') })">选择 ContainerNo (GetContainerNoList, 托单的箱)</button>
<button type="button" onclick="View.picker('SealNo', '<%= Url.Action("GetSealNoList") %>', { bsBillNo: View.col(loaded, 'RefBillNo') }, { ContainerNo: 'ContainerNo', SealNo: 'SealNo' })">选择 SealNo (GetSealNoList)</button>
<button type="button" onclick="save()">保存 (Save_ZALDEREN)</button>
<h3>费用 (ch_fee, MsChFee GetDataList)</h3>
<div id="feebox"></div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "UserCode", "UserName", "OrgCode", "OrgName", "TruckNo", "TruckNo_Ref", "DrvCode", "DrvName", "DrvName_Ref", "Mobile", "ExpDate", "ContainerType", "ContainerType_Ref", "ContainerQty", "ContainerNo", "SealNo", "VoyVeg", "VoyVeg_Ref", "EtDate", "EndPortDate", "MblNo", "YardCode", "YardCode_Ref", "YardName", "RtnYardCode", "RtnYardCode_Ref", "RtnYardName", "DstArea", "DetiNation", "NoLoadMil", "OverLoadMil", "RatedFuel", "FuelQty", "Remark", "FeeStatus", "RefBillNo", "BsType", "GId"]);
View.feeList("feebox", "sub_fee");
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), refbillno: View.query("refbillno") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        View.loadFees("sub_fee", View.col(loaded, "GId"));
    });
}
// Save_ZALDEREN numbers a new 联单派车 by the bill-number rule 陆运派车 and marks its bill's truck status; Save reads no ctnbody.
function save() {
    var f = View.fees("sub_fee");
    f.opstatus = handle; f.data = JSON.stringify(View.read("fields", loaded)); f.ctnbody = "[]"; f.ctndelbody = "[]"; f.fixbody = "[]"; f.fixdelbody = "[]";
    View.post('<%= Url.Action("Save_ZALDEREN") %>', f, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) View.loadFees("sub_fee", View.col(loaded, "GId"));
    });
}
load();
</script>
</asp:Content>
