<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ClientCompany - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>客户单位   对应  管理单位 (ClientCompany - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pick_CustomerName()">选择 CustomerName (GetCustomRefList)</button>
<button type="button" onclick="pick_CompanyName()">选择 CompanyName (GetcompanyList)</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["CustomerGID", "CompanyID", "RelationShipName", "FieldName", "Value", "Value1", "Value2", "NumValue", "INSERTED", "CustomerName", "CompanyName"]);
function load() {   // a row to change: the list's row of its key (the controller has no GetData)
    loaded = {};
    if (handle === "edit") View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { CCBody: JSON.stringify([View.read("fields", loaded)]), CCDelBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CustomerName() { View.picker("CustomerName", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { CustomerGID: "GId" }); }
function pick_CompanyName() { View.picker("CompanyName", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { CompanyID: "gid" }); }
load();
</script>
</asp:Content>
