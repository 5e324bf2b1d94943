<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwItem - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwItem - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "ITEMCODE", "ITEMNAME", "FINANCESOFTCODE", "CORPID", "ISDELETE", "DELETEUSER", "DELETETIME", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "MODIFIEDUSERNAME"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = "*"; View.post('<%= Url.Action("Save") %>', { body: JSON.stringify([rec]) }, function (r) {
        // the saved item reloaded (Save answers another record): a changed one by its GID, a new one as the newest item of its code
        var cond = handle === "edit" && loaded && loaded.GID ? View.key("GID", loaded.GID) : View.key("ITEMCODE", rec.ITEMCODE) + " and CREATETIME=(select max(c2.CREATETIME) from cw_item c2 where c2.CORPID=cw_item.CORPID and c2.ISDELETE=0 and c2." + View.key("ITEMCODE", rec.ITEMCODE) + ")";
        if (r.Success !== false && r.success !== false) View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: cond }, function (a) { loaded = View.record(a); handle = "edit"; View.fill("fields", loaded); subs(); });
    });
}
</script>
</asp:Content>
