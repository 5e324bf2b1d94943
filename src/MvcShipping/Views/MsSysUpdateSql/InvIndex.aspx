<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSysUpdateSql - InvIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSysUpdateSql - InvIndex</h2>

<table id="fields"></table>
<button type="button" onclick="save()">SaveDetail (保存)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "SQLVER", "SORT", "SQLTEXT", "REMARKS", "INPUTBY", "INPUTBYREF", "INPUTTIME"]);
function subs() { }
function load(h, cond) { View.fetch('<%= Url.Action("GetData") %>', { handle: h, condition: cond }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); }); }
load(handle, View.query("condition"));
// the form as SaveDetail's one row (GID * for a new script), read back by its GID or its version and sort
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add" || !rec.GID) rec.GID = "*"; delete rec.INPUTBYREF;
    View.post('<%= Url.Action("SaveDetail") %>', { body: JSON.stringify([rec]) }, function (a) { if (a.Success) { handle = "edit"; load("edit", rec.GID !== "*" ? View.key("GID", rec.GID) : View.key("SQLVER", rec.SQLVER || "") + " and " + View.key("SORT", rec.SORT || "0")); } });
}
</script>
</asp:Content>
