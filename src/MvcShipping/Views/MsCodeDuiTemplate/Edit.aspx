<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeDuiTemplate - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeDuiTemplate - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBodyList</h3><div id="b_body"></div>
<h3>GetSortList</h3><div id="b_sort"></div>
<script type="text/javascript">
// the template's fees and sort order, which Save replaces as a whole: every save sends them all
View.subList("b_body", "t_body", ["FeeName", "FeeType", "Currency"]);
View.subList("b_sort", "t_sort", ["FieldName", "SortNum", "SortType"]);
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["DM_ID", "NAME", "REMARKS", "INPUTBY", "INPUTDATE"]);
function subs() { if (handle !== "edit") return; View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("DM_ID", loaded.DM_ID) }, function (a) { View.table("t_body", View.found(a)); }); View.fetch('<%= Url.Action("GetSortList") %>', { condition: View.key("DM_ID", loaded.DM_ID) }, function (a) { View.table("t_sort", View.found(a)); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.DM_ID = View.guid(); /* Save keeps the key it is sent */ View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(View.rowsOf("t_body")), bodywork: JSON.stringify(View.rowsOf("t_sort")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "DM_ID", ["NAME", "REMARKS", "INPUTBY"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
