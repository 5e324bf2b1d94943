<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelDj - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>编辑/添加 (ValreRelDj - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pick_CustCode()">选择 CustCode (GetCustomRefList)</button>
<button type="button" onclick="pick_SalesCode()">选择 SalesCode (GetUserRefList)</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BillNo", "LrDate", "JzDate", "UserCode", "UserName", "OrgCode", "OrgName", "YwType", "TimeMark", "GId", "SalesCode", "SalesCode_Ref", "SalesName", "CustCode", "CustCode_Ref", "CustName", "CustDate", "NeedLoadDate", "NeedArriveDate", "ClsName", "PNum", "PKgs", "Weight", "Length", "Wide", "Height", "InsureTotal", "SedArea", "SedNation", "DstArea", "DetNation", "BillStatus", "BillStatus_Ref", "FeeStatus", "FeeStatus_Ref", "FeeOpStatus", "FeeOpStatus_Ref", "Remark", "OneMil", "OverPNum"]);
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
function pick_CustCode() { View.picker("CustCode", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { CustName: "CustName" }); }
function pick_SalesCode() { View.picker("SalesCode", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { SalesCode: "UserCode", SalesName: "UserName" }); }
load();
</script>
</asp:Content>
