<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBill - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBill - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("MsFeeHistoryView") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBLListData</h3><div>
<button type="button" onclick="load_GetBLListData()">GetBLListData</button>
</div><table id="t_GetBLListData" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", []);
function load_GetBLListData() { if (loaded) View.fetch('<%= Url.Action("GetBLListData") %>', { start: 0, limit: 1000, sort: "", condition: View.key("BSNO", loaded.GID) }, function (a) { View.table("t_GetBLListData", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetBLListData(); }
loaded = {}; View.fill("fields", loaded);
</script>
</asp:Content>
