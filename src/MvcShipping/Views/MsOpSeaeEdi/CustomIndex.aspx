<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeaeEdi - CustomIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>报关 EDI (MsOpSeaeEdi - CustomIndex)</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>BSNO <input name="BSNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("CustomEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<a href="<%= Url.Action("Index") %>">AFR/AMS EDI (Index)</a>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_CustomEdiSend"><legend>所选记录</legend><label>type (EDI 名称) <input name="type" /></label> <label>filerole <input name="filerole" value="9" /></label>
<button type="button" onclick="act('<%= Url.Action("CustomEdiSend") %>')">发送 (CustomEdiSend)</button> <button type="button" onclick="act('<%= Url.Action("CustomEdiSave") %>')">生成文件 (CustomEdiSave)</button></fieldset>
<fieldset id="p_CustomEdiMail"><legend>所选记录的海运出口业务 (BSNO)</legend><label>dcarrier (船代) <input name="dcarrier" /></label> <label>iscvessel <input name="iscvessel" value="0" /></label> <label>remarks <input name="remarks" /></label>
<button type="button" onclick="mail()">船代舱单 (CustomEdiMail)</button>
<button type="button" onclick="billMail()">所选提单的船代舱单 (CustomBillEdiMail)</button></fieldset>
<h3>所选记录之业务的提单 (MsOpSeae GetBillList)</h3>
<table id="bills" border="1"></table>
</div>
<script type="text/javascript">
// The customs EDI records (op_seae_edi, EDITYPE CN) by the search; a double click opens one on CustomEdit. The chosen records are sent
// (CustomEdiSend) or written to a file (CustomEdiSave) for the EDI named by type; CustomEdiMail makes the ship agent's manifest of their bills.
function query() { var c = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: "EDITYPE='CN'" + (c ? " and " + c : "") }, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("MFNO", row.MFNO); }
function openRow(row) { location.href = '<%= Url.Action("CustomEdit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act(url) { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CustomEdiSend"); if (!f.type) { alert("请填写 type"); return; } f.headData = JSON.stringify(rows); f.mblno = rows[0].MBLNO; View.post(url, f, query); }
function mail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CustomEdiMail"); f.bsnos = View.cols(rows, "BSNO"); View.post('<%= Url.Action("CustomEdiMail") %>', f, query); }
// A click on a record lists its bill's bills of lading (op_seae_bill by BSNO); CustomBillEdiMail makes the manifest of the chosen ones (AS_ID).
document.getElementById("grid").addEventListener("click", function () { var r = View.chosen("grid")[0]; if (r) View.load("bills", '<%= Url.Action("GetBillList", "MsOpSeae") %>', { start: 0, limit: 1000, sort: "", condition: View.key("BSNO", r.BSNO) }); });
function billMail() { var rows = View.need("bills"); if (!rows) return; var f = View.read("p_CustomEdiMail"); f.bsnos = View.cols(rows, "AS_ID"); View.post('<%= Url.Action("CustomBillEdiMail") %>', f); }
query();
</script>
</asp:Content>
