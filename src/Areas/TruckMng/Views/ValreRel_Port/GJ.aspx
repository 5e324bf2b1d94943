<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port - GJ" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区作业 (ValreRel_Port - GJ)</h2>
<div id="search">
<label>GID <input id="q_GID" value="<%: Request["GID"] ?? "" %>" /></label>
<button type="button" onclick="location.href = '?GID=' + encodeURIComponent(View.val('q_GID'))">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_Port.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<div id="acts">
<div> <button type="button" onclick="View.addRow('grid', ['DRVCODE', 'TRUCKNO', 'DX', 'DX_Price_1', 'DX_Price_2', 'XZ', 'XZ_Price_1', 'XZ_Price_2', 'PT', 'PT_Price_1', 'PT_Price_2', 'Amount_1', 'Amount_2'])">添加行</button>
<button type="button" onclick="View.delRows('grid')">删除行</button>
<button type="button" onclick="View.pickCell('grid', '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: '' }, { TRUCKNO: 'TruckNo' })">选中行的 TRUCKNO</button>
<button type="button" onclick="View.pickCell('grid', '<%= Url.Action("GetDrvNameList", "ValreRelDjPc") %>', { condition: '' }, { DRVCODE: 'DrvCode' })">选中行的 DRVCODE</button>
<button type="button" onclick="save()">SaveGJ</button></div>
<div> <button type="button" onclick="GetGJData()">GetGJData</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the record's (GID) GJ rows, typed into, saved by SaveGJ
var saveKind = View.kindRows({ data: '<%= Url.Action("GetData") %>', list: '<%= Url.Action("GetGJ") %>', save: '<%= Url.Action("SaveGJ") %>' }, "GJ", View.val("q_GID"));
function save() { saveKind(); }
function GetGJData() {   // the record's first GJ row
    View.load("result", '<%= Url.Action("GetGJData") %>', { handle: "edit", condition: View.val("q_GID") });
}
</script>
</asp:Content>
