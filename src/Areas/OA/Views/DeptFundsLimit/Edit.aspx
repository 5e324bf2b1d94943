<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="DeptFundsLimit - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>dt界面 (DeptFundsLimit - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_DEPTNAME()">选择 DEPTNAME (GetDeptList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "DEPTID", "DEPTNAME", "COMPANYID", "Limit_1", "Limit_2", "Limit_3", "INSERTED"]);
function load() {   // a row to change: the list's row of its key (the controller has no GetData)
    loaded = {};
    if (handle === "edit") View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { ProjectBody: JSON.stringify([View.read("fields", loaded)]), ProjectDelBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_DEPTNAME() { View.picker("DEPTNAME", '<%= Url.Action("GetDeptList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { DEPTID: "GID" }); }
load();
</script>
</asp:Content>
