<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsMainForm - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>系统界面主界面设置 (MsMainForm - Index)</h2>

<div id="search">
<label>MODULENAME <input name="MODULENAME" /></label>
<label>MODULETITLE <input name="MODULETITLE" /></label>
<label>MODULEURL <input name="MODULEURL" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit (我的主界面模块: SaveUserSetDetail, DeleteUserModule)</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetUserDataList"><button type="button" onclick="act_GetUserDataList()">GetUserDataList</button></span>
<span id="p_GetUserMainList"><button type="button" onclick="act_GetUserMainList()">GetUserMainList</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetUserDataList() { var f = View.read("p_GetUserDataList"); f.condition = ""; f.sort = ""; View.post('<%= Url.Action("GetUserDataList") %>', f, shown); }
function act_GetUserMainList() { var f = View.read("p_GetUserMainList"); f.condition = ""; f.sort = ""; View.post('<%= Url.Action("GetUserMainList") %>', f, shown); }
query();
</script>
</asp:Content>
