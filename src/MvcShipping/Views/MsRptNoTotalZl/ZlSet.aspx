<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptNoTotalZl - ZlSet" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptNoTotalZl - ZlSet</h2>

<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<!-- the company's aging brackets (sys_zlset, MsRptNoTotalZl's GetZlSet and SaveZlSet): a bracket's name and its last day -->
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<pre id="out"></pre>
<script type="text/javascript">
var loaded = {}, names = [];
for (var i = 1; i <= 8; i++) names.push("ZL" + i + "NAME", "ZL" + i + "DAY");
View.form("fields", ["GID"].concat(names));
function load() { View.fetch('<%= Url.Action("GetZlSet", "MsRptNoTotalZl") %>', {}, function (r) { loaded = View.record(r) || {}; View.fill("fields", loaded); }); }
function save() { var rec = View.read("fields"); if (!rec.GID) rec.GID = View.guid(); View.post('<%= Url.Action("SaveZlSet", "MsRptNoTotalZl") %>', { data: JSON.stringify(rec) }, load); }
load();
</script>
</asp:Content>
