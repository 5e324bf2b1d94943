<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="KfCg - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>编辑页面 (KfCg - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="View.picker('CkCode', '<%= Url.Action("GetCkCodeList", "MsLsPluAcc") %>', {}, { CkCode: 'OrgCode', CkName: 'OrgName' })">选择 CkCode</button>
<button type="button" onclick="View.picker('CgyCode', '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { CgyCode: 'UserCode', CgyName: 'UserName' })">选择 CgyCode</button>
<h3>GetBodyList 表身列表</h3>
<button type="button" onclick="View.addSerialRow('sub_GetBodyList', ['SerialNo', 'PluCode', 'PluName', 'Spec', 'Unit', 'Price', 'CgCount', 'Remark'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetBodyList')">删除行</button>
<button type="button" onclick="View.pickCell('sub_GetBodyList', '<%= Url.Action("GetDataList", "MsTruckPlu") %>', { start: 0, limit: 100, sort: '', condition: '' }, { PluCode: 'PluCode', PluName: 'PluName', Spec: 'Spec', Unit: 'Unit' })">选中行的 PluCode (MsTruckPlu)</button>
<table id="sub_GetBodyList" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "LrTime", "RzDate", "RzTime", "JzDate", "UserCode", "UserName", "TimeMark", "OrgCode", "OrgName", "CkCode", "CkName", "PluType", "PluType_Ref", "CgDate", "CgyCode", "CgyCode_Ref", "CgyName", "CgCount", "CgTotal", "SdCount", "ZxFlag", "ZxFlag_Ref", "Remark"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetBodyList();
    });
}
function load_GetBodyList() { View.load("sub_GetBodyList", '<%= Url.Action("GetBodyList") %>', { billno: View.col(loaded, "billno") }, function () { View.editable("sub_GetBodyList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetBodyList")), delbody: JSON.stringify(document.getElementById("sub_GetBodyList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetBodyList();
    });
}
load();
</script>
</asp:Content>
