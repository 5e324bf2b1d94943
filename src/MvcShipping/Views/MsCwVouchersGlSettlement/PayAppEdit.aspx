<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwVouchersGlSettlement - PayAppEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwVouchersGlSettlement - PayAppEdit</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<div id="search">
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLNO <input name="BILLNO" /></label>
<label>BILLDATE <input name="BILLDATE" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<div id="views">
<button type="button" onclick="openView('RecvAppEdit', '<%= Url.Action("RecvAppEdit") %>')">RecvAppEdit</button>
<button type="button" onclick="openView('RecvInvEdit', '<%= Url.Action("RecvInvEdit") %>')">RecvInvEdit</button>
<button type="button" onclick="openView('RecvBLEdit', '<%= Url.Action("RecvBLEdit") %>')">RecvBLEdit</button>
<button type="button" onclick="openView('PayAppEdit', '<%= Url.Action("PayAppEdit") %>')">PayAppEdit</button>
<button type="button" onclick="openView('PayBLEdit', '<%= Url.Action("PayBLEdit") %>')">PayBLEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
query();
</script>
</asp:Content>
