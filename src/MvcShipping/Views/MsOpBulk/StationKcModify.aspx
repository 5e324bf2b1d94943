<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBulk - StationKcModify" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBulk - StationKcModify</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("StationKcDetail") %>?station=' + encodeURIComponent((loaded && loaded.STATIONNO) || View.query('station'))">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// A stock correction (op_Bulk_station_kc_modify): a new one keeps the GID its model makes, SaveKcModify adds it (add) or changes it (a changed one goes with the screen status E, as the model is saved).
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["STATIONNO", "CUSTNO", "BSDATE", "PKGS", "KGS", "REMARK"]);
View.post('<%= Url.Action("GetKcModifyData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); if (handle === "add" && View.query("station")) loaded.STATIONNO = View.query("station"); View.fill("fields", loaded); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "edit") rec.ModelUIStatus = "E"; View.post('<%= Url.Action("SaveKcModify") %>', { opstatus: handle, data: JSON.stringify(rec) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && d && d.GID === rec.GID) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
</script>
</asp:Content>
