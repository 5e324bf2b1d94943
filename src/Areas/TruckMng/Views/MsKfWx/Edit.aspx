<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsKfWx - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>填写页 (MsKfWx - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pick_TruckNo()">选择 TruckNo (GetTruckNoList)</button>
<h3>GetBodyList 维修项目</h3>
<button type="button" onclick="View.addSerialRow('sub_GetBodyList', ['WxLxCode', 'WxItem', 'QuotaHours', 'RealHours', 'SkillUser', 'KfWxUser', 'WORKAMOUNT', 'MATERIALAMOUNT', 'Remark'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetBodyList')">删除行</button>
<button type="button" onclick="View.pickCell('sub_GetBodyList', '<%= Url.Action("GetWxLxCodeList") %>', { condition: '' }, { WxLxCode: 'WxLxCode' })">选中行的 WxLxCode (GetWxLxCodeList)</button>
<button type="button" onclick="View.pickCell('sub_GetBodyList', '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { SkillUser: 'UserCode' })">选中行的 SkillUser (GetUserRefList)</button>
<button type="button" onclick="View.pickCell('sub_GetBodyList', '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { KfWxUser: 'UserCode' })">选中行的 KfWxUser (GetUserRefList)</button>
<table id="sub_GetBodyList" border="1"></table>
<h3>GetWxPluList 维修配件</h3>
<button type="button" onclick="View.addSerialRow('sub_GetWxPluList', ['PluCode', 'PluName', 'Spec', 'Unit', 'Price', 'LyCount', 'Remark'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetWxPluList')">删除行</button>
<button type="button" onclick="View.pickCell('sub_GetWxPluList', '<%= Url.Action("GetDataList", "MsTruckPlu") %>', { start: 0, limit: 100, sort: '', condition: '' }, { PluCode: 'PluCode', PluName: 'PluName', Spec: 'Spec', Unit: 'Unit', Price: 'Price' })">选中行的 PluCode (MsTruckPlu)</button>
<table id="sub_GetWxPluList" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "UserCode", "UserCode_Ref", "UserName", "TimeMark", "TruckNo", "TruckNo_Ref", "PgDate", "GzBgnDate", "GzEndDate", "OrgCode", "OrgCode_Ref", "OrgName", "PlanEndDate", "Remark", "RealMil", "REPAIRDAYS", "REPAIRAMOUNT", "MATERIALAMOUNT", "WORKAMOUNT", "TYREAMOUNT", "ACCDATE"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetBodyList();
        load_GetWxPluList();
    });
}
function load_GetBodyList() { View.load("sub_GetBodyList", '<%= Url.Action("GetBodyList") %>', { billno: View.col(loaded, "billno") }, function () { View.editable("sub_GetBodyList"); }); }
function load_GetWxPluList() { View.load("sub_GetWxPluList", '<%= Url.Action("GetWxPluList") %>', { billno: View.col(loaded, "billno") }, function () { View.editable("sub_GetWxPluList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetBodyList")), delbody: JSON.stringify(document.getElementById("sub_GetBodyList").deleted || []), bodyplu: JSON.stringify(View.rowsOf("sub_GetWxPluList")), delbodyplu: JSON.stringify(document.getElementById("sub_GetWxPluList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetBodyList();
        if (r.Success || r.success) load_GetWxPluList();
    });
}
function pick_TruckNo() { View.picker("TruckNo", '<%= Url.Action("GetTruckNoList") %>', { condition: "" }); }
load();
</script>
</asp:Content>
