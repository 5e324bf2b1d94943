<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeFeeGroupTemplate - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeFeeGroupTemplate - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["DM_ID", "RPTNAME", "RPTTYPE", "INPUTBY", "INPUTDATE", "REMARKS"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.DM_ID = View.guid(); /* Save keeps the key it is sent */ View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), drbody: "[]", crbody: "[]", bodytotal: "[]" }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "DM_ID", ["RPTNAME", "RPTTYPE", "INPUTBY"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
