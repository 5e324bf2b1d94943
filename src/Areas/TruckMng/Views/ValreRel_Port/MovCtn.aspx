<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRel_Port - MovCtn" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港区作业 (ValreRel_Port - MovCtn)</h2>
<div id="search">
<label>GID <input id="q_GID" value="<%: Request["GID"] ?? "" %>" /></label>
<button type="button" onclick="location.href = '?GID=' + encodeURIComponent(View.val('q_GID'))">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRel_Port.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<div id="acts">
<div> <button type="button" onclick="View.addRow('grid', ['DRVCODE', 'TRUCKNO', 'Emp', 'Single', 'Double', 'BG', 'Mov', 'AvrOil', 'Factor', 'Plus', 'Amount_1', 'Amount_2'])">添加行</button>
<button type="button" onclick="View.delRows('grid')">删除行</button>
<button type="button" onclick="View.pickCell('grid', '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: '' }, { TRUCKNO: 'TruckNo' })">选中行的 TRUCKNO</button>
<button type="button" onclick="View.pickCell('grid', '<%= Url.Action("GetDrvNameList", "ValreRelDjPc") %>', { condition: '' }, { DRVCODE: 'DrvCode' })">选中行的 DRVCODE</button>
<button type="button" onclick="save()">SaveMovCtn</button></div>
<div> <button type="button" onclick="GetMovCtnData()">GetMovCtnData</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the record's (GID) MovCtn rows, typed into, saved by SaveMovCtn
var saveKind = View.kindRows({ data: '<%= Url.Action("GetData") %>', list: '<%= Url.Action("GetMovCtn") %>', save: '<%= Url.Action("SaveMovCtn") %>' }, "MovCtn", View.val("q_GID"));
function save() { saveKind(); }
function GetMovCtnData() {   // the record's first MovCtn row
    View.load("result", '<%= Url.Action("GetMovCtnData") %>', { handle: "edit", condition: View.val("q_GID") });
}
</script>
</asp:Content>
