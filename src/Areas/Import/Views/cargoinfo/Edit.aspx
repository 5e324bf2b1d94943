<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="cargoinfo - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>商品信息 (cargoinfo - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetBodyList (CIQ)</h3>
<button type="button" onclick="View.addRow('sub_ciq', ['CiqCode', 'CiqName'])">添加行</button>
<button type="button" onclick="View.delRows('sub_ciq')">删除行</button>
<table id="sub_ciq" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ID", "Code", "Name", "Tax_Zhg", "Tax_Pt", "Tax_Zz", "JG"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_ciq();
    });
}
// the cargo's CIQ codes (by CargoinfoID, the cargo's ID; a new row has none, so the save inserts it under the cargo)
function load_ciq(said) { document.getElementById("sub_ciq").deleted = []; View.load("sub_ciq", '<%= Url.Action("GetBodyList") %>', { cargoid: View.col(loaded, "ID") || "0" }, function () { View.editable("sub_ciq"); if (said) View.say(said); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), CIQbody: JSON.stringify(View.rowsOf("sub_ciq")), CIQDELbody: JSON.stringify(document.getElementById("sub_ciq").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_ciq(r.Message || r.message);
    });
}
load();
</script>
</asp:Content>
