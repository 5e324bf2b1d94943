<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="GridPanelShow - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>列表栏目设置 (GridPanelShow - Edit)</h2>
<table id="fields"></table>
<label>USERID <input id="a_Save_USERID" value="" /></label>
<label>FORMNAME <input id="a_Save_FORMNAME" value="" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["id", "USERID", "FORMNAME", "DATAORDER", "dataIndex", "header", "width", "hidden", "sortable"]);
function load() { loaded = loaded || {}; }
function save() {
    View.post('<%= Url.Action("Save") %>', { GridPanelBody: JSON.stringify([View.read("fields", loaded)]), USERID: View.val("a_Save_USERID", loaded, "USERID"), FORMNAME: View.val("a_Save_FORMNAME", loaded, "FORMNAME") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
