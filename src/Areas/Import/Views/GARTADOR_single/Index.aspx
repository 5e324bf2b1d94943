<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="GARTADOR_single - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口合同单票 (GARTADOR_single - Index)</h2>
<div id="upFile">File <input type="file" name="file" /> <button type="button" onclick="View.upload('<%= Url.Action("File") %>', 'upFile')">File</button></div>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>name <input name="name" /></label>
<label>ContractNo <input name="ContractNo" /></label>
<label>VOUCHERNO <input name="VOUCHERNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'GARTADOR_single.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("ContractNo", View.col(row, "ContractNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function File_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
query();
</script>
</asp:Content>
