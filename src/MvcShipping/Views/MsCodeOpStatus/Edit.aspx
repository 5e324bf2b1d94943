<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeOpStatus - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeOpStatus - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBodyList</h3><div id="b_body"></div>
<script type="text/javascript">
// the sub-lists that Save replaces as a whole: every save sends them all
View.subList("b_body", "t_body", ["SerialNo", "OPSTATUS", "REMARKS"]);

var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CORPID", "DESCRIPTION", "OPTYPE", "OPTYPESTR", "STTYPE", "STTYPESTR", "CREATEUSER"]);
function subs() { if (handle !== "edit") return; View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("OPTYPE", loaded.OPTYPE) }, function (a) { View.table("t_body", View.found(a)); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = View.guid(); /* Save keeps the key it is sent (the model's own default is *) */ View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(View.rowsOf("t_body")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CORPID", "DESCRIPTION", "OPTYPE"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
