<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Project - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>编辑 (Project - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="View.picker('BLNO', '<%= Url.Action("GetBLNO") %>', { condition: '' })">选择 BLNO (GetBLNO)</button>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = {};
View.form("fields", ["GID", "PROJECTNO", "BLNO", "PROTYPE", "BLNOTYPE", "ISOVER", "OVERDATE", "INSERTED"]);
function load(condition) {   // a project: the list's row of its key (GetData counts the other projects of a bill)
    View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: condition }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    var d = View.read("fields", loaded);
    View.fetch('<%= Url.Action("GetData") %>', { PROJECTNO: d.PROJECTNO, BLNO: d.BLNO, FEEID: d.GID }, function (r) {
        if (Number((View.record(r) || {}).Count) > 0) { View.say("单号 " + (d.BLNO || "") + " 已设置项目"); return; }
        View.post('<%= Url.Action("Save") %>', { ProjectBody: JSON.stringify([d]), ProjectDelBody: "[]" }, function (r) {
            if (r.Success || r.success) { handle = "edit"; load(View.key("BLNO", d.BLNO || "")); }
        });
    });
}
if (handle === "edit") load(View.query("condition"));
</script>
</asp:Content>
