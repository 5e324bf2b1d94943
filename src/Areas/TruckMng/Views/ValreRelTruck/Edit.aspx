<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelTruck - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车辆信息 (ValreRelTruck - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="View.picker('DrvCode', '<%= Url.Action("GetDrvCodeList") %>', {}, { DrvName: 'DrvName' })">选择 DrvCode</button>
<button type="button" onclick="View.picker('OWNER', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { OWNER: 'GId', OWNER_REF: 'CustName' })">选择 OWNER</button>
<button type="button" onclick="View.picker('LINKTRUCKNO', '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: '' }, { LINKTRUCKNO: 'TruckNo' })">选择 LINKTRUCKNO</button>
<table id="result" border="1"></table>
<h3>GetBodyList</h3>
<button type="button" onclick="View.addRow('sub_GetBodyList', [])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetBodyList')">删除行</button>
<table id="sub_GetBodyList" border="1"></table>
<h3>GetTruckMonthList 获取卡月历史记录</h3>
<button type="button" onclick="View.addRow('sub_GetTruckMonthList', ['GID', 'TRUCKNO', 'ACCDATE', 'ZJF', 'BXF', 'GZCR', 'XLCR', 'ZCR'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetTruckMonthList')">删除行</button>
<table id="sub_GetTruckMonthList" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["RowNumber", "Emissions", "Emissions_Ref", "BizProperty", "BizProperty_Ref", "NativeAddr", "MngOrg", "Property", "Property_Ref", "FuelType", "FuelType_Ref", "OrgCode", "TruckNo", "TruckSpec", "TruckType", "TruckType_Ref", "TrunkColor", "TrunkBrand", "LoadCount", "CjNo", "FdjNo", "GzDate", "ZrDate", "DrvCode", "DrvCode_Ref", "DrvName", "NowStatus", "NowStatus_Ref", "TruncClass", "NsDqDate", "VerifiType", "VerifiType_Ref", "InsureType", "InsureType_Ref", "InsureDate", "AcciDate", "AcciExplain", "DealResult", "RepairDate", "IsRotine", "Remark", "Level2Date", "UnloadFuel", "CraneFuel", "BasisFuel", "TonMilFuel", "OWNER", "OWNER_REF", "WORKNO", "LINKTRUCKNO"]);
// the truck type, chosen from its values (enum 99019)
View.choice("TruckType", '<%= Url.Action("GetTSysEnumValueList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "LangID=0 and EnumTypeID=99019" }, "EnumValueID", "EnumValueName");
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        document.getElementById("c_TruckType").value = View.col(loaded, "TruckType");
        load_GetBodyList();
        load_GetTruckMonthList();
    });
}
function load_GetBodyList() { View.load("sub_GetBodyList", '<%= Url.Action("GetBodyList") %>', { billno: (View.col(loaded, "billno") || View.col(loaded, "TruckNo")) }, function () { View.editable("sub_GetBodyList"); }); }
function load_GetTruckMonthList() { View.load("sub_GetTruckMonthList", '<%= Url.Action("GetTruckMonthList") %>', { condition: View.key("TruckNo", View.col(loaded, "TruckNo")) }, function () { View.editable("sub_GetTruckMonthList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: "[]", delbody: "[]", Cardbody: "[]", Carddelbody: "[]", TruckMonthbody: JSON.stringify(View.rowsOf("sub_GetTruckMonthList")), TruckMonthdelbody: JSON.stringify(document.getElementById("sub_GetTruckMonthList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetBodyList();
        if (r.Success || r.success) load_GetTruckMonthList();
    });
}
load();
</script>
</asp:Content>
