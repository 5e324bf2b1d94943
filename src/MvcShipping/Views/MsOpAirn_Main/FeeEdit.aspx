<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn_Main - FeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn_Main - FeeEdit</h2>

<p><a id="form" href="<%= Url.Action("FeeEdit", "MsOpAirn") %>">MsOpAirn - FeeEdit</a></p>
<script type="text/javascript">
// The bill is kept on MsOpAirn's own form: this opens it with the same handle, condition and bill.
var a = document.getElementById("form"); a.href += location.search; location.replace(a.href);
</script>
</asp:Content>
