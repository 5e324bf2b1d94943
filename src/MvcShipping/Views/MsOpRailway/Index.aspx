<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - Index</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
</div><div id="qargs">
<label>load <input name="load" value="<%: Request["load"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('HistryFeeIndex', '<%= Url.Action("HistryFeeIndex") %>')">HistryFeeIndex</button>
<button type="button" onclick="openView('FeeEdit', '<%= Url.Action("FeeEdit") %>')">FeeEdit</button>
<button type="button" onclick="openView('FenList', '<%= Url.Action("FenList") %>')">FenList</button>
<button type="button" onclick="openView('RailwayFeeView', '<%= Url.Action("RailwayFeeView") %>')">RailwayFeeView</button>
<button type="button" onclick="openView('FeeAmendEdit', '<%= Url.Action("FeeAmendEdit") %>')">FeeAmendEdit</button>
<button type="button" onclick="openView('ReceiptEdit', '<%= Url.Action("ReceiptEdit") %>')">ReceiptEdit</button>
<button type="button" onclick="openView('BillEdit', '<%= Url.Action("BillEdit") %>')">BillEdit</button>
<button type="button" onclick="openView('FenEdit', '<%= Url.Action("FenEdit") %>')">FenEdit</button>
<button type="button" onclick="openView('PiLiangFeeEdit', '<%= Url.Action("PiLiangFeeEdit") %>')">PiLiangFeeEdit</button>
<button type="button" onclick="openView('PortIndex', '<%= Url.Action("PortIndex") %>')">PortIndex</button>
<button type="button" onclick="openView('PortEdit', '<%= Url.Action("PortEdit") %>')">PortEdit</button>
<button type="button" onclick="openView('FrPortIndex', '<%= Url.Action("FrPortIndex") %>')">FrPortIndex</button>
<button type="button" onclick="openView('FrPortEdit', '<%= Url.Action("FrPortEdit") %>')">FrPortEdit</button>
<button type="button" onclick="openView('TrackingEdit', '<%= Url.Action("TrackingEdit") %>')">TrackingEdit</button>
<button type="button" onclick="openView('PiLiangTracking', '<%= Url.Action("PiLiangTracking") %>')">PiLiangTracking</button>
<button type="button" onclick="openView('OrderIndex', '<%= Url.Action("OrderIndex") %>')">OrderIndex</button>
<button type="button" onclick="openView('OrderEdit', '<%= Url.Action("OrderEdit") %>')">OrderEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<fieldset id="p_SaveCtnDetail"><legend>SaveCtnDetail</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_SaveCtnDetail()">SaveCtnDetail</button></fieldset>
<fieldset id="p_GetBodyTrackingList"><legend>GetBodyTrackingList</legend><label>isfirst <input name="isfirst" value="false" /></label> <button type="button" onclick="act_GetBodyTrackingList()">GetBodyTrackingList</button></fieldset>
<fieldset id="p_SaveTrackingDetail"><legend>SaveTrackingDetail</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_SaveTrackingDetail()">SaveTrackingDetail</button></fieldset>
<span id="p_DeleteTrackingDetail"><button type="button" onclick="act_DeleteTrackingDetail()">DeleteTrackingDetail</button></span>
<span id="p_GetCodeTrackingList"><button type="button" onclick="act_GetCodeTrackingList()">GetCodeTrackingList</button></span>
<span id="p_SaveCodeTracking"><button type="button" onclick="act_SaveCodeTracking()">SaveCodeTracking</button></span>
<span id="p_DeleteCodeTracking"><button type="button" onclick="act_DeleteCodeTracking()">DeleteCodeTracking</button></span>
<span id="p_GetBillList"><button type="button" onclick="act_GetBillList()">GetBillList</button></span>
<fieldset id="p_GetBillData"><legend>GetBillData</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetBillData()">GetBillData</button></fieldset>
<span id="p_GetBodyTrainList"><button type="button" onclick="act_GetBodyTrainList()">GetBodyTrainList</button></span>
<span id="p_GetBodyRoadList"><button type="button" onclick="act_GetBodyRoadList()">GetBodyRoadList</button></span>
<fieldset id="p_BillSave"><legend>BillSave</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_BillSave()">BillSave</button></fieldset>
<span id="p_BillDelete"><button type="button" onclick="act_BillDelete()">BillDelete</button></span>
<span id="p_DeleteBillTrainDetail"><button type="button" onclick="act_DeleteBillTrainDetail()">DeleteBillTrainDetail</button></span>
<span id="p_DeleteBillRoadDetail"><button type="button" onclick="act_DeleteBillRoadDetail()">DeleteBillRoadDetail</button></span>
<fieldset id="p_GetPortList"><legend>GetPortList</legend><label>isall <input name="isall" value="false" /></label> <button type="button" onclick="act_GetPortList()">GetPortList</button></fieldset>
<fieldset id="p_GetPortData"><legend>GetPortData</legend><label>handle <input name="handle" /></label> <label>isall <input name="isall" value="false" /></label> <button type="button" onclick="act_GetPortData()">GetPortData</button></fieldset>
<fieldset id="p_SavePort"><legend>SavePort</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SavePort()">SavePort</button></fieldset>
<fieldset id="p_DeletePort"><legend>DeletePort</legend><label>data <input name="data" /></label> <button type="button" onclick="act_DeletePort()">DeletePort</button></fieldset>
<span id="p_UpPortOffen"><button type="button" onclick="act_UpPortOffen()">UpPortOffen</button></span>
<span id="p_UpFrPortOffen"><button type="button" onclick="act_UpFrPortOffen()">UpFrPortOffen</button></span>
<span id="p_GetAllPortList"><button type="button" onclick="act_GetAllPortList()">GetAllPortList</button></span>
<fieldset id="p_GetFrPortList"><legend>GetFrPortList</legend><label>isall <input name="isall" value="false" /></label> <button type="button" onclick="act_GetFrPortList()">GetFrPortList</button></fieldset>
<fieldset id="p_GetFrPortData"><legend>GetFrPortData</legend><label>handle <input name="handle" /></label> <label>isall <input name="isall" value="false" /></label> <button type="button" onclick="act_GetFrPortData()">GetFrPortData</button></fieldset>
<fieldset id="p_SaveFrPort"><legend>SaveFrPort</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveFrPort()">SaveFrPort</button></fieldset>
<fieldset id="p_DeleteFrPort"><legend>DeleteFrPort</legend><label>data <input name="data" /></label> <button type="button" onclick="act_DeleteFrPort()">DeleteFrPort</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("BSNO", row.BSNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&bsno=" + encodeURIComponent(rows[0].BSNO) : "?handle=add"); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_SaveCtnDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveCtnDetail"); if (!f.bsno) f.bsno = rows[0].BSNO; f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveCtnDetail") %>', f, query); }
function act_GetBodyTrackingList() { var f = View.read("p_GetBodyTrackingList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBodyTrackingList") %>', f, shown); }
function act_SaveTrackingDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveTrackingDetail"); if (!f.bsno) f.bsno = rows[0].BSNO; f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveTrackingDetail") %>', f, query); }
function act_DeleteTrackingDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteTrackingDetail?")) return; var f = View.read("p_DeleteTrackingDetail"); f.body = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteTrackingDetail") %>', f, query); }
function act_GetCodeTrackingList() { var f = View.read("p_GetCodeTrackingList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCodeTrackingList") %>', f, shown); }
function act_SaveCodeTracking() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveCodeTracking"); f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveCodeTracking") %>', f, query); }
function act_DeleteCodeTracking() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteCodeTracking?")) return; var f = View.read("p_DeleteCodeTracking"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("DeleteCodeTracking") %>', f, query); }
function act_GetBillList() { var f = View.read("p_GetBillList"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetBillList") %>', f, shown); }
function act_GetBillData() { var f = View.read("p_GetBillData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBillData") %>', f, shown); }
function act_GetBodyTrainList() { var f = View.read("p_GetBodyTrainList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBodyTrainList") %>', f, shown); }
function act_GetBodyRoadList() { var f = View.read("p_GetBodyRoadList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBodyRoadList") %>', f, shown); }
function act_BillSave() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_BillSave"); if (!f.opstatus) f.opstatus = rows[0].OPSTATUS; f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows); f.bodyroad = JSON.stringify(rows); View.post('<%= Url.Action("BillSave") %>', f, query); }
function act_BillDelete() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_BillDelete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("BillDelete") %>', f, query); }
function act_DeleteBillTrainDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteBillTrainDetail?")) return; var f = View.read("p_DeleteBillTrainDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteBillTrainDetail") %>', f, query); }
function act_DeleteBillRoadDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteBillRoadDetail?")) return; var f = View.read("p_DeleteBillRoadDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteBillRoadDetail") %>', f, query); }
function act_GetPortList() { var f = View.read("p_GetPortList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetPortList") %>', f, shown); }
function act_GetPortData() { var f = View.read("p_GetPortData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetPortData") %>', f, shown); }
function act_SavePort() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SavePort"); if (!f.opstatus) f.opstatus = rows[0].OPSTATUS; f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SavePort") %>', f, query); }
function act_DeletePort() { if (!confirm("DeletePort?")) return; var f = View.read("p_DeletePort"); View.post('<%= Url.Action("DeletePort") %>', f, query); }
function act_UpPortOffen() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_UpPortOffen"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("UpPortOffen") %>', f, query); }
function act_UpFrPortOffen() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_UpFrPortOffen"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("UpFrPortOffen") %>', f, query); }
function act_GetAllPortList() { var f = View.read("p_GetAllPortList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetAllPortList") %>', f, shown); }
function act_GetFrPortList() { var f = View.read("p_GetFrPortList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetFrPortList") %>', f, shown); }
function act_GetFrPortData() { var f = View.read("p_GetFrPortData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetFrPortData") %>', f, shown); }
function act_SaveFrPort() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveFrPort"); if (!f.opstatus) f.opstatus = rows[0].OPSTATUS; f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveFrPort") %>', f, query); }
function act_DeleteFrPort() { if (!confirm("DeleteFrPort?")) return; var f = View.read("p_DeleteFrPort"); View.post('<%= Url.Action("DeleteFrPort") %>', f, query); }
query();
</script>
</asp:Content>
