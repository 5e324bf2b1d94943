<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Audit - PiLiangSubmit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(Chfee_Audit - PiLiangSubmit)</h2>
<div id="search">
<label>BsNo <input name="BsNo" /></label>
<label>CustomerName <input name="CustomerName" /></label>
<label>bsno <input id="q_bsno" value="<%: Request["bsno"] ?? "" %>" /></label>
<label>type <input id="q_type" value="<%: Request["type"] ?? "0" %>" /></label>
<label>optype <input id="q_optype" value="<%: Request["optype"] ?? "" %>" /></label>
<label>isAll <input id="q_isAll" value="<%: Request["isAll"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Audit.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { bsno: View.val("q_bsno"), type: View.val("q_type"), optype: View.val("q_optype"), isAll: View.val("q_isAll"), condition: View.condition("search") }); }
query();
</script>
</asp:Content>
