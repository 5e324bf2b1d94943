<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsExchangesUnit - MsExchangesUnitAccountIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsExchangesUnit - MsExchangesUnitAccountIndex</h2>

<table id="client" border="1"></table>
<h3>银行账号</h3>
<table id="grid" border="1"></table>
<button type="button" onclick="location.href = '/MvcShipping/MsInfoClient/Edit?handle=edit&condition=' + encodeURIComponent(View.key('GID', gid))">在客户资料中维护银行账号 (MsInfoClient)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen client's bank accounts (info_client_bank by LINKID). MsExchangesUnit has no action over them: they are kept
// on the client's form of 客户资料 (MsInfoClient's Edit: its Save's body, DeleteBank), which the button opens for this client.
var gid = View.query("gid");
View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("GID", gid) }, function (r) { var c = View.record(r) || {}; View.table("client", [{ GID: c.GID, CODENAME: c.CODENAME, SHORTNAME: c.SHORTNAME, DESCRIPTION: c.DESCRIPTION }]); });
View.load("grid", "/MvcShipping/MsInfoClient/GetBankList", { condition: View.key("LINKID", gid), isedit: "1", sort: "" });
</script>
</asp:Content>
