<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelDjPc - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>短驾派车 (ValreRelDjPc - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="View.picker('TruckNo', '<%= Url.Action("GetTruckNoList") %>', { condition: '' })">选择 TruckNo</button>
<button type="button" onclick="View.picker('DrvName', '<%= Url.Action("GetDrvNameList") %>', { condition: '' }, { DrvCode: 'DrvCode', Mobile: 'Mobile' })">选择 DrvName</button>
<table id="result" border="1"></table>
<h3>GetBodyList 获取数据列表（Body）</h3>
<button type="button" onclick="View.addSerialRow('sub_GetBodyList', ['BillNo', 'SerialNo', 'DjBillNo', 'GId', 'CustCode', 'CustCode_Ref', 'CustName', 'ClsName', 'DepartureDate', 'LoadPlace', 'UnLoadPlace', 'PlanOverLoadMil', 'PlanNoLoadMil', 'PlanLoadCount', 'OverLoadMil', 'NoLoadMil', 'LoadCount', 'PNum', 'PKgs', 'Weight', 'RatedFuel', 'RealFuel', 'TonMil', 'WorkTime'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetBodyList')">删除行</button>
<button type="button" onclick="View.pickCell('sub_GetBodyList', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { CustCode: 'CustCode', CustName: 'CustName' })">选中行的 CustCode (GetCustomRefList)</button>
<table id="sub_GetBodyList" border="1"></table>
<h3>GetFeeFixBodyList 获取数据列表（BodyFix）</h3>
<button type="button" onclick="View.addSerialRow('sub_GetFeeFixBodyList', ['BillNo', 'SerialNo', 'CreditDebit', 'CreditDebit_Ref', 'FeeTypeCode', 'FeeTypeCode_Ref', 'FeeTypeName', 'DistCount', 'Price', 'FsTotal', 'JsTotal', 'Remark', 'GId', 'FeeStatus', 'FeeStatus_Ref', 'SubmitDate', 'Auditoperator', 'AuditDate', 'AuditStatus'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeFixBodyList')">删除行</button>
<table id="sub_GetFeeFixBodyList" border="1"></table>
<h3>GetDjBillNoList 获得集装箱磅码单号列表</h3>
<button type="button" onclick="View.addRow('sub_GetDjBillNoList', ['BillNo'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetDjBillNoList')">删除行</button>
<table id="sub_GetDjBillNoList" border="1"></table>
<h3>费用 (ch_fee, MsChFee GetDataList)</h3>
<div id="feebox"></div>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "UserName", "OrgName", "TruckNo", "DrvCode", "DrvName", "Mobile", "ExpDate", "LoadPlace", "DstArea", "DetiNation", "FactoryAddr", "LinkMan", "LinkTel", "NoLoadMil", "OverLoadMil", "RatedFuel", "RealFuel", "Ton", "LoadCount", "Remark", "BillStatus", "FeeStatus", "GId"]);
View.feeList("feebox", "sub_fee");
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetBodyList();
        load_GetFeeFixBodyList();
        load_GetDjBillNoList();
        View.loadFees("sub_fee", View.col(loaded, "GId"));
    });
}
function load_GetBodyList() { View.load("sub_GetBodyList", '<%= Url.Action("GetBodyList") %>', { billno: View.col(loaded, "GId") }, function () { View.editable("sub_GetBodyList"); }); }
function load_GetFeeFixBodyList() { View.load("sub_GetFeeFixBodyList", '<%= Url.Action("GetFeeFixBodyList") %>', { billno: View.col(loaded, "GId") }, function () { View.editable("sub_GetFeeFixBodyList"); }); }
function load_GetDjBillNoList() { View.load("sub_GetDjBillNoList", '<%= Url.Action("GetDjBillNoList") %>', { condition: View.key("BillNo", View.col(loaded, "BillNo")) }, function () { View.editable("sub_GetDjBillNoList"); }); }
function save() {
    var f = View.fees("sub_fee");
    f.opstatus = handle; f.data = JSON.stringify(View.read("fields", loaded)); f.poundbody = JSON.stringify(View.rowsOf("sub_GetBodyList")); f.pounddelbody = JSON.stringify(document.getElementById("sub_GetBodyList").deleted || []);
    f.fixbody = JSON.stringify(View.rowsOf("sub_GetFeeFixBodyList")); f.fixdelbody = JSON.stringify(document.getElementById("sub_GetFeeFixBodyList").deleted || []);
    View.post('<%= Url.Action("Save") %>', f, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetBodyList();
        if (r.Success || r.success) load_GetFeeFixBodyList();
        if (r.Success || r.success) load_GetDjBillNoList();
        if (r.Success || r.success) View.loadFees("sub_fee", View.col(loaded, "GId"));
    });
}
load();
</script>
</asp:Content>
