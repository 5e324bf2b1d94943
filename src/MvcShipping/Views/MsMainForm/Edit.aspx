<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsMainForm - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>系统界面主界面设置 (MsMainForm - Edit)</h2>

<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<div id="search">
<label>MODULENAME <input name="MODULENAME" /></label>
<label>MODULETITLE <input name="MODULETITLE" /></label>
<label>MODULEURL <input name="MODULEURL" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetUserDataList"><button type="button" onclick="act_GetUserDataList()">GetUserDataList</button></span>
<span id="p_GetUserMainList"><button type="button" onclick="act_GetUserMainList()">GetUserMainList</button></span>
<span id="p_SaveUserSetDetail"><button type="button" onclick="act_SaveUserSetDetail()">SaveUserSetDetail</button></span>
<span id="p_DeleteUserModule"><button type="button" onclick="act_DeleteUserModule()">DeleteUserModule</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetUserDataList() { var f = View.read("p_GetUserDataList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetUserDataList") %>', f, shown); }
function act_GetUserMainList() { var f = View.read("p_GetUserMainList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetUserMainList") %>', f, shown); }
function act_SaveUserSetDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveUserSetDetail"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveUserSetDetail") %>', f, query); }
function act_DeleteUserModule() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteUserModule?")) return; var f = View.read("p_DeleteUserModule"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteUserModule") %>', f, query); }
query();
</script>
</asp:Content>
