<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="USERINFO - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>个人信息 (USERINFO - Index)</h2>
<div id="search">
<label>SHOWNAME <input name="U.SHOWNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'USERINFO.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetUSERINFOBodyList()">GetUSERINFOBodyList 获取用户信息明细</button></div>
<div> <button type="button" onclick="GetUSERINFOData()">GetUSERINFOData 获取单条数据</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function (rows) {
    for (var i = 0; i < rows.length; i++) { delete rows[i].PASSWORD; delete rows[i].PASSWORD2; delete rows[i].OLDPASSWORD; }   // the passwords are not shown
    View.table("grid", rows);
}); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("U.GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetUSERINFOBodyList() {
    View.load("result", '<%= Url.Action("GetUSERINFOBodyList") %>', {});
}
function GetUSERINFOData() {
    View.load("result", '<%= Url.Action("GetUSERINFOData") %>', {});
}
query();
</script>
</asp:Content>
