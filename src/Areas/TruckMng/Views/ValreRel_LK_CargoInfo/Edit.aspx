<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_LK_CargoInfo - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>零担货物 (ValreRel_LK_CargoInfo - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CARGONAME()">选择 CARGONAME (GetCargoRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "PARENT_GID", "PARENT_NAME", "PARENT_GID2", "PARENT_NAME2", "CARGOTYPE", "CARGONAME", "SPECIFICATION", "WEIGHT", "BOXCOUNT", "BOXWEIGHT", "STARTDATE", "STARTNUM", "Remark", "INSERTED", "Remain", "AREA"]);
function load() {   // a row to change: the list's row of its key (the controller has no GetData)
    loaded = {};
    if (handle === "edit") View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    var d = View.read("fields", loaded);
    if (handle === "edit") d.INSERTED = d.INSERTED || "1";   // a saved row (INSERTED, its bill-number field, not empty) is updated, not added
    View.post('<%= Url.Action("Save") %>', { Body: JSON.stringify([d]), DelBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CARGONAME() { View.picker("CARGONAME", '<%= Url.Action("GetCargoRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
