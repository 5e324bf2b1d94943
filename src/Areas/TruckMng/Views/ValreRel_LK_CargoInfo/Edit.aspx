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
function load() { loaded = loaded || {}; }
function save() {
    View.post('<%= Url.Action("Save") %>', { Body: JSON.stringify([View.read("fields", loaded)]), DelBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CARGONAME() { View.picker("CARGONAME", '<%= Url.Action("GetCargoRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
