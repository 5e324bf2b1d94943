<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="GridPanelShow - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>列表栏目设置 (GridPanelShow - Edit)</h2>
<table id="fields"></table>
<label>USERID <input id="a_Save_USERID" value="<%: Request["USERID"] ?? "" %>" /></label>
<label>FORMNAME <input id="a_Save_FORMNAME" value="<%: Request["FORMNAME"] ?? "" %>" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["id", "USERID", "FORMNAME", "DATAORDER", "dataIndex", "header", "width", "hidden", "sortable"]);
// the user's layout of the form (Save keeps the rows it is sent): this column saved in it, the others kept
var layout = [];
function load() {
    View.post('<%= Url.Action("GetDataList") %>', { USERID: View.val("a_Save_USERID"), FORMNAME: View.val("a_Save_FORMNAME") }, function (r) {
        layout = View.found(r); loaded = layout.filter(function (c) { return String(c.id) === View.query("id"); })[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    var row = View.read("fields", loaded), rows = layout.filter(function (c) { return c !== loaded; }).concat([row]);
    View.post('<%= Url.Action("Save") %>', { GridPanelBody: JSON.stringify(rows), USERID: View.val("a_Save_USERID"), FORMNAME: View.val("a_Save_FORMNAME") }, function (r) {
        if (r.Success || r.success) { layout = View.found(r); loaded = layout.filter(function (c) { return c.dataIndex === row.dataIndex; })[0] || {}; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
