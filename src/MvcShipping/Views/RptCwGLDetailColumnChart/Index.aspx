<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwGLDetailColumnChart - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwGLDetailColumnChart - Index</h2>

<div id="search">
<button type="button" onclick="query()">查询</button>
</div>
<div id="actions">
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", strACCDATE: "", strCURRENCY: "", strACCID: "", strCustNAME: "", strDeptName: "", strSALE: "", strITEMNAME: "", strSubjectAccount: "", acctype: "", sumfieldtype: "", isDETAILED: "" }, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
query();
</script>
</asp:Content>
