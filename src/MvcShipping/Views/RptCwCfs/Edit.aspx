<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwCfs - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwCfs - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetCwCfsModelList</h3><div>
<button type="button" onclick="load_GetCwCfsModelList()">GetCwCfsModelList</button>
</div><table id="t_GetCwCfsModelList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "MODELGID", "ITEMGID", "ACCDATE", "QTYLASTBLC", "QTYBLC", "QTYLASTBLC_S", "QTYBLC_S", "QTYLASTBLC_H", "QTYBLC_H", "STARTGID", "CORPID", "MODIFIEDUSER", "MODIFIEDTIME", "MODELNAME", "ISDEFAULT", "ITEMNAME", "LINENUM", "DETAILED", "ISALTER", "PACCGID", "ITEMTYPE"]);
function load_GetCwCfsModelList() { if (loaded) View.fetch('<%= Url.Action("GetCwCfsModelList") %>', { condition: View.key("GID", loaded.GID) }, function (a) { View.table("t_GetCwCfsModelList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetCwCfsModelList(); }
loaded = {}; View.fill("fields", loaded);
</script>
</asp:Content>
