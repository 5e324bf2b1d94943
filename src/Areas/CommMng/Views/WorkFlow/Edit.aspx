<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WorkFlow - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(WorkFlow - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "NAME", "STEPNO", "GROUPID", "NEEDALLPASS", "ISMUST", "ISLAST"]);
// the flow's step opened from the list (its GID), among the flow's steps
function load() {
    View.post('<%= Url.Action("GetWorkFlowStep") %>', { WorkFlowName: View.query("WorkFlowName") }, function (r) {
        var steps = View.found(r);
        loaded = steps.filter(function (s) { return s.GID === View.query("GID"); })[0] || steps[0] || {}; View.fill("fields", loaded);
    });
}
load();
</script>
</asp:Content>
