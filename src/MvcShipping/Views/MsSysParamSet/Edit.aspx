<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSysParamSet - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSysParamSet - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetParamValueList</h3><div>
<button type="button" onclick="load_GetParamValueList()">GetParamValueList</button>
</div><table id="t_GetParamValueList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "PARAMNAME", "PARAMTYPE", "DISPVALUE", "PARAMDESCRIPTION", "PARAMVALUE", "MODIFIEDUSER", "MODIFIEDTIME"]);
function load_GetParamValueList() { if (loaded) View.fetch('<%= Url.Action("GetParamValueList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("PARAMNAME", loaded.PARAMNAME) }, function (a) { View.table("t_GetParamValueList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetParamValueList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); View.post('<%= Url.Action("Save") %>', { body: JSON.stringify([rec]) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["PARAMNAME", "PARAMTYPE", "DISPVALUE"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
