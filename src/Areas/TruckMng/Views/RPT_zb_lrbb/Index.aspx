<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RPT_zb_lrbb - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>利润报表 (RPT_zb_lrbb - Index)</h2>
<div id="search">
<label>billno <input name="p.billno" /></label>
<label>custname <input name="h.custname" /></label>
<label>mblno <input name="h.mblno" /></label>
<label>ExpDate from <input name="p.ExpDate" data-op=">=" /></label>
<label>ExpDate to <input name="p.ExpDate" data-op="<=" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'RPT_zb_lrbb.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetData()">GetData 单挑数据</button></div>
<div> <button type="button" onclick="Delete()">Delete 删除数据</button></div>
<div> <button type="button" onclick="GetDept()">GetDept 获取部门</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function GetData() {
    View.load("result", '<%= Url.Action("GetData") %>', { handle: "edit", condition: View.condition("search") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function GetDept() {
    View.load("result", '<%= Url.Action("GetDept") %>', { condition: View.condition("search") });
}
query();
</script>
</asp:Content>
