<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelTyreAcc - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>页面添加/编辑界面 (ValreRelTyreAcc - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pick_TruckNo()">选择 TruckNo</button>
<button type="button" onclick="pick_PluCode()">选择 PluCode</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["SerialNo", "TruckNo", "TruckNo_Ref", "PluCode", "PluCode_Ref", "Spec", "TyreType", "TyreType_Ref", "TyrePos", "TyrePos_Ref", "PcNo", "PlanMil", "UseDate", "RoofDate", "RealMil", "ScrapDate", "ScrapMil", "YkMil", "OrgCode", "Remark"]);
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
function pick_TruckNo() { View.picker("TruckNo", '<%= Url.Action("GetTruckNoList") %>', { condition: "" }); }
function pick_PluCode() { View.picker("PluCode", '<%= Url.Action("GetDataList", "MsTruckPlu") %>', { start: 0, limit: 100, sort: "", condition: "" }, { Spec: "Spec" }); }
load();
</script>
</asp:Content>
