<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - ArrivalYardList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - ArrivalYardList</h2>
<%-- The arrival notices' yards (GetArrivalYardList): a new one or the chosen one opened in EditArrivalYard, the chosen one deleted (DeleteArrivalYard). --%>
<div id="search"><label>YARDCODE <input name="YARDCODE" /></label> <label>DESCRIP <input name="DESCRIP" /></label></div>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("EditArrivalYard") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="del()">删除 (DeleteArrivalYard)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
function query() { View.fetch('<%= Url.Action("GetArrivalYardList") %>', { condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function edit(row) { var rows = row ? [row] : View.need("grid"); if (rows) location.href = '<%= Url.Action("EditArrivalYard") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", rows[0].GID)); }
document.getElementById("grid").onopen = edit;
function del() { var rows = View.need("grid"); if (rows && confirm("DeleteArrivalYard?")) View.post('<%= Url.Action("DeleteArrivalYard") %>', { data: JSON.stringify(rows[0]) }, query); }
query();
</script>
</asp:Content>
