<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - PortEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - PortEdit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("PortIndex") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// A station by its GID (GetPortData, all of them); a new one keeps the GID that its model makes. 保存 sends it to SavePort (add, then edit),
// which answers with the stored station.
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "PORTID", "PORTENAME", "PORTCNAME", "PROVINCE", "CITYENAME", "CITYCNAME", "PORTDETAIL", "RAILBUREAU", "PORTTYPE", "ISBORDERPORT", "BORDERPORTID", "WORKPOWER", "DTALSHANKOU", "DTMANZHOULI", "DTERLIAN", "DTSUIFENHE", "DTDANDONG", "DTPINGXIANG", "DTHORGOS", "IS20", "IS40", "IS48", "IS50", "ISTANK", "ISBULK", "ISFLAT", "ISDSCAR", "ISCN", "ISOFTEN", "REMARKS"]);
View.post('<%= Url.Action("GetPortData") %>', { handle: handle, condition: View.query("condition"), isall: true }, function (r) { loaded = View.record(r); View.fill("fields", loaded); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("SavePort") %>', { opstatus: handle, data: JSON.stringify(rec) }, function (r) {
        var d = View.record(r); if (r.Success !== false && d && d.GID === rec.GID) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
</script>
</asp:Content>
