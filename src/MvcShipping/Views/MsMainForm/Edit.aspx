<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsMainForm - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>系统界面主界面设置 (MsMainForm - Edit)</h2>

<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<h3>我的主界面模块 (GetUserDataList): MODULEWIDTH 与 SORT 可改</h3>
<table id="mine" border="1"></table>
<button type="button" onclick="add()">添加选中的模块</button>
<button type="button" onclick="del()">DeleteUserModule (删除选中的行)</button>
<button type="button" onclick="save()">SaveUserSetDetail (保存)</button>
<pre id="out"></pre>
<h3>模块 (GetDataList)</h3>
<table id="mods" border="1"></table>
<script type="text/javascript">
var cols = ["GID", "MODULEID", "MODULENAME", "MODULETITLE", "MODULEWIDTH", "SORT"];
function pick(row) { var d = {}; for (var i = 0; i < cols.length; i++) d[cols[i]] = View.text(row[cols[i]]); return d; }
function load() { View.fetch('<%= Url.Action("GetUserDataList") %>', { condition: "", sort: "" }, function (a) { var t = document.getElementById("mine"); View.table("mine", View.found(a).map(pick)); t.deleted = []; View.editable("mine"); }); }
View.fetch('<%= Url.Action("GetDataList") %>', { condition: "", sort: "" }, function (a) { View.table("mods", View.found(a)); });
// a chosen module as a new row of the user's set: its own GID, the module's GID as MODULEID, after the others
function add() {
    var mods = View.need("mods"); if (!mods) return;
    var rows = document.getElementById("mine").rowsData || [];
    for (var i = 0; i < mods.length; i++) rows.push({ GID: View.guid(), MODULEID: mods[i].GID, MODULENAME: mods[i].MODULENAME, MODULETITLE: mods[i].MODULETITLE, MODULEWIDTH: View.text(mods[i].MODULEWIDTH), SORT: String(rows.length + 1) });
    View.table("mine", rows); View.editable("mine");
}
function del() { var rows = View.need("mine"); if (rows && confirm("DeleteUserModule?")) View.post('<%= Url.Action("DeleteUserModule") %>', { data: JSON.stringify({ GID: rows[0].GID }) }, load); }
// the whole set replaces the user's rows
function save() { View.post('<%= Url.Action("SaveUserSetDetail") %>', { body: JSON.stringify(View.rowsOf("mine")) }, function (a) { if (a.Success) load(); }); }
load();
</script>
</asp:Content>
