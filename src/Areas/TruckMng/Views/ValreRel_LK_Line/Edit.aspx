<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_LK_Line - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>零担线路 (ValreRel_LK_Line - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "NAME", "LINETYPE", "NoLoadMil", "OverLoadMil", "Remark", "INSERTED", "SEQUENCE", "AREA"]);
function load(cond) {   // a row to change: the list's row of its key (the controller has no GetData)
    loaded = {};
    if (handle === "edit") View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: cond }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    var d = View.read("fields", loaded);
    if (handle === "edit") d.INSERTED = d.INSERTED || "1";   // a saved row (INSERTED, its bill-number field, not empty) is updated, not added
    else d.GID = d.GID || View.guid();   // a new line's key, by which the saved line is reloaded
    View.post('<%= Url.Action("SaveLine") %>', { Body: JSON.stringify([d]), DelBody: "[]" }, function (r) {
        if (r.Success || r.success) { handle = "edit"; load(View.key("GID", d.GID)); }
    });
}
load(View.query("condition"));
</script>
</asp:Content>
