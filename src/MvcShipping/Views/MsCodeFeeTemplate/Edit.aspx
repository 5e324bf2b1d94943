<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeFeeTemplate - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeFeeTemplate - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBodyList</h3>
<table id="t_body" border="1"></table>
<table id="r_body"></table><button type="button" onclick="View.addFormRow('t_body', 'r_body', {})">新行</button><button type="button" onclick="View.setRow('t_body', 'r_body')">改行</button><button type="button" onclick="delBody()">删行</button>
<script type="text/javascript">
// the template's fees (GetBodyList by TEMPLATEID): Save replaces them all with its body, so every save sends the whole list
View.rowForm("t_body", "r_body", ["FEENAME", "CUSTOMERNAME", "CLIENT", "UNIT", "CURRENCY", "UNITPRICE", "EXCHANGERATE", "SORT", "REMARK"]);
function loadBody() { if (loaded && loaded.GID) View.fetch('<%= Url.Action("GetBodyList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("TEMPLATEID", loaded.GID) }, function (a) { View.table("t_body", View.found(a)); }); }
function delBody() { var t = document.getElementById("t_body"), gone = View.need("t_body"); if (gone) View.table("t_body", t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; })); }
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "OPTYPE", "FEETYPE", "OPTYPEREF", "FEETYPEREF", "NAME", "DESCRIPTION", "CREATEUSER", "CREATEUSERREF", "CORPID", "ISPUBLIC", "CREATETIME", "REMARK"]);
document.getElementById("f_FEETYPE").insertAdjacentHTML("afterend", '<select onchange="document.getElementById(\'f_FEETYPE\').value = this.value"><option></option><option value="1">1 收</option><option value="2">2 付</option></select>'); // the code's values (FEETYPEREF: 1 收, else 付); OPTYPE's names (enum 96002) are not seeded, so it is typed
function subs() { if (handle !== "edit") return; loadBody(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = View.guid(); /* Save keeps the key it is sent */ View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), body: JSON.stringify(View.rowsOf("t_body")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["OPTYPE", "FEETYPE", "OPTYPEREF"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
