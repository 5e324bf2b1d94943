<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptPcHeadEdit - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>派车单修改 (MsRptPcHeadEdit - Index)</h2>
<div id="search">
<label>BillNo <input name="BillNo" /></label>
<label>MblNo <input name="MblNo" /></label>
<label>CustomerName <input name="CustomerName" /></label>
<label>TruckNo <input name="TruckNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsRptPcHeadEdit.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="View.addRow('grid', ['BillNo', 'ExpDate', 'CustomerName', 'TruckNo', 'DrvName', 'MblNo', 'ContainerType', 'ContainerQty', 'DstArea', 'DetiNation', 'LoadPlace'])">新行</button>
<button type="button" onclick="View.pickCell('grid', '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: '', query: '' }, { TruckNo: 'TruckNo' })">选中行的 TruckNo (ValreRelPc)</button>
<button type="button" onclick="View.pickCell('grid', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { CustomerName: 'CustName' })">选中行的 CustomerName (GetCustomRefList)</button>
<button type="button" onclick="SaveList()">SaveList 保存派车单</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function () { View.editable("grid"); }); }
function SaveList() {   // the list's chosen rows (not a picker's)
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveList") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
