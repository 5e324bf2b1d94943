<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeaeEdi - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeaeEdi - Index</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CORPID <input name="CORPID" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('CustomIndex', '<%= Url.Action("CustomIndex") %>')">CustomIndex</button>
<button type="button" onclick="openView('CustomEdit', '<%= Url.Action("CustomEdit") %>')">CustomEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_GetBodyList"><button type="button" onclick="act_GetBodyList()">GetBodyList</button></span>
<span id="p_GetCargoList"><button type="button" onclick="act_GetCargoList()">GetCargoList</button></span>
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
<span id="p_DeleteDetailCargo"><button type="button" onclick="act_DeleteDetailCargo()">DeleteDetailCargo</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<fieldset id="p_DeletePiLiang"><legend>DeletePiLiang</legend><label>bsnos <input name="bsnos" /></label> <button type="button" onclick="act_DeletePiLiang()">DeletePiLiang</button></fieldset>
<fieldset id="p_AFRSendData"><legend>AFRSendData</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFRSendData()">AFRSendData</button></fieldset>
<fieldset id="p_AFRSend"><legend>AFRSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFRSend()">AFRSend</button></fieldset>
<fieldset id="p_AFRSaveFile"><legend>AFRSaveFile</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFRSaveFile()">AFRSaveFile</button></fieldset>
<fieldset id="p_AFREFSend"><legend>AFREFSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFREFSend()">AFREFSend</button></fieldset>
<fieldset id="p_AFREFWEBSend"><legend>AFREFWEBSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFREFWEBSend()">AFREFWEBSend</button></fieldset>
<fieldset id="p_AFREFSaveFile"><legend>AFREFSaveFile</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFREFSaveFile()">AFREFSaveFile</button></fieldset>
<fieldset id="p_AMSEFSend"><legend>AMSEFSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AMSEFSend()">AMSEFSend</button></fieldset>
<fieldset id="p_AMSEFWEBSend"><legend>AMSEFWEBSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AMSEFWEBSend()">AMSEFWEBSend</button></fieldset>
<fieldset id="p_AMSEFSaveFile"><legend>AMSEFSaveFile</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AMSEFSaveFile()">AMSEFSaveFile</button></fieldset>
<fieldset id="p_CustomEdiSend"><legend>CustomEdiSend</legend><label>mblno <input name="mblno" /></label> <label>type <input name="type" /></label> <label>filerole <input name="filerole" /></label> <button type="button" onclick="act_CustomEdiSend()">CustomEdiSend</button></fieldset>
<fieldset id="p_CustomEdiSenddata"><legend>CustomEdiSenddata</legend><label>mblno <input name="mblno" /></label> <label>type <input name="type" /></label> <label>filerole <input name="filerole" /></label> <button type="button" onclick="act_CustomEdiSenddata()">CustomEdiSenddata</button></fieldset>
<fieldset id="p_CustomEdiSave"><legend>CustomEdiSave</legend><label>mblno <input name="mblno" /></label> <label>type <input name="type" /></label> <label>filerole <input name="filerole" /></label> <button type="button" onclick="act_CustomEdiSave()">CustomEdiSave</button></fieldset>
<fieldset id="p_CustomEdiMail"><legend>CustomEdiMail</legend><label>bsnos <input name="bsnos" /></label> <label>dcarrier <input name="dcarrier" /></label> <label>iscvessel <input name="iscvessel" value="0" /></label> <label>remarks <input name="remarks" /></label> <button type="button" onclick="act_CustomEdiMail()">CustomEdiMail</button></fieldset>
<fieldset id="p_CustomBillEdiMail"><legend>CustomBillEdiMail</legend><label>bsnos <input name="bsnos" /></label> <label>dcarrier <input name="dcarrier" /></label> <label>iscvessel <input name="iscvessel" value="0" /></label> <label>remarks <input name="remarks" /></label> <button type="button" onclick="act_CustomBillEdiMail()">CustomBillEdiMail</button></fieldset>
<fieldset id="p_onExportManifest"><legend>onExportManifest</legend><label>bsnos <input name="bsnos" /></label> <label>FILEROLE <input name="FILEROLE" value="0" /></label> <button type="button" onclick="act_onExportManifest()">onExportManifest</button></fieldset>
<fieldset id="p_onExportXmlManifest"><legend>onExportXmlManifest</legend><label>sBSNO <input name="sBSNO" /></label> <label>strGIDs <input name="strGIDs" /></label> <label>FILEROLE <input name="FILEROLE" value="0" /></label> <button type="button" onclick="act_onExportXmlManifest()">onExportXmlManifest</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("MFNO", row.MFNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&mfno=" + encodeURIComponent(rows[0].MFNO) : "?handle=add"); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetBodyList() { var f = View.read("p_GetBodyList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetBodyList") %>', f, shown); }
function act_GetCargoList() { var f = View.read("p_GetCargoList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetCargoList") %>', f, shown); }
function act_DeleteDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, query); }
function act_DeleteDetailCargo() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteDetailCargo?")) return; var f = View.read("p_DeleteDetailCargo"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetailCargo") %>', f, query); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_DeletePiLiang() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeletePiLiang?")) return; var f = View.read("p_DeletePiLiang"); if (!f.bsnos) f.bsnos = rows.map(function (r) { return r.BSNO; }).join(","); View.post('<%= Url.Action("DeletePiLiang") %>', f, query); }
function act_AFRSendData() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFRSendData"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFRSendData") %>', f, query); }
function act_AFRSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFRSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFRSend") %>', f, query); }
function act_AFRSaveFile() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFRSaveFile"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFRSaveFile") %>', f, query); }
function act_AFREFSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFREFSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFREFSend") %>', f, query); }
function act_AFREFWEBSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFREFWEBSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFREFWEBSend") %>', f, query); }
function act_AFREFSaveFile() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFREFSaveFile"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFREFSaveFile") %>', f, query); }
function act_AMSEFSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AMSEFSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AMSEFSend") %>', f, query); }
function act_AMSEFWEBSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AMSEFWEBSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AMSEFWEBSend") %>', f, query); }
function act_AMSEFSaveFile() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AMSEFSaveFile"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AMSEFSaveFile") %>', f, query); }
function act_CustomEdiSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CustomEdiSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; if (!f.filerole) f.filerole = rows[0].FILEROLE; View.post('<%= Url.Action("CustomEdiSend") %>', f, query); }
function act_CustomEdiSenddata() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CustomEdiSenddata"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; if (!f.mblno) f.mblno = rows[0].MBLNO; if (!f.filerole) f.filerole = rows[0].FILEROLE; View.post('<%= Url.Action("CustomEdiSenddata") %>', f, query); }
function act_CustomEdiSave() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CustomEdiSave"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; if (!f.filerole) f.filerole = rows[0].FILEROLE; View.post('<%= Url.Action("CustomEdiSave") %>', f, query); }
function act_CustomEdiMail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CustomEdiMail"); if (!f.bsnos) f.bsnos = rows.map(function (r) { return r.BSNO; }).join(","); if (!f.dcarrier) f.dcarrier = rows[0].DCARRIER; if (!f.remarks) f.remarks = rows[0].REMARKS; View.post('<%= Url.Action("CustomEdiMail") %>', f, query); }
function act_CustomBillEdiMail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CustomBillEdiMail"); if (!f.bsnos) f.bsnos = rows.map(function (r) { return r.BSNO; }).join(","); if (!f.dcarrier) f.dcarrier = rows[0].DCARRIER; if (!f.remarks) f.remarks = rows[0].REMARKS; View.post('<%= Url.Action("CustomBillEdiMail") %>', f, query); }
function act_onExportManifest() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onExportManifest"); if (!f.bsnos) f.bsnos = rows.map(function (r) { return r.BSNO; }).join(","); if (!f.FILEROLE) f.FILEROLE = rows[0].FILEROLE; View.post('<%= Url.Action("onExportManifest") %>', f, query); }
function act_onExportXmlManifest() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onExportXmlManifest"); if (!f.FILEROLE) f.FILEROLE = rows[0].FILEROLE; View.post('<%= Url.Action("onExportXmlManifest") %>', f, query); }
query();
</script>
</asp:Content>
