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
<a href="<%= Url.Action("CustomIndex") %>">报关 EDI (CustomIndex)</a>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_DeletePiLiang"><button type="button" onclick="act_DeletePiLiang()">DeletePiLiang</button></span>
<fieldset id="p_AFRSendData"><legend>AFRSendData</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFRSendData()">AFRSendData</button></fieldset>
<fieldset id="p_AFRSend"><legend>AFRSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFRSend()">AFRSend</button></fieldset>
<fieldset id="p_AFRSaveFile"><legend>AFRSaveFile</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFRSaveFile()">AFRSaveFile</button></fieldset>
<fieldset id="p_AFREFSend"><legend>AFREFSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFREFSend()">AFREFSend</button></fieldset>
<fieldset id="p_AFREFWEBSend"><legend>AFREFWEBSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFREFWEBSend()">AFREFWEBSend</button></fieldset>
<fieldset id="p_AFREFSaveFile"><legend>AFREFSaveFile</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AFREFSaveFile()">AFREFSaveFile</button></fieldset>
<fieldset id="p_AMSEFSend"><legend>AMSEFSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AMSEFSend()">AMSEFSend</button></fieldset>
<fieldset id="p_AMSEFWEBSend"><legend>AMSEFWEBSend</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AMSEFWEBSend()">AMSEFWEBSend</button></fieldset>
<fieldset id="p_AMSEFSaveFile"><legend>AMSEFSaveFile</legend><label>mblno <input name="mblno" /></label> <button type="button" onclick="act_AMSEFSaveFile()">AMSEFSaveFile</button></fieldset>
<fieldset id="p_onExportManifest"><legend>onExportManifest</legend><label>bsnos <input name="bsnos" /></label> <label>FILEROLE <input name="FILEROLE" value="0" /></label> <button type="button" onclick="act_onExportManifest()">onExportManifest</button></fieldset>
<fieldset id="p_onExportXmlManifest"><legend>onExportXmlManifest: 所选记录之业务的舱单 (MsOpSeae GetManifestList) 中选中的行</legend><label>FILEROLE <input name="FILEROLE" value="0" /></label> <button type="button" onclick="act_onExportXmlManifest()">onExportXmlManifest</button>
<table id="manifest" border="1"></table></fieldset>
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
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, function (a) { View.say(a.data); }); } // the list's query, as text (its answer's data)
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_DeletePiLiang() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeletePiLiang?")) return; var f = { bsnos: View.cols(rows, "MFNO") }; /* DeletePiLiang deletes the records by their MFNO */ View.post('<%= Url.Action("DeletePiLiang") %>', f, query); }
function act_AFRSendData() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFRSendData"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFRSendData") %>', f, query); }
function act_AFRSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFRSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFRSend") %>', f, query); }
function act_AFRSaveFile() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFRSaveFile"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFRSaveFile") %>', f, query); }
function act_AFREFSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFREFSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFREFSend") %>', f, query); }
function act_AFREFWEBSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFREFWEBSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFREFWEBSend") %>', f, query); }
function act_AFREFSaveFile() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AFREFSaveFile"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AFREFSaveFile") %>', f, query); }
function act_AMSEFSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AMSEFSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AMSEFSend") %>', f, query); }
function act_AMSEFWEBSend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AMSEFWEBSend"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AMSEFWEBSend") %>', f, query); }
function act_AMSEFSaveFile() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_AMSEFSaveFile"); f.headData = JSON.stringify(rows); if (!f.mblno) f.mblno = rows[0].MBLNO; View.post('<%= Url.Action("AMSEFSaveFile") %>', f, query); }
function act_onExportManifest() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onExportManifest"); if (!f.bsnos) f.bsnos = rows.map(function (r) { return r.BSNO; }).join(","); if (!f.FILEROLE) f.FILEROLE = rows[0].FILEROLE; View.post('<%= Url.Action("onExportManifest") %>', f, query); }
// A click on a record lists its sea bill's manifest rows (op_manifest by BSNO); onExportXmlManifest writes the bill's manifest of the chosen ones (their GIDs).
document.getElementById("grid").addEventListener("click", function () { var r = View.chosen("grid")[0]; if (r) View.load("manifest", '<%= Url.Action("GetManifestList", "MsOpSeae") %>', { condition: View.key("BSNO", r.BSNO) }); else View.table("manifest", []); });
function act_onExportXmlManifest() { var rows = View.need("grid"); if (!rows) return; var m = View.need("manifest"); if (!m) return; var f = View.read("p_onExportXmlManifest"); f.sBSNO = rows[0].BSNO; f.strGIDs = View.cols(m, "GID"); View.post('<%= Url.Action("onExportXmlManifest") %>', f, query); }
query();
</script>
</asp:Content>
