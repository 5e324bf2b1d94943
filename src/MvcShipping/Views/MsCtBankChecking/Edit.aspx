<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtBankChecking - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtBankChecking - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "ACCGID", "FCYNO", "VOUDATE", "ITEMNO", "VGID", "VKNO", "VOUNO", "FENTRYID", "ACCDATE", "SETTLETYPE", "SETTLETYPENAME", "BILLNO", "SVOUDATE", "DC", "DR", "CR", "FCYEXRATE", "QTYDR", "QTYCR", "BLC", "EXPLAN", "ENTERED", "ISINITIAL", "ISCHECKING", "CHECKINGGID", "STARTGID", "CORPID", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "CREATEUSERNAME", "MODIFIEDUSERNAME", "ACCNAME", "VOUDATE_C", "QTYBLC"]);
function subs() { if (handle !== "edit") return;  }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") || View.key("GID", "") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
