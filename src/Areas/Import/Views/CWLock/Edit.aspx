<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CWLock - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>财务锁定 (CWLock - Edit)</h2>
<table id="grid" border="1"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// the contract's row, as the lock screen lists it
View.load("grid", '<%= Url.Action("GetDataList", "GARTADOR") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") || "1=0" });
</script>
</asp:Content>
