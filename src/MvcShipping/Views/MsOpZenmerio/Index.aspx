<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpZenmerio - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpZenmerio - Index</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('HistryFeeIndex', '<%= Url.Action("HistryFeeIndex") %>')">HistryFeeIndex</button>
<button type="button" onclick="openView('FeeEdit', '<%= Url.Action("FeeEdit") %>')">FeeEdit</button>
<button type="button" onclick="openView('ZenmerioFeeView', '<%= Url.Action("ZenmerioFeeView") %>')">ZenmerioFeeView</button>
<button type="button" onclick="openView('FeeAmendEdit', '<%= Url.Action("FeeAmendEdit") %>')">FeeAmendEdit</button>
<button type="button" onclick="openView('ReceiptEdit', '<%= Url.Action("ReceiptEdit") %>')">ReceiptEdit</button>
<button type="button" onclick="openView('WMSIN', '<%= Url.Action("WMSIN") %>')">WMSIN</button>
<button type="button" onclick="openView('WMSINEdit', '<%= Url.Action("WMSINEdit") %>')">WMSINEdit</button>
<button type="button" onclick="openView('WMSOUT', '<%= Url.Action("WMSOUT") %>')">WMSOUT</button>
<button type="button" onclick="openView('WMSOUTEdit', '<%= Url.Action("WMSOUTEdit") %>')">WMSOUTEdit</button>
<button type="button" onclick="openView('PiLiangFeeEdit', '<%= Url.Action("PiLiangFeeEdit") %>')">PiLiangFeeEdit</button>
<button type="button" onclick="openView('EditView', '<%= Url.Action("EditView") %>')">EditView</button>
<a href="<%= Url.Action("SaleIndex") %>">销售跟踪 (SaleIndex)</a>
<button type="button" onclick="openView('SaleEdit', '<%= Url.Action("SaleEdit") %>')">SaleEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_GetCtnSum"><button type="button" onclick="act_GetCtnSum()">GetCtnSum</button></span>
<span id="p_GetCtnList"><button type="button" onclick="act_GetCtnList()">GetCtnList</button></span>
<span id="p_ImportEdi"><label>EDI 文件 <input type="file" name="file" /></label> <button type="button" onclick="act_ImportEdi()">ImportEdi</button></span>
<fieldset id="p_CreateEDIList"><legend>CreateEDIList</legend><label>mblno <input name="mblno" /></label> <label>type <input name="type" /></label> <label>filetype <input name="filetype" /></label> <label>filerole <input name="filerole" /></label> <label>isbill <input name="isbill" value="0" /></label> <label>isnoctn <input name="isnoctn" value="0" /></label> <button type="button" onclick="act_CreateEDIList()">CreateEDIList</button></fieldset>
<fieldset id="p_SaveEDIList"><legend>SaveEDIList</legend><label>mblno <input name="mblno" /></label> <label>type <input name="type" /></label> <label>filetype <input name="filetype" /></label> <label>filerole <input name="filerole" /></label> <label>isbill <input name="isbill" value="0" /></label> <label>isnoctn <input name="isnoctn" value="0" /></label> <button type="button" onclick="act_SaveEDIList()">SaveEDIList</button></fieldset>
<fieldset id="p_CreateIFTMBFList"><legend>CreateIFTMBFList</legend><label>bsnos <input name="bsnos" /></label> <label>mblno <input name="mblno" /></label> <label>filerole <input name="filerole" /></label> <label>carrier <input name="carrier" /></label> <button type="button" onclick="act_CreateIFTMBFList()">CreateIFTMBFList</button></fieldset>
<fieldset id="p_SaveIFTMBFList"><legend>SaveIFTMBFList</legend><label>bsnos <input name="bsnos" /></label> <label>mblno <input name="mblno" /></label> <label>filerole <input name="filerole" /></label> <label>carrier <input name="carrier" /></label> <button type="button" onclick="act_SaveIFTMBFList()">SaveIFTMBFList</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("BSNO", row.BSNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
// The views of a bill open on the chosen one (PiLiangFeeEdit on all the chosen bills, bsnos).
function openView(name, u) { var rows = View.need("grid"); if (rows) location.href = u + "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&bsno=" + encodeURIComponent(rows[0].BSNO) + "&bsnos=" + encodeURIComponent(View.cols(rows, "BSNO")); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, function (a) { View.say(a.data); }); } // the list's query, as text (its answer's data)
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_GetCtnSum() { var f = View.read("p_GetCtnSum"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCtnSum") %>', f, shown); }
function act_GetCtnList() { var f = View.read("p_GetCtnList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCtnList") %>', f, shown); }
function act_ImportEdi() { View.upload('<%= Url.Action("ImportEdi") %>', "p_ImportEdi"); }
function act_CreateEDIList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CreateEDIList"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("CreateEDIList") %>', f, query); }
function act_SaveEDIList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveEDIList"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("SaveEDIList") %>', f, query); }
function act_CreateIFTMBFList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CreateIFTMBFList"); if (!f.bsnos) f.bsnos = rows.map(function (r) { return r.BSNO; }).join(","); if (!f.mblno) f.mblno = rows[0].MBLNO; if (!f.carrier) f.carrier = rows[0].CARRIER; View.post('<%= Url.Action("CreateIFTMBFList") %>', f, query); }
function act_SaveIFTMBFList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveIFTMBFList"); if (!f.bsnos) f.bsnos = rows.map(function (r) { return r.BSNO; }).join(","); if (!f.mblno) f.mblno = rows[0].MBLNO; if (!f.carrier) f.carrier = rows[0].CARRIER; View.post('<%= Url.Action("SaveIFTMBFList") %>', f, query); }
query();
</script>
</asp:Content>
