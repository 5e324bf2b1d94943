<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCompanys - MsCompanysAccountIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCompanys - MsCompanysAccountIndex</h2>

<table id="company" border="1"></table>
<h3>银行账号</h3>
<iframe id="rows" style="width: 100%; height: 500px" title="银行账号"></iframe>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen company's 银行账号: MsCompanys has no action over them; they are listed and kept on Shipping/CompanysAccount
// (by the company's GID, its id), shown here for the company chosen on the Index.
var gid = View.query("gid");
View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("GID", gid) }, function (r) { var c = View.record(r) || {}; View.table("company", [{ GID: c.GID, CODENAME: c.CODENAME, NAME: c.NAME, FULLNAME: c.FULLNAME }]); });
if (gid) document.getElementById("rows").src = "/Shipping/CompanysAccount.aspx?id=" + encodeURIComponent(gid);
</script>
</asp:Content>
