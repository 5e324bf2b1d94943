<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptOpProfitMonth - ProfitFieldSet" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptOpProfitMonth - ProfitFieldSet</h2>

<p><a href="<%= Url.Action("Index") %>">Index</a></p>
<!-- the company's profit columns that the monthly report sums (sys_profitfieldset): a ticked column is shown -->
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<pre id="out"></pre>
<script type="text/javascript">
var loaded = {}, names = ["RMBDR", "RMBCR", "USDDR", "USDCR", "OTDR", "OTCR", "TTLDR", "TTLCR", "RMBPROFIT", "USDPROFIT", "OTPROFIT", "TTLPROFIT", "TEU"];
for (var i = 0; i < names.length; i++) document.getElementById("fields").insertRow(-1).innerHTML = "<td><label for=\"f_" + names[i] + "\">" + names[i] + "</label></td><td><input type=\"checkbox\" id=\"f_" + names[i] + "\" /></td>";
function load() { View.fetch('<%= Url.Action("GetProfitFieldSet") %>', {}, function (r) { loaded = View.record(r) || {}; for (var i = 0; i < names.length; i++) document.getElementById("f_" + names[i]).checked = loaded[names[i]] === true; }); }
function save() { var rec = { GID: loaded.GID || View.guid() }; for (var i = 0; i < names.length; i++) rec[names[i]] = document.getElementById("f_" + names[i]).checked; View.post('<%= Url.Action("SaveProfitFieldSet") %>', { data: JSON.stringify(rec) }, load); }
load();
</script>
</asp:Content>
