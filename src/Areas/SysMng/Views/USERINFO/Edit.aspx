<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="USERINFO - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>修改级别的视图 (USERINFO - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetUSERINFOBodyList (the user's one base-info row: its cells are typed into)</h3>
<table id="sub_info" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_SHOWNAME()">选择 SHOWNAME (GetUserRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "SHOWNAME", "PASSWORD", "PASSWORD2", "OLDPASSWORD"]);
// the passwords are password boxes, left empty (the current one is not shown): a new one is saved with the old one
["PASSWORD", "PASSWORD2", "OLDPASSWORD"].forEach(function (n) { document.getElementById("f_" + n).type = "password"; });
function load() {
    View.post('<%= Url.Action("GetData") %>', {  }, function (r) {
        loaded = View.found(r)[0] || {}; delete loaded.PASSWORD; View.fill("fields", loaded);
        load_info();
    });
}
function load_info(said) { View.load("sub_info", '<%= Url.Action("GetUSERINFOBodyList") %>', {}, function () { View.editable("sub_info"); if (said) View.say(said); }); }
function save() {
    var body = View.rowsOf("sub_info");
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(body), Delbody: "[]" }, function (r) {
        if (r.Success || r.success) load_info(r.Message || r.message);
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_SHOWNAME() { View.picker("SHOWNAME", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
load();
</script>
</asp:Content>
