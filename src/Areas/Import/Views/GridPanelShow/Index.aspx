<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="GridPanelShow - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>列表栏目设置 (GridPanelShow - Index)</h2>
<div id="search">
<label>USERID 用户 <input id="f_USERID" value="<%: Request["USERID"] ?? "" %>" /></label>
<label>FORMNAME <input id="q_FORMNAME" value="<%: Request["FORMNAME"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'GridPanelShow.xls')">导出</button>
</div>
<div id="acts">
<button type="button" onclick="View.addRow('grid', ['id', 'DATAORDER', 'dataIndex', 'header', 'width', 'hidden', 'sortable'])">添加行</button>
<button type="button" onclick="View.delRows('grid')">删除行</button>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="Delete()">Delete</button>
<button type="button" onclick="openRow()">新增</button>
<button type="button" onclick="var r = View.need('grid'); if (r) openRow(r[0]);">编辑</button>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// a user's columns of a form (the user chosen from the users' list), typed into in place and saved together (Save keeps the rows it is sent)
View.choice("USERID", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "GID", "CodeAndName");
function query(said) { View.load("grid", '<%= Url.Action("GetDataList") %>', { USERID: View.val("f_USERID"), FORMNAME: View.val("q_FORMNAME") }, function () { View.editable("grid"); if (said) View.say(said); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { GridPanelBody: JSON.stringify(View.rowsOf("grid")), USERID: View.val("f_USERID"), FORMNAME: View.val("q_FORMNAME") }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function Delete() {
    var rows = View.need("grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
// one column in its own form (Edit), which saves it with the layout's other columns
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?USERID=' + encodeURIComponent(View.val("f_USERID")) + '&FORMNAME=' + encodeURIComponent(View.val("q_FORMNAME")) + '&id=' + encodeURIComponent(View.col(row, "id")); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
