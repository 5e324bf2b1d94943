<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtDesignStartusing - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtDesignStartusing - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="View.picker('STARTGID', '<%= Url.Action("GetDataList", "MsCwDesignStartusing") %>', { condition: '' }, { STARTGID: 'GID' })">选 STARTGID</button>
<table id="result" border="1"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "STARTMONTH", "STARTGID", "STARTNAME", "ISENABLE", "CORPID", "ISDELETE", "DELETEUSER", "DELETETIME", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "MODIFIEDUSERNAME"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = "*"; View.post('<%= Url.Action("Save") %>', { body: JSON.stringify([rec]) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["STARTMONTH", "STARTGID"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
