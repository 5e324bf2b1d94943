<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCompanys - MsCompanysAccountIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCompanys - MsCompanysAccountIndex</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CODENAME", "NAME", "FULLNAME", "ENNAME", "ADDRESS", "ENADDRESS", "POSTCODE", "OFFICEPHONE", "FAX", "EMAIL", "WEBSITEURL", "LICENSECODE", "TAXCODE", "LOGO", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "ISDELETED", "ISDISABLE", "PARENTID", "BILLRISES", "CHEQUEPAYABLE", "PRTHEADXML1", "PRTHEADXML2", "PRTHEADXML3", "PRTHEADXML4", "PRTHEADXML5", "BANKSHEAD", "GPSUser", "GPSPassWord", "ORGANIZATIONCODE", "MODIFIEDUSERNAME", "LOGOURL", "DBNAME"]);
function subs() { }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") || View.key("GID", "") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
