<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCtBankJournal - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCtBankJournal - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetDetailList</h3><div>
<button type="button" onclick="load_GetDetailList()">GetDetailList</button>
</div><table id="t_GetDetailList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "ACCGID", "FCYNO", "VOUDATE", "ITEMNO", "VGID", "VKNO", "VOUNO", "FENTRYID", "ACCDATE", "SETTLETYPE", "SETTLETYPENAME", "BILLNO", "SVOUDATE", "DC", "DR", "CR", "FCYEXRATE", "QTYDR", "QTYCR", "BLC", "EXPLAN", "ENTERED", "ISINITIAL", "ISCHECKING", "CHECKINGGID", "STARTGID", "CORPID", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "CREATEUSERNAME", "MODIFIEDUSERNAME", "ACCNAME", "VOUDATE_C", "QTYBLC"]);
function load_GetDetailList() { if (loaded) View.fetch('<%= Url.Action("GetDetailList") %>', { condition: View.key("BILLNO", loaded.GID) }, function (a) { View.table("t_GetDetailList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetDetailList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
