<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBs - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>业务托单 (ValreRelBs - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="if (View.col(loaded, 'BillNo')) location.href = '<%= Url.Action("Edit", "ValreRelPc") %>?handle=add&refbillno=' + encodeURIComponent(View.col(loaded, 'BillNo')); else alert('请先保存托单')">派车 (ValreRelPc)</button>
<button type="button" onclick="View.picker('CustCode', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { CustName: 'CustName' })">选择 CustCode (GetCustomRefList)</button>
<button type="button" onclick="View.picker('SendYardCode', '<%= Url.Action("GetCustomYardRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { SendYardName: 'CustName' })">选择 SendYardCode (GetCustomYardRefList)</button>
<button type="button" onclick="View.picker('SalesCode', '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { SalesCode: 'UserCode', SalesName: 'UserName' })">选择 SalesCode (GetUserRefList)</button>
<h3>GetCtnBodyList</h3>
<button type="button" onclick="View.addSerialRow('sub_GetCtnBodyList', ['BillNo', 'SerialNo', 'ContainerType', 'ContainerType_Ref', 'ContainerQty', 'ContainerNo', 'SealNo'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetCtnBodyList')">删除行</button>
<button type="button" onclick="View.pickCell('sub_GetCtnBodyList', '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { ContainerType: 'CtnCode', ContainerType_Ref: 'CtnName' })">选中行的 ContainerType (GetCtnRefList)</button>
<table id="sub_GetCtnBodyList" border="1"></table>
<h3>GetFeeBodyList</h3>
<button type="button" onclick="View.addSerialRow('sub_GetFeeBodyList', ['BillNo', 'SerialNo', 'CreditDebit', 'CreditDebit_Ref', 'FeeTypeCode', 'FeeTypeCode_Ref', 'FeeTypeName', 'DistCount', 'Price', 'FsTotal', 'JsTotal', 'Remark', 'GId', 'FeeStatus', 'FeeStatus_Ref', 'SubmitDate', 'Auditoperator', 'AuditDate', 'AuditStatus'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeBodyList')">删除行</button>
<button type="button" onclick="View.pickCell('sub_GetFeeBodyList', '<%= Url.Action("GetFeeTypeRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { FeeTypeCode: 'FeeCode', FeeTypeCode_Ref: 'CodeAndName', FeeTypeName: 'Name' })">选中行的 FeeTypeCode (GetFeeTypeRefList)</button>
<table id="sub_GetFeeBodyList" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "UserCode", "UserName", "OrgCode", "OrgName", "LogisticsNo", "CustCode", "CustName", "CustName_Ref", "CustDate", "VoyVeg", "VoyVeg_Ref", "EtDate", "EndPortDate", "MblNo", "SalesCode", "SalesCode_Ref", "SalesName", "DispatchCode", "DispatchCode_Ref", "DispatchName", "SendYardCode", "SendYardCode_Ref", "SendYardName", "RtnYardCode", "RtnYard", "DstArea", "DetiNation", "DetiLinkTel", "DetiLinkMan", "Remark", "BsType", "BsType_Ref", "BillStatus", "BillStatus_Ref", "FeeStatus", "FeeStatus_Ref", "GId", "TimeMark", "CustLikeManCode", "CustLikeManName", "CustTel", "NeadLoadDate", "NeedArriveDate", "BillRises1", "FeeOpStatus", "FeeOpStatus_Ref", "VoyVegSe", "GoodsName", "PcType", "TruckNo"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetCtnBodyList();
        load_GetFeeBodyList();
    });
}
function load_GetCtnBodyList() { View.load("sub_GetCtnBodyList", '<%= Url.Action("GetCtnBodyList") %>', { billno: View.col(loaded, "billno") }, function () { View.editable("sub_GetCtnBodyList"); }); }
function load_GetFeeBodyList() { View.load("sub_GetFeeBodyList", '<%= Url.Action("GetFeeBodyList") %>', { billno: View.col(loaded, "billno") }, function () { View.editable("sub_GetFeeBodyList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), ctnbody: JSON.stringify(View.rowsOf("sub_GetCtnBodyList")), ctndelbody: JSON.stringify(document.getElementById("sub_GetCtnBodyList").deleted || []), fixbody: JSON.stringify(View.rowsOf("sub_GetFeeBodyList")), fixdelbody: JSON.stringify(document.getElementById("sub_GetFeeBodyList").deleted || []), chfeebody: "[]", chfeedelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetCtnBodyList();
        if (r.Success || r.success) load_GetFeeBodyList();
    });
}
load();
</script>
</asp:Content>
