<%@ Page Language="C#" MasterPageFile="~/Areas/RptMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptKfWxQry - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>库房维修查询 (MsRptKfWxQry - Index)</h2>
<div id="search">
<label>PS_ORGCODE <input name="PS_ORGCODE" /></label>
<label>PS_TRUCKNO <input name="PS_TRUCKNO" /></label>
<label>PS_WXLXCODE <input id="f_PS_WXLXCODE" name="PS_WXLXCODE" /></label>
<label>PS_PGDATEBGN <input name="PS_PGDATEBGN" /></label>
<label>PS_PGDATEEND <input name="PS_PGDATEEND" /></label>
<label>PS_WXITEM <input name="PS_WXITEM" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsRptKfWxQry.xls')">导出</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("QryData") %>', { start: 0, limit: 100, condition: JSON.stringify(View.all("search")) }); }
View.choice("PS_WXLXCODE", '<%= Url.Action("GetWxLxCodeList") %>', { condition: "" }, "WxLxCode", "CodeAndName");   // the repair kinds (tMsKfBzWx)
query();
</script>
</asp:Content>
