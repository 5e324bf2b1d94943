<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WorkFlowType - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>流程类型 (WorkFlowType - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var loaded = {};
View.form("fields", ["GID", "NAME", "DESCRIPTION", "TYPENO"]);
function load() { View.fetch('<%= Url.Action("GetTypeList", "WorkFlow") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); }); }
function save() { View.post('<%= Url.Action("Save_Type", "WorkFlow") %>', { ProjectBody: JSON.stringify([View.read("fields", loaded)]), ProjectDelBody: "[]" }, function (r) { if (r.Success || r.success) load(); }); }
load();
</script>
</asp:Content>
