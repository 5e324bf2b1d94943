<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsBaseInfo - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsBaseInfo - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetCustomerRefList</h3><div>
<button type="button" onclick="load_GetCustomerRefList()">GetCustomerRefList</button>
</div><table id="t_GetCustomerRefList" border="1"></table>
<h3>GetBANKList</h3><div>
<button type="button" onclick="load_GetBANKList()">GetBANKList</button>
</div><table id="t_GetBANKList" border="1"></table>
<h3>GetAllBANKList</h3><div>
<button type="button" onclick="load_GetAllBANKList()">GetAllBANKList</button>
</div><table id="t_GetAllBANKList" border="1"></table>
<h3>GetUserModuTreeList</h3><div>
<button type="button" onclick="load_GetUserModuTreeList()">GetUserModuTreeList</button>
</div><table id="t_GetUserModuTreeList" border="1"></table>
<h3>GetSysModuleList</h3><div>
<button type="button" onclick="load_GetSysModuleList()">GetSysModuleList</button>
</div><table id="t_GetSysModuleList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", []);
function load_GetCustomerRefList() { if (loaded) View.fetch('<%= Url.Action("GetCustomerRefList") %>', { condition: View.key("GId", loaded.GID) }, function (a) { View.table("t_GetCustomerRefList", View.found(a)); }); }
function load_GetBANKList() { if (loaded) View.fetch('<%= Url.Action("GetBANKList") %>', { condition: View.key("GID", loaded.GID) }, function (a) { View.table("t_GetBANKList", View.found(a)); }); }
function load_GetAllBANKList() { if (loaded) View.fetch('<%= Url.Action("GetAllBANKList") %>', { condition: View.key("GID", loaded.GID) }, function (a) { View.table("t_GetAllBANKList", View.found(a)); }); }
function load_GetUserModuTreeList() { if (loaded) View.fetch('<%= Url.Action("GetUserModuTreeList") %>', { condition: View.key("PARENTID", loaded.GID) }, function (a) { View.table("t_GetUserModuTreeList", View.found(a)); }); }
function load_GetSysModuleList() { if (loaded) View.fetch('<%= Url.Action("GetSysModuleList") %>', { condition: View.key("PARENTID", loaded.GID) }, function (a) { View.table("t_GetSysModuleList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetCustomerRefList(); load_GetBANKList(); load_GetAllBANKList(); load_GetUserModuTreeList(); load_GetSysModuleList(); }
loaded = {}; View.fill("fields", loaded);
</script>
</asp:Content>
