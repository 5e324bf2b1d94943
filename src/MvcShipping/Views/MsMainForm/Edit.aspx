<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsMainForm - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>系统界面主界面设置 (MsMainForm - Edit)</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetUserDataList</h3><div>
<button type="button" onclick="load_GetUserDataList()">GetUserDataList</button>
</div><table id="t_GetUserDataList" border="1"></table>
<h3>GetUserMainList</h3><div>
<button type="button" onclick="load_GetUserMainList()">GetUserMainList</button>
</div><table id="t_GetUserMainList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "MODULENAME", "MODULETITLE", "MODULEURL", "MODULEWIDTH", "ISUSE", "ISSYS"]);
function load_GetUserDataList() { if (loaded) View.fetch('<%= Url.Action("GetUserDataList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetUserDataList", View.found(a)); }); }
function load_GetUserMainList() { if (loaded) View.fetch('<%= Url.Action("GetUserMainList") %>', { condition: View.key("GID", loaded.GID), sort: "" }, function (a) { View.table("t_GetUserMainList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetUserDataList(); load_GetUserMainList(); }
loaded = {}; View.fill("fields", loaded);
</script>
</asp:Content>
