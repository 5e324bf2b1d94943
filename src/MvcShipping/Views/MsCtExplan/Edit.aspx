<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtExplan - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtExplan - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetDataListDetail</h3><div>
<button type="button" onclick="load_GetDataListDetail()">GetDataListDetail</button>
<fieldset id="p_SaveDetail"><legend>SaveDetail</legend><label>sLINKGID <input name="sLINKGID" /></label> <button type="button" onclick="act_SaveDetail()">SaveDetail</button></fieldset>
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
</div><table id="t_GetDataListDetail" border="1"></table>
<table id="r_GetDataListDetail"></table><button type="button" onclick="View.addFormRow('t_GetDataListDetail', 'r_GetDataListDetail', { LINKGID: loaded.GID, GID: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetDataListDetail', 'r_GetDataListDetail')">改行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "EXPLANTYPE", "MODULETYPE", "STARTGID", "CORPID", "MODIFIEDUSER", "MODIFIEDTIME", "MODIFIEDUSERNAME"]);
View.rowForm("t_GetDataListDetail", "r_GetDataListDetail", ["GID", "LINKGID", "EXPLAN", "MODIFIEDUSER", "MODIFIEDTIME", "MODIFIEDUSERNAME"]);
function load_GetDataListDetail() { if (loaded) View.fetch('<%= Url.Action("GetDataListDetail") %>', { condition: View.key("LINKGID", loaded.GID) }, function (a) { View.table("t_GetDataListDetail", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetDataListDetail(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = "*"; View.post('<%= Url.Action("Save") %>', { data: JSON.stringify(rec) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["EXPLANTYPE", "MODULETYPE", "STARTGID"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
function act_SaveDetail() { var rows = View.need("t_GetDataListDetail"); if (!rows) return; var f = View.read("p_SaveDetail"); f.data = JSON.stringify(rows[0]); if (!f.sLINKGID) f.sLINKGID = loaded.GID; View.post('<%= Url.Action("SaveDetail") %>', f, function () { load_GetDataListDetail(); }); }
function act_DeleteDetail() { var rows = View.need("t_GetDataListDetail"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, function () { load_GetDataListDetail(); }); }
</script>
</asp:Content>
