<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsLsPluAcc - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>配件台账 (MsLsPluAcc - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pick_OrgCode()">选择 OrgCode</button>
<button type="button" onclick="pick_CkCode()">选择 CkCode</button>
<button type="button" onclick="pick_PluCode()">选择 PluCode</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["SerialNo", "JzDate", "UserCode", "UserName", "TzType", "TzType_Ref", "BillNo", "OrgCode", "OrgCode_Ref", "PluCode", "PluCode_Ref", "CkCode", "CkCode_Ref", "JxFsCount", "JxJcCount", "Remark"]);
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
function pick_OrgCode() { View.picker("OrgCode", '<%= Url.Action("GetOrgCodeList") %>', {}); }
function pick_CkCode() { View.picker("CkCode", '<%= Url.Action("GetCkCodeList") %>', {}, { CkCode: "OrgCode" }); }
function pick_PluCode() { View.picker("PluCode", '<%= Url.Action("GetDataList", "MsTruckPlu") %>', { start: 0, limit: 100, sort: "", condition: "" }); }
load();
</script>
</asp:Content>
