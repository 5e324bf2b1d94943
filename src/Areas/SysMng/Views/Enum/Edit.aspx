<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Enum - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>系统枚举 (Enum - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetBodyList</h3>
<button type="button" onclick="newRow()">添加行</button>
<button type="button" onclick="View.delRows('sub_GetBodyList')">删除行</button>
<table id="sub_GetBodyList" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["LangID", "EnumTypeID", "EnumTypeName", "VerNo"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_GetBodyList();
    });
}
// a new value row takes the type from the form on save (its save adds a row without a type id, under the form's EnumTypeID)
var added = [];
function newRow() { var t = document.getElementById("sub_GetBodyList"); View.addRow("sub_GetBodyList", ['LangID', 'EnumTypeID', 'EnumValueID', 'EnumValueName', 'EnumValueName_2', 'IsDefault', 'DispIndex', 'VerNo']); added.push(t.rowsData[t.rowsData.length - 1]); }
function load_GetBodyList(said) { document.getElementById("sub_GetBodyList").deleted = []; added = []; View.load("sub_GetBodyList", '<%= Url.Action("GetBodyList") %>', { billno: (View.col(loaded, "billno") || View.col(loaded, "EnumTypeID")) }, function () { View.editable("sub_GetBodyList"); if (said) View.say(said); }); }
function save() {
    var rows = document.getElementById("sub_GetBodyList").rowsData || [], body = View.rowsOf("sub_GetBodyList");
    rows.forEach(function (r, i) { if (added.indexOf(r) >= 0) delete body[i].EnumTypeID; });
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(body), Delbody: JSON.stringify(document.getElementById("sub_GetBodyList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetBodyList(r.Message || r.message);
    });
}
load();
</script>
</asp:Content>
