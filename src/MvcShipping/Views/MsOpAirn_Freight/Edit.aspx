<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn_Freight - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn_Freight - Edit</h2>
<div id="upFile">File <input type="file" name="file" /> GID <input name="GID" value="<%: Request["GID"] %>" /> AIRLINES <input name="AIRLINES" value="<%: Request["AIRLINES"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("File") %>', 'upFile')">File</button></div>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBodyList (the plan's rates)</h3><button type="button" onclick="load_GetBodyList()">GetBodyList</button><table id="t_GetBodyList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "DESCRIPTION", "CUSTCODE", "CUSTOMERNAME", "AREA", "BLTYPE", "STARTDATE", "ENDDATE", "ENTERDATE", "ENTEROPERATOR", "INUSE", "TimeMark"]);
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("PLAN_GID", loaded.GID) }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
// A stored plan's GID goes into the upload's GID box: File loads the sheet's rates under it.
function subs() { if (handle !== "edit") return; document.getElementById("upFile").querySelector("input[name=GID]").value = loaded.GID || ""; load_GetBodyList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = ""; View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), CargoBody: "[]", CargoDelBody: "[]" }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CUSTOMERNAME", "DESCRIPTION", "CUSTCODE"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
