<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WMSOUTMain - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>WMSOUTMain - Index</h2>

<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>DODATE &gt;= <input name="DODATE" data-op="&gt;=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="del()">删除</button>
<button type="button" onclick="lock(1)">提交</button>
<button type="button" onclick="lock(0)">撤销提交</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
// The warehouse issues (WMS_OUT) through WMS's actions: listed (GetWMSOUTList), one opened in this controller's Edit, deleted (DeleteOUT: its goods back into their receipts), submitted or taken back (LockOut).
var wms = "/MvcShipping/WMS/";
function query() { View.fetch("/MvcShipping/WMS/GetWMSOUTList", { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", row.GID)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function del() { var rows = View.need("grid"); if (!rows || !confirm("删除?")) return; View.post("/MvcShipping/WMS/DeleteOUT", { data: JSON.stringify(rows[0]), USERID: "" }, query); }
function lock(on) { var rows = View.need("grid"); if (rows) View.post("/MvcShipping/WMS/LockOut", { data: JSON.stringify(rows), LOCK: on }, query); }
query();
</script>
</asp:Content>
