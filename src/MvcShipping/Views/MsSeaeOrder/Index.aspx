<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSeaeOrder - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSeaeOrder - Index</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="del()">删除 (Delete)</button>
<button type="button" onclick="each('<%= Url.Action("SubmitAudit") %>')">提交 (SubmitAudit)</button>
<button type="button" onclick="each('<%= Url.Action("SubmitAuditBack") %>')">撤回 (SubmitAuditBack)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Audit") %>'">订舱审核 (Audit)</button>
<button type="button" onclick="location.href = '<%= Url.Action("WebAudit") %>'">网上订舱 (WebAudit)</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("ORDNO", row.ORDNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function del() { var rows = View.need("grid"); if (rows && confirm("Delete?")) View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, query); }
// Each chosen booking to the action (one a call), then the list again.
function each(url) {
    var rows = View.need("grid"); if (!rows) return;
    (function next(i) { if (i < rows.length) View.post(url, { data: JSON.stringify(rows[i]) }, function () { next(i + 1); }); else query(); })(0);
}
query();
</script>
</asp:Content>
