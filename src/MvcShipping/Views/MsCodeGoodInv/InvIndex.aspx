<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeGoodInv - InvIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCodeGoodInv - InvIndex</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "GOODCODE", "GOODNAME", "GOOCODEDNAME", "DESCRIP", "TAXRATE", "TAXNO", "TAXCLASS", "TAXCLASSNAME", "SPEC", "UNIT", "ISTAXPRICE", "ISUSEPREF", "ISDEF", "ZTAXTYPE", "DEFREMARK"]);
function subs() { }
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add") rec.GID = "*";
    View.post('<%= Url.Action("SaveDetail") %>', { body: JSON.stringify([rec]) }, function (r) { if (r.Success && handle === "add") location.href = '<%= Url.Action("Index") %>'; });
}
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
