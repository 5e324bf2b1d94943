<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_IxridexMain - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>运单列表 (ValreRel_IxridexMain - Index)</h2>
<div id="upFile">File <input type="file" name="file" /> ACCDATE <input name="ACCDATE" value="<%: Request["ACCDATE"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("File") %>', 'upFile')">File</button></div>
<div id="search">
<label>TruckNo <input name="TruckNo" /></label>
<label>DrvName <input name="DrvName" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_IxridexMain.xls')">导出</button>
</div>
<div id="acts">
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function File_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
query();
</script>
</asp:Content>
