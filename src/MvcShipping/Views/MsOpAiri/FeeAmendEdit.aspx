<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAiri - FeeAmendEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAiri - FeeAmendEdit</h2>

<div id="amends"></div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// the bill chosen on the Index (its GetData), its fee amendments (MsChFee's GetAmendList, SaveAmend, DeleteAmend)
var handle = View.query("handle") || "add", loaded = null;
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.amends("amends", loaded, "<%= Session["USERID"] %>"); });
</script>
</asp:Content>
