<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_LK_RPT - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>零担报表 (ValreRel_LK_RPT - Index)</h2>
<div id="search">
<label>TruckNo <input name="h.TruckNo" /></label>
<label>DrvName <input name="h.DrvName" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_LK_RPT.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetCargoDoList()">GetCargoDoList 信保单品匹配统计 （通用单证差异统计）</button></div>
<div> <button type="button" onclick="GetCargoDoRPT_EXPDATE()">GetCargoDoRPT_EXPDATE 信保单品匹配统计（装柜时间差异统计）</button></div>
<div> <button type="button" onclick="GetCargoDoRPT_POINT()">GetCargoDoRPT_POINT 信保单品匹配统计 (装柜英文地点名)</button></div>
<div> <button type="button" onclick="GetCargoDoRPT_TRUCKNO()">GetCargoDoRPT_TRUCKNO 信保单品匹配统计 (车牌不一致部分统计)</button></div>
<div> <button type="button" onclick="GetCargoDoRPT_DRVNAME()">GetCargoDoRPT_DRVNAME 信保单品匹配统计 (司机姓名不一致部分统计)</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetPCDetailList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function GetCargoDoList() {
    View.load("result", '<%= Url.Action("GetCargoDoList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetCargoDoRPT_EXPDATE() {
    View.load("result", '<%= Url.Action("GetCargoDoRPT_EXPDATE") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetCargoDoRPT_POINT() {
    View.load("result", '<%= Url.Action("GetCargoDoRPT_POINT") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetCargoDoRPT_TRUCKNO() {
    View.load("result", '<%= Url.Action("GetCargoDoRPT_TRUCKNO") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetCargoDoRPT_DRVNAME() {
    View.load("result", '<%= Url.Action("GetCargoDoRPT_DRVNAME") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
query();
</script>
</asp:Content>
