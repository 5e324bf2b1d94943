<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelPc - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(ValreRelPc - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="pickBill()">选择托单 (RefBillNo)</button>
<button type="button" onclick="View.picker('TruckNo', '<%= Url.Action("GetTruckNoList") %>', { condition: '' }, { DrvCode: 'DrvCode', DrvName: 'DrvName', Mobile: 'Mobile' })">选择 TruckNo (GetTruckNoList)</button>
<button type="button" onclick="View.picker('DrvName', '<%= Url.Action("GetDrvNameList") %>', { condition: '' }, { DrvCode: 'DrvCode', Mobile: 'Mobile' })">选择 DrvName (GetDrvNameList)</button>
<button type="button" onclick="View.picker('YardCode', '<%= Url.Action("GetCustomYardRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { YardCode: 'CustCode', YardName: 'CustName' })">选择 YardCode (GetCustomYardRefList)</button>
<button type="button" onclick="View.picker('RtnYardCode', '<%= Url.Action("GetCustomYardRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { RtnYardCode: 'CustCode', RtnYardName: 'CustName' })">选择 RtnYardCode (GetCustomYardRefList)</button>
<button type="button" onclick="View.picker('ContainerType', '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { ContainerType: 'CtnCode', ContainerType_Ref: 'CtnName' })">选择 ContainerType (GetCtnRefList)</button>
<button type="button" onclick="View.picker('ContainerNo', '<%= Url.Action("GetContainerNoList") %>', { pcbillNo: View.col(loaded, 'BillNo'), bsBillNo: View.col(loaded, 'RefBillNo') })">选择 ContainerNo (GetContainerNoList, 托单的箱)</button>
<button type="button" onclick="View.picker('SealNo', '<%= Url.Action("GetSealNoList") %>', { bsBillNo: View.col(loaded, 'RefBillNo') }, { ContainerNo: 'ContainerNo', SealNo: 'SealNo' })">选择 SealNo (GetSealNoList)</button>
<button type="button" onclick="save()">保存</button>
<h3>GetFeeFixBodyList</h3>
<button type="button" onclick="View.addSerialRow('sub_GetFeeFixBodyList', ['BillNo', 'SerialNo', 'CreditDebit', 'CreditDebit_Ref', 'FeeTypeCode', 'FeeTypeCode_Ref', 'FeeTypeName', 'DistCount', 'Price', 'FsTotal', 'JsTotal', 'Remark', 'GId', 'FeeStatus', 'FeeStatus_Ref', 'SubmitDate', 'Auditoperator', 'AuditDate', 'AuditStatus'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeFixBodyList')">删除行</button>
<table id="sub_GetFeeFixBodyList" border="1"></table>
<h3>费用 (ch_fee, MsChFee GetDataList)</h3>
<div id="feebox"></div>
<div id="acts">
<div><label>refbillno <input id="a_GetDataList_refbillno" value="" /></label> <button type="button" onclick="GetDataList()">GetDataList 取得主票派车</button></div>
<div> <button type="button" onclick="GetDataList_ZALDEREN()">GetDataList_ZALDEREN 取得联单派车</button></div>
<div><label>refbillno <input id="a_GetSBPC_refbillno" value="" /></label> <button type="button" onclick="GetSBPC()">GetSBPC 取可双背路单派车列表</button></div>
<div> <button type="button" onclick="Delete()">Delete 删除派车单</button></div>
<div><label>PC_BILLNO <input id="a_AddSB_PC_BILLNO" value="" /></label> <button type="button" onclick="AddSB()">AddSB 派车双背路单</button></div>
<div> <button type="button" onclick="DeletePC()">DeletePC 删除</button></div>
<div><button type="button" onclick="SetPGID()">SetPGID 批量设置派车单pgid字段 (选中的派车单归入本派车单)</button></div>
<div><label>isEnd <input id="a_SetEnd_isEnd" value="" /></label> <button type="button" onclick="SetEnd()">SetEnd 批量设置派车单完成状态</button></div>
<div> <button type="button" onclick="GetTruckNoList()">GetTruckNoList</button></div>
<div> <button type="button" onclick="GetTruckNoCanUse()">GetTruckNoCanUse</button></div>
<div> <button type="button" onclick="GetDrvNameList()">GetDrvNameList</button></div>
<div><label>truckNo <input id="a_GetTruckFuel_truckNo" value="" /></label> <label>loadType <input id="a_GetTruckFuel_loadType" value="" /></label> <label>ton <input id="a_GetTruckFuel_ton" value="0" /></label> <label>mil <input id="a_GetTruckFuel_mil" value="0" /></label> <button type="button" onclick="GetTruckFuel()">GetTruckFuel</button></div>
<div> <button type="button" onclick="MsChFee_GetDataList()">MsChFee_GetDataList 获取确认费用</button></div>
<div> <button type="button" onclick="MsChFee_GetAuditDataList()">MsChFee_GetAuditDataList 获取审核确认费用</button></div>
<div> <button type="button" onclick="MsChFee_GetAuditDataList_ALL()">MsChFee_GetAuditDataList_ALL 获取审核确认费用</button></div>
<div><label>newStatus <input id="a_MsChFee_Audit_newStatus" value="0" /></label> <button type="button" onclick="MsChFee_Audit()">MsChFee_Audit 审核费用</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "UserCode", "UserName", "OrgCode", "OrgName", "TruckNo", "TruckNo_Ref", "DrvCode", "DrvName", "DrvName_Ref", "Mobile", "ExpDate", "ContainerType", "ContainerType_Ref", "ContainerQty", "ContainerNo", "SealNo", "VoyVeg", "VoyVeg_Ref", "EtDate", "EndPortDate", "MblNo", "YardCode", "YardCode_Ref", "YardName", "RtnYardCode", "RtnYardCode_Ref", "RtnYardName", "DstArea", "DetiNation", "NoLoadMil", "OverLoadMil", "RatedFuel", "FuelQty", "Remark", "FeeStatus", "RefBillNo", "BsType", "GId"]);
View.feeList("feebox", "sub_fee");
function load(refbillno) {   // again after an action: the dispatch open (a new one once saved) by its GID
    var cond = handle === "edit" && View.reopen(loaded, "GID", "GId");
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: cond, refbillno: refbillno || View.query("refbillno") }, function (r) {
        loaded = View.found(r)[0] || {}; if (handle === "add") loaded.RefBillNo = refbillno || View.query("refbillno"); View.fill("fields", loaded);
        load_GetFeeFixBodyList();
        View.loadFees("sub_fee", View.col(loaded, "GId"));
    });
}
// its fixed fees are stored under the dispatch's GId (the head's bill-number field, as its fees)
function load_GetFeeFixBodyList() { View.load("sub_GetFeeFixBodyList", '<%= Url.Action("GetFeeFixBodyList") %>', { billno: View.col(loaded, "GId") }, function () { View.editable("sub_GetFeeFixBodyList"); }); }
// The dispatch's containers are its ContainerNo and SealNo (chosen from its bill's); Save reads no ctnbody, so none is sent.
function save() {
    var f = View.fees("sub_fee");
    f.opstatus = handle; f.data = JSON.stringify(View.read("fields", loaded)); f.ctnbody = "[]"; f.ctndelbody = "[]";
    f.fixbody = JSON.stringify(View.rowsOf("sub_GetFeeFixBodyList")); f.fixdelbody = JSON.stringify(document.getElementById("sub_GetFeeFixBodyList").deleted || []);
    View.post('<%= Url.Action("Save") %>', f, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetFeeFixBodyList();
        if (r.Success || r.success) View.loadFees("sub_fee", View.col(loaded, "GId"));
    });
}
function GetDataList() {
    View.load("result", '<%= Url.Action("GetDataList") %>', { refbillno: View.val("a_GetDataList_refbillno", loaded, "refbillno") });
}
function GetDataList_ZALDEREN() {
    View.load("result", '<%= Url.Action("GetDataList_ZALDEREN") %>', { condition: View.key("BillNo", View.col(loaded, "BillNo")) });
}
function GetSBPC() {
    View.load("result", '<%= Url.Action("GetSBPC") %>', { condition: View.key("BillNo", View.col(loaded, "BillNo")), refbillno: View.val("a_GetSBPC_refbillno", loaded, "refbillno") });
}
function Delete() {
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(View.read("fields", loaded)) }, function (r) { if (r.Success || r.success) load(); });
}
function AddSB() {
    View.post('<%= Url.Action("AddSB") %>', { BS_BILLNO: (View.col(loaded, "BS_BILLNO") || View.col(loaded, "BILLNO")), PC_BILLNO: View.val("a_AddSB_PC_BILLNO", loaded, "PC_BILLNO") }, function (r) { if (r.Success || r.success) load(); });
}
function DeletePC() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeletePC?")) return;
    View.post('<%= Url.Action("DeletePC") %>', { BS_BILLNO: (View.col(loaded, "BS_BILLNO") || View.col(loaded, "BILLNO")), data: JSON.stringify(View.read("fields", loaded)) }, function (r) { if (r.Success || r.success) load(); });
}
function SetPGID() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetPGID") %>', { GIDList: View.cols(rows, "GID"), PGID: View.col(loaded, "GId") }, function (r) { if (r.Success || r.success) load(); });
}
function SetEnd() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetEnd") %>', { GIDList: View.cols(rows, "GID"), isEnd: View.val("a_SetEnd_isEnd", loaded, "isEnd") }, function (r) { if (r.Success || r.success) load(); });
}
function GetTruckNoList() {
    View.load("result", '<%= Url.Action("GetTruckNoList") %>', { condition: View.key("BillNo", View.col(loaded, "BillNo")), query: View.key("BillNo", View.col(loaded, "BillNo")) });
}
function GetTruckNoCanUse() {
    View.load("result", '<%= Url.Action("GetTruckNoCanUse") %>', { condition: View.key("BillNo", View.col(loaded, "BillNo")), query: View.key("BillNo", View.col(loaded, "BillNo")) });
}
function GetDrvNameList() {
    View.load("result", '<%= Url.Action("GetDrvNameList") %>', { condition: View.key("BillNo", View.col(loaded, "BillNo")) });
}
function GetTruckFuel() {
    View.load("result", '<%= Url.Action("GetTruckFuel") %>', { truckNo: View.val("a_GetTruckFuel_truckNo", loaded, "truckNo"), loadType: View.val("a_GetTruckFuel_loadType", loaded, "loadType"), ton: View.val("a_GetTruckFuel_ton", loaded, "ton"), mil: View.val("a_GetTruckFuel_mil", loaded, "mil") });
}
function MsChFee_GetDataList() {
    View.load("result", '<%= Url.Action("GetDataList", "MsChFee") %>', { billno: View.col(loaded, "GId") });
}
function MsChFee_GetAuditDataList() {
    View.load("result", '<%= Url.Action("GetAuditDataList", "MsChFee") %>', { billno: View.col(loaded, "GId") });
}
function MsChFee_GetAuditDataList_ALL() {
    View.load("result", '<%= Url.Action("GetAuditDataList_ALL", "MsChFee") %>', { billno: View.col(loaded, "GId") });
}
function MsChFee_Audit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Audit", "MsChFee") %>', { newStatus: View.val("a_MsChFee_Audit_newStatus", loaded, "newStatus"), list: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) load(); });
}
// The bill (ValreRelBs) a dispatch is made from: chosen from the bills' list; a new dispatch takes the bill's fields (GetData's refbillno).
function pickBill() {
    View.load("result", '<%= Url.Action("GetDataList", "ValreRelBs") %>', { start: 0, limit: 100, sort: "", condition: "" });
    document.getElementById("result").onopen = function (row) {
        if (handle === "add") load(View.col(row, "BillNo")); else document.getElementById("f_RefBillNo").value = View.col(row, "BillNo");
    };
}
load();
</script>
</asp:Content>
