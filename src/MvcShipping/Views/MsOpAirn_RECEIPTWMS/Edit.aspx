<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn_RECEIPTWMS - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn_RECEIPTWMS - Edit</h2>
<div id="upFile">File <input type="file" name="file" /> GID <input name="GID" value="<%: Request["GID"] %>" /> AIRLINES <input name="AIRLINES" value="<%: Request["AIRLINES"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("File") %>', 'upFile')">File</button></div>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBodyList</h3><div>
<button type="button" onclick="load_GetBodyList()">GetBodyList</button>
</div><table id="t_GetBodyList" border="1"></table>
<table id="r_GetBodyList"></table><button type="button" onclick="View.addFormRow('t_GetBodyList', 'r_GetBodyList', { BSNO: '*', GID: View.guid() })">新行</button><button type="button" onclick="View.setRow('t_GetBodyList', 'r_GetBodyList')">改行</button><button type="button" onclick="View.delRows('t_GetBodyList')">删行</button> <button type="button" onclick="makeDetail()">MakeDetail</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CUSTCODE", "CUSTOMERNAME", "RTYPE", "FIRSTCODE", "STARTNO", "ENDNO", "RCOUNT", "ISBAOCANG", "DEPTGID", "OP", "OPDATE", "REMARK", "STATUS", "TimeMark"]);
View.rowForm("t_GetBodyList", "r_GetBodyList", ["GID", "BSNO", "CUSTOMERNAME", "FIRSTCODE", "RECEIPTNO", "RTYPE", "ISBAOCANG", "RSTATUS", "OP", "OPDATE", "REMARK", "ISWMS", "TOTALNO"]);
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("BSNO", loaded.GID) }, function (a) { View.table("t_GetBodyList", View.found(a)); document.getElementById("t_GetBodyList").deleted = []; }); }
// MakeDetail stores the receipt lines alone (their new rows, changes and the deleted) under the receipt's GID.
function makeDetail() { if (handle !== "edit") { View.say("先保存单据"); return; } var t = document.getElementById("t_GetBodyList"); View.post('<%= Url.Action("MakeDetail") %>', { BSNO: loaded.GID, DetailBody: JSON.stringify(t.rowsData || []), DetailDelBody: JSON.stringify(t.deleted || []) }, load_GetBodyList); }
function subs() { if (handle !== "edit") return; load_GetBodyList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = ""; View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), DetailBody: JSON.stringify(document.getElementById("t_GetBodyList").rowsData || []), DetailDelBody: JSON.stringify(document.getElementById("t_GetBodyList").deleted || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CUSTOMERNAME", "RTYPE"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
