<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WlTruck - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车辆信息编辑 (WlTruck - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="View.picker('OrgCode', '<%= Url.Action("GetOrgCodeList", "MsLsPluAcc") %>', {}, { OrgCode: 'OrgCode' })">选择 OrgCode</button>
<button type="button" onclick="View.picker('DepCode', '<%= Url.Action("GetOrgCodeList", "MsLsPluAcc") %>', {}, { DepCode: 'OrgCode' })">选择 DepCode</button>
<button type="button" onclick="View.picker('DrvCode', '<%= Url.Action("GetDrvCodeList") %>', {}, { DrvCode_Ref: 'DrvName' })">选择 DrvCode</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["OrgCode", "TruckNo", "TruckSpec", "TruckType", "TruckType_Ref", "TrunkColor", "TrunkBrand", "LoadCount", "CjNo", "FdjNo", "GzDate", "ZrDate", "DrvCode", "DrvCode_Ref", "NowStatus", "DepCode", "TruncClass", "Remark"]);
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
