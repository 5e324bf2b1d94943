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
<span id="p_GetCodeTrackingList"><button type="button" onclick="act_GetCodeTrackingList()">GetCodeTrackingList</button></span>
<fieldset id="p_GetPortList"><legend>GetPortList</legend><label>isall <input name="isall" value="false" /></label> <button type="button" onclick="act_GetPortList()">GetPortList</button></fieldset>
<fieldset id="p_GetPortData"><legend>GetPortData</legend><label>handle <input name="handle" /></label> <label>isall <input name="isall" value="false" /></label> <button type="button" onclick="act_GetPortData()">GetPortData</button></fieldset>
<span id="p_GetAllPortList"><button type="button" onclick="act_GetAllPortList()">GetAllPortList</button></span>
<fieldset id="p_GetFrPortList"><legend>GetFrPortList</legend><label>isall <input name="isall" value="false" /></label> <button type="button" onclick="act_GetFrPortList()">GetFrPortList</button></fieldset>
<fieldset id="p_GetFrPortData"><legend>GetFrPortData</legend><label>handle <input name="handle" /></label> <label>isall <input name="isall" value="false" /></label> <button type="button" onclick="act_GetFrPortData()">GetFrPortData</button></fieldset>
</div>
<table id="res" border="1"></table>
<h3>跟踪编码 (GetCodeTrackingList: SaveCodeTracking replaces them all with this list)</h3><table id="t_code" border="1"></table><table id="r_code"></table>
<button type="button" onclick="loadCodes()">GetCodeTrackingList</button><button type="button" onclick="View.addFormRow('t_code', 'r_code', { GID: '' })">新行</button><button type="button" onclick="View.setRow('t_code', 'r_code')">改行</button><button type="button" onclick="saveCodes()">SaveCodeTracking</button><button type="button" onclick="delCodes()">DeleteCodeTracking</button>
<h3>境内站 (GetPortList, isall)</h3><table id="t_port" border="1"></table><table id="r_port"></table>
<button type="button" onclick="loadPorts('port')">GetPortList</button><button type="button" onclick="savePort('port', 'add')">SavePort 新增</button><button type="button" onclick="savePort('port', 'edit')">SavePort 修改</button><button type="button" onclick="offen('port')">UpPortOffen 常用/不常用</button><button type="button" onclick="delPort('port')">DeletePort</button>
<h3>境外站 (GetFrPortList, isall)</h3><table id="t_frport" border="1"></table><table id="r_frport"></table>
<button type="button" onclick="loadPorts('frport')">GetFrPortList</button><button type="button" onclick="savePort('frport', 'add')">SaveFrPort 新增</button><button type="button" onclick="savePort('frport', 'edit')">SaveFrPort 修改</button><button type="button" onclick="offen('frport')">UpFrPortOffen 常用/不常用</button><button type="button" onclick="delPort('frport')">DeleteFrPort</button>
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
function act_GetCodeTrackingList() { var f = View.read("p_GetCodeTrackingList"); f.condition = ""; View.post('<%= Url.Action("GetCodeTrackingList") %>', f, shown); }
function act_GetPortList() { var f = View.read("p_GetPortList"); f.condition = ""; f.sort = ""; View.post('<%= Url.Action("GetPortList") %>', f, shown); }
function act_GetPortData() { var f = View.read("p_GetPortData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetPortData") %>', f, shown); }
function act_GetAllPortList() { var f = View.read("p_GetAllPortList"); f.condition = ""; f.sort = ""; View.post('<%= Url.Action("GetAllPortList") %>', f, shown); }
function act_GetFrPortList() { var f = View.read("p_GetFrPortList"); f.condition = ""; f.sort = ""; View.post('<%= Url.Action("GetFrPortList") %>', f, shown); }
function act_GetFrPortData() { var f = View.read("p_GetFrPortData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetFrPortData") %>', f, shown); }
// Tracking codes: the whole list goes to SaveCodeTracking (new rows get their GID there); the chosen stored ones to DeleteCodeTracking.
View.rowForm("t_code", "r_code", ["TRACKINGCODE", "REMARK"]);
function loadCodes() { View.fetch('<%= Url.Action("GetCodeTrackingList") %>', { condition: "" }, function (a) { View.table("t_code", View.found(a)); }); }
function saveCodes() { View.post('<%= Url.Action("SaveCodeTracking") %>', { body: JSON.stringify(View.rowsOf("t_code")) }, loadCodes); }
function delCodes() { var rows = View.need("t_code"); if (!rows || !confirm("DeleteCodeTracking?")) return; View.post('<%= Url.Action("DeleteCodeTracking") %>', { data: JSON.stringify(rows.filter(function (r) { return r.GID; })) }, loadCodes); }
// Ports (code_railwayport) and foreign ports (code_railway_frport), all of them (isall): a new one from the row form (its GID made by
// the model), a change into the chosen row (by its GID); 常用 turns the chosen rows' ISOFTEN over (Up*Offen), Delete*Port deletes the chosen one by its GID.
var ports = { port: ['<%= Url.Action("GetPortList") %>', '<%= Url.Action("SavePort") %>', '<%= Url.Action("UpPortOffen") %>', '<%= Url.Action("DeletePort") %>'], frport: ['<%= Url.Action("GetFrPortList") %>', '<%= Url.Action("SaveFrPort") %>', '<%= Url.Action("UpFrPortOffen") %>', '<%= Url.Action("DeleteFrPort") %>'] };
View.rowForm("t_port", "r_port", ["PORTID", "PORTENAME", "PORTCNAME", "PROVINCE", "CITYENAME", "CITYCNAME", "RAILBUREAU", "PORTTYPE", "BORDERPORTID", "REMARKS"]);
View.rowForm("t_frport", "r_frport", ["PORTID", "PORTENAME", "PORTCNAME", "COUNTRY", "COUNTRYCODE", "CITYENAME", "CITYCNAME", "RAILBUREAU", "BORDERPORTID", "REMARKS"]);
function loadPorts(k) { View.fetch(ports[k][0], { condition: "", sort: "", isall: true }, function (a) { View.table("t_" + k, View.found(a)); }); }
function savePort(k, op) {
    var row = op === "add" ? View.read("r_" + k) : View.need("t_" + k); if (!row) return;
    if (op === "edit") row = View.read("r_" + k, row[0]);
    View.post(ports[k][1], { opstatus: op, data: JSON.stringify(row) }, function () { loadPorts(k); });
}
function delPort(k) { var rows = View.need("t_" + k); if (rows && confirm("Delete?")) View.post(ports[k][3], { data: rows[0].GID }, function () { loadPorts(k); }); }
function offen(k) { var rows = View.need("t_" + k); if (rows) View.post(ports[k][2], { data: JSON.stringify(rows) }, function () { loadPorts(k); }); }
query();
</script>
</asp:Content>
