<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptWms - RptWmsSettlementListEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptWms - RptWmsSettlementListEdit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("RptWmsSettlementListIndex") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "ISLOCK", "DUINO", "CUSTOMERNAME", "STARTBILLINGDATE", "ENDBILLINGDATE", "REMARK", "CORPID", "CREATEUSER", "CREATETIME", "ISMAKEOUT", "MAKEOUTUSER", "MAKEOUTTIME"]);
function subs() { }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
