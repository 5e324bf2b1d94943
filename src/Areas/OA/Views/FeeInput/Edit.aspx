<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="FeeInput - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>费用录入 (FeeInput - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index", "Chfee_Audit", new { area = "Account" }) %>?bsno=' + encodeURIComponent(View.col(loaded, 'BSNO'))">费用 (Chfee_Audit)</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "OPLBNAME", "CUSTOMERNAME", "CUSTNO", "MBLNO", "VESSEL", "VOYNO", "INPUTBY", "OP", "CUSTOMNO", "corpid"]);
function load() {
    View.post('<%= Url.Action("GetVWSettlement") %>', { start: View.query("start") || "0", limit: View.query("limit") || "1", sort: View.query("sort"), condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
load();
</script>
</asp:Content>
