<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ChMonthClose - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>月结 (ChMonthClose - Index)</h2>
<div id="search">
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ChMonthClose.xls')">导出</button>
</div>
<div id="acts">
<div><label>type <select id="a_Save_type"><option value="1">1 结账 (本月关账)</option><option value="-1">-1 反结账 (删除本月)</option></select></label> <button type="button" onclick="Save()">Save</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetNowPeriod") %>', { condition: View.condition("search") }); }
function Save() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Save") %>', { data: JSON.stringify(rows[0]), type: View.val("a_Save_type", View.chosen(View.last || "grid")[0], "type") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
