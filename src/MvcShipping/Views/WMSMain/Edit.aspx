<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WMSMain - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>WMSMain - Edit</h2>

<p><a id="form" href="<%= Url.Action("Edit", "WMS") %>">WMS - Edit</a></p>
<script type="text/javascript">
// A receipt is kept on WMS's own form (its goods lines and rates with it): this opens it with the same handle and condition.
var a = document.getElementById("form"); a.href += location.search; location.replace(a.href);
</script>
</asp:Content>
