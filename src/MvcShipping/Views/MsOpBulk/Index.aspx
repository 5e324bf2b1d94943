<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBulk - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBulk - Index</h2>

<div id="search">
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('HistryFeeIndex', '<%= Url.Action("HistryFeeIndex") %>')">HistryFeeIndex</button>
<button type="button" onclick="openView('StationKc', '<%= Url.Action("StationKc") %>')">StationKc</button>
<button type="button" onclick="openView('ApplyFeeView', '<%= Url.Action("ApplyFeeView") %>')">ApplyFeeView</button>
<button type="button" onclick="openView('StationKcDetail', '<%= Url.Action("StationKcDetail") %>')">StationKcDetail</button>
<button type="button" onclick="openView('StationKcModify', '<%= Url.Action("StationKcModify") %>')">StationKcModify</button>
<button type="button" onclick="openView('ReceiptEdit', '<%= Url.Action("ReceiptEdit") %>')">ReceiptEdit</button>
<button type="button" onclick="openView('PiLiangFeeEdit', '<%= Url.Action("PiLiangFeeEdit") %>')">PiLiangFeeEdit</button>
<button type="button" onclick="openView('FeeAmendEdit', '<%= Url.Action("FeeAmendEdit") %>')">FeeAmendEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_GetBodyList"><button type="button" onclick="act_GetBodyList()">GetBodyList</button></span>
<span id="p_GetBodyListTrain"><button type="button" onclick="act_GetBodyListTrain()">GetBodyListTrain</button></span>
<span id="p_GetStationKc"><button type="button" onclick="act_GetStationKc()">GetStationKc</button></span>
<span id="p_GetStationKcList"><button type="button" onclick="act_GetStationKcList()">GetStationKcList</button></span>
<span id="p_GetStationKcDetail"><button type="button" onclick="act_GetStationKcDetail()">GetStationKcDetail</button></span>
<fieldset id="p_SaveDetail"><legend>SaveDetail</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_SaveDetail()">SaveDetail</button></fieldset>
<fieldset id="p_AuditDetail"><legend>AuditDetail</legend><label>bsno <input name="bsno" /></label> <label>audit <input name="audit" value="false" /></label> <button type="button" onclick="act_AuditDetail()">AuditDetail</button></fieldset>
<fieldset id="p_DeleteDetail"><legend>DeleteDetail</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></fieldset>
<fieldset id="p_SaveTrainDetail"><legend>SaveTrainDetail</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_SaveTrainDetail()">SaveTrainDetail</button></fieldset>
<fieldset id="p_AuditTrainDetail"><legend>AuditTrainDetail</legend><label>bsno <input name="bsno" /></label> <label>audit <input name="audit" value="false" /></label> <button type="button" onclick="act_AuditTrainDetail()">AuditTrainDetail</button></fieldset>
<fieldset id="p_DeleteTrainDetail"><legend>DeleteTrainDetail</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_DeleteTrainDetail()">DeleteTrainDetail</button></fieldset>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<fieldset id="p_GetKcModifyData"><legend>GetKcModifyData</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetKcModifyData()">GetKcModifyData</button></fieldset>
<fieldset id="p_SaveKcModify"><legend>SaveKcModify</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveKcModify()">SaveKcModify</button></fieldset>
<span id="p_DeleteKcModify"><button type="button" onclick="act_DeleteKcModify()">DeleteKcModify</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("BSNO", row.BSNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&bsno=" + encodeURIComponent(rows[0].BSNO) : "?handle=add"); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetBodyList() { var f = View.read("p_GetBodyList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetBodyList") %>', f, shown); }
function act_GetBodyListTrain() { var f = View.read("p_GetBodyListTrain"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetBodyListTrain") %>', f, shown); }
function act_GetStationKc() { var f = View.read("p_GetStationKc"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetStationKc") %>', f, shown); }
function act_GetStationKcList() { var f = View.read("p_GetStationKcList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetStationKcList") %>', f, shown); }
function act_GetStationKcDetail() { var f = View.read("p_GetStationKcDetail"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetStationKcDetail") %>', f, shown); }
function act_SaveDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveDetail"); if (!f.bsno) f.bsno = rows[0].BSNO; f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveDetail") %>', f, query); }
function act_AuditDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditDetail"); if (!f.bsno) f.bsno = rows[0].BSNO; View.post('<%= Url.Action("AuditDetail") %>', f, query); }
function act_DeleteDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); if (!f.bsno) f.bsno = rows[0].BSNO; f.body = JSON.stringify(rows); View.post('<%= Url.Action("DeleteDetail") %>', f, query); }
function act_SaveTrainDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveTrainDetail"); if (!f.bsno) f.bsno = rows[0].BSNO; f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveTrainDetail") %>', f, query); }
function act_AuditTrainDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AuditTrainDetail"); if (!f.bsno) f.bsno = rows[0].BSNO; View.post('<%= Url.Action("AuditTrainDetail") %>', f, query); }
function act_DeleteTrainDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteTrainDetail?")) return; var f = View.read("p_DeleteTrainDetail"); if (!f.bsno) f.bsno = rows[0].BSNO; f.body = JSON.stringify(rows); View.post('<%= Url.Action("DeleteTrainDetail") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_GetKcModifyData() { var f = View.read("p_GetKcModifyData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetKcModifyData") %>', f, shown); }
function act_SaveKcModify() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveKcModify"); if (!f.opstatus) f.opstatus = rows[0].OPSTATUS; f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveKcModify") %>', f, query); }
function act_DeleteKcModify() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteKcModify?")) return; var f = View.read("p_DeleteKcModify"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteKcModify") %>', f, query); }
query();
</script>
</asp:Content>
