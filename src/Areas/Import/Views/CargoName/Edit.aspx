<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CargoName - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>修改视图 (CargoName - Edit)</h2>
<table id="fields"></table>
<label>CLIENTGID <input id="a_Save_CLIENTGID" value="" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CLIENTGID", "FACTORYNO", "REMARK"]);
function load() { loaded = loaded || {}; }
function save() {
    View.post('<%= Url.Action("Save") %>', { CLIENTGID: View.val("a_Save_CLIENTGID", loaded, "CLIENTGID"), FactoryNobody: JSON.stringify([View.read("fields", loaded)]), FactoryNoDelbody: "[]", CargoNamebody: "[]", CargoNameDelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
