<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeCtnEdi - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeCtnEdi - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CTN", "EDICODE", "EDINAME", "EDINAMEREF", "REMARK", "CREATEUSER", "PORTID"]);
View.billPicks("fields"); // the container type; EDINAME's names (enum 97012) are not seeded, so it is typed
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CTN", "EDICODE", "EDINAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
