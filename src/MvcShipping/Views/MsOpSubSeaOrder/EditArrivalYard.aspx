<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - EditArrivalYard" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - EditArrivalYard</h2>
<%-- A yard (GetArrivalYardData by its GID; a new one GID *), saved by SaveArrivalYard and reopened by the GID it answers with. --%>
<table id="fields"></table>
<button type="button" onclick="save()">保存 (SaveArrivalYard)</button>
<button type="button" onclick="location.href = '<%= Url.Action("ArrivalYardList") %>'">返回 (ArrivalYardList)</button>
<pre id="out"></pre>
<script type="text/javascript">
var loaded = null;
View.form("fields", ["GID", "YARDCODE", "DESCRIP"]);
function load(cond) { View.fetch('<%= Url.Action("GetArrivalYardData") %>', { handle: "edit", condition: cond }, function (r) { loaded = View.record(r) || {}; if (!loaded.GID) loaded.GID = "*"; View.fill("fields", loaded); }); }
function save() {
    var rec = View.entered("fields", loaded);
    View.post('<%= Url.Action("SaveArrivalYard") %>', { opstatus: rec.GID === "*" ? "add" : "edit", data: JSON.stringify(rec) }, function (r) { var d = View.record(r); if (r.Success && d && d.GID) load(View.key("GID", d.GID)); });
}
load(View.query("handle") === "edit" ? View.query("condition") : "1=0");
</script>
</asp:Content>
