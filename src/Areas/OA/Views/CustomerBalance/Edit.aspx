<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="CustomerBalance - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>加载编辑页面 (CustomerBalance - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CustomerGID", "CustomerName", "CodeName", "StartTime", "DeptGID", "DeptName", "Balance_1", "Balance_2", "Balance_3", "Balance_4", "Balance_5", "C_Balance_1", "C_Balance_2", "C_Balance_3", "C_Balance_4", "C_Balance_5", "INSERTED"]);
function load() { loaded = loaded || {}; }
function save() {
    View.post('<%= Url.Action("Save") %>', { CBBody: JSON.stringify([View.read("fields", loaded)]), CBDelBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
