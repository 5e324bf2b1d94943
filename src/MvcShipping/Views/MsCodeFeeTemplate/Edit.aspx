<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeFeeTemplate - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeFeeTemplate - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "OPTYPE", "FEETYPE", "OPTYPEREF", "FEETYPEREF", "NAME", "DESCRIPTION", "CREATEUSER", "CREATEUSERREF", "CORPID", "ISPUBLIC", "CREATETIME", "REMARK"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = View.guid(); /* Save keeps the key it is sent */ View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), body: "[]" }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["OPTYPE", "FEETYPE", "OPTYPEREF"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
