<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwGenlegAccitems - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwGenlegAccitems - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "YEAR", "MONTH", "LINKGID", "DEPTACC", "EMPLACC", "CORPACC", "ITEMACC", "CURRENCY", "AMTYEARDR", "AMTYEARCR", "AMTYEARBLC", "AMTDR", "AMTCR", "AMTBLC", "AMTLASTDR", "AMTLASTCR", "AMTLASTBLC", "FCYYEARDR", "FCYYEARCR", "FCYYEARBLC", "FCYDR", "FCYCR", "FCYBLC", "FCYLASTDR", "FCYLASTCR", "FCYLASTBLC", "QTYYEARDR", "QTYYEARCR", "QTYYEARBLC", "QTYDR", "QTYCR", "QTYBLC", "QTYLASTDR", "QTYLASTCR", "QTYLASTBLC", "CORPID", "ISDELETE", "DELETEUSER", "DELETETIME", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "LINKCODE", "LINKNAME", "MODIFIEDUSERNAME", "DR", "CR", "BLC", "ISENABLE", "PFADR", "PFACR", "STARTGID", "ACCDATE", "IsInitialEntry", "DC", "EXPLAN", "AMTCPDR", "AMTCPCR", "QTYCPDR", "QTYCPCR"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["YEAR", "MONTH", "LINKGID"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
