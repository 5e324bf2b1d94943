<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeCountry - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>国家代码维护 (MsCodeCountry - Index)</h2>
<div id="search">
<label>COUNTRYID <input name="COUNTRYID" /></label>
<label>COUNTRY <input name="COUNTRY" /></label>
<label>COUNTRYENAME <input name="COUNTRYENAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="del()">删除</button>
<button type="button" onclick="saveDetail()">保存选中行 (SaveDetail)</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.list("grid", '<%= Url.Action("GetDataList") %>', { condition: View.condition("search"), sort: "" }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", row.GID)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
function del() {
    var rows = View.need("grid");
    if (rows && confirm("删除?")) View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, query);
}
function saveDetail() { var rows = View.need("grid"); if (rows) View.post('<%= Url.Action("SaveDetail") %>', { body: JSON.stringify(rows) }, query); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
