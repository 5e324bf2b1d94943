<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpReceipt - TemplateAddIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpReceipt - TemplateAddIndex</h2>

<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>RECEIPTNO <input name="RECEIPTNO" /></label>
<label>RECEIPTTYPE <input name="RECEIPTTYPE" /></label>
</div><div id="qargs">
<label>billno <input name="billno" value="<%: Request["billno"] ?? "" %>" /></label>
<label>optype <input name="optype" value="<%: Request["optype"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="add()">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<div id="actions">
<fieldset id="p_Delete"><legend>Delete</legend><label>BSNO <input name="BSNO" /></label> <label>data <input name="data" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
<fieldset id="p_onSetRECEIPT"><legend>onSetRECEIPT</legend><label>strBSNO <input name="strBSNO" /></label> <label>gids <input name="gids" /></label> <label>onSetType <input name="onSetType" /></label> <button type="button" onclick="act_onSetRECEIPT()">onSetRECEIPT</button></fieldset>
<span id="p_UploadFile"><button type="button" onclick="act_UploadFile()">UploadFile</button></span>
<fieldset id="p_DeleteUploadFile"><legend>DeleteUploadFile</legend><label>data <input name="data" /></label> <button type="button" onclick="act_DeleteUploadFile()">DeleteUploadFile</button></fieldset>
<span id="p_GetReceiptOpRang"><button type="button" onclick="act_GetReceiptOpRang()">GetReceiptOpRang</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs");  View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
var handle = "add", loaded = null;
View.form("fields", ["GID", "BSNO", "RECEIPTNO", "RECEIPTTYPE", "RECEIVE_MAN", "RECEIVE_DATE", "SEND_MAN", "SEND_DATE", "TRANCER", "TRANCNO", "ISREPEAT", "REPEAT_MAN", "REPEAT_DATE", "ISRECEIVE", "RETURN_MAN", "RETURN_DATE", "RETURN_TRANCER", "RETURN_TRANCNO", "REMARK", "CORPID", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "RECEIVE_TRANCNO", "REPEAT_TRANCNO"]);
function load(h, cond, row) { handle = h; loaded = row || {}; View.fill("fields", loaded); }
function add() { load("add", ""); var inputs = document.getElementById("fields").getElementsByTagName("input"); for (var i = 0; i < inputs.length; i++) inputs[i].value = ""; }   // a new document starts from an empty form
function openRow(row) { load("edit", keyOf(row), row); }
// A receipt goes under the bill (BSNO, the address's billno); a new one's own BSNO is *, as SaveUpdateReceipt inserts it.
function save() { var rec = View.entered("fields", loaded), bill = View.read("qargs").billno || rec.BSNO || ""; if (handle === "add") rec.BSNO = "*"; View.post('<%= Url.Action("Save") %>', { BSNO: bill, OpReceiptbody: JSON.stringify([rec]) }, function (r) { var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["BSNO", "RECEIPTNO", "RECEIPTTYPE"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); } query(); }); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); if (!f.BSNO) f.BSNO = rows[0].BSNO; if (!f.data) f.data = View.cols(rows, "GID", true); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_onSetRECEIPT() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_onSetRECEIPT"); if (!f.gids) f.gids = rows.map(function (r) { return r.GID; }).join(","); View.post('<%= Url.Action("onSetRECEIPT") %>', f, query); }
function act_UploadFile() { var f = View.read("p_UploadFile"); View.post('<%= Url.Action("UploadFile") %>', f, query); }
function act_DeleteUploadFile() { if (!confirm("DeleteUploadFile?")) return; var f = View.read("p_DeleteUploadFile"); View.post('<%= Url.Action("DeleteUploadFile") %>', f, query); }
function act_GetReceiptOpRang() { var f = View.read("p_GetReceiptOpRang"); View.post('<%= Url.Action("GetReceiptOpRang") %>', f, shown); }
query();
</script>
</asp:Content>
