<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpLetter - PcLSEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>派车通知并生成车辆作业 (MsOpLetter - PcLSEdit)</h2>

<table id="fields"></table>
<button type="button" onclick="View.picker('HEAD_TO', '/CommMng/BasicDataRef/GetCustomRefList', { condition: '' })">选择 HEAD_TO (车队)</button>
<button type="button" onclick="pickBill('<%= Url.Action("GetDataList", "MsOpSeae") %>', 'sea')">选择业务 (海运出口)</button>
<button type="button" onclick="pickBill('<%= Url.Action("GetDataList", "MsOpAire") %>', 'air')">选择业务 (空运出口)</button>
<h3>派车 (op_letter_truck)</h3>
<table id="body"></table>
<p>海运出口业务: <button type="button" onclick="save('<%= Url.Action("SavePC") %>', 'sea')">保存 (SavePC)</button> <button type="button" onclick="save('<%= Url.Action("SavePC_SH") %>', 'sea')">保存 (SavePC_SH)</button>
空运出口业务: <button type="button" onclick="save('<%= Url.Action("SaveAirPC") %>', 'air')">保存 (SaveAirPC)</button> <button type="button" onclick="save('<%= Url.Action("SaveAirPC_SH") %>', 'air')">保存 (SaveAirPC_SH)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button></p>
<pre id="out"></pre>
<table id="result" border="1"></table>
<script type="text/javascript">
// A truck letter (op_letter with its op_letter_truck, by LE_ID) for a sea or air export bill, chosen from that bill's list:
// SavePC/SaveAirPC make its truck job (tValreRelPcHead, 车辆作业), SavePC_SH/SaveAirPC_SH its dispatch (PcBillType 1), from the bill (bs) and the letter.
var handle = View.query("handle") || "add", head = {}, body = {}, bill = null, kind = "";
View.form("fields", ["LE_ID", "BSNO", "HEAD_TO", "HEAD_ATTN", "HEAD_ATTNTEL", "HEAD_ATTNFAX", "HEAD_FMTEL", "HEAD_FMFAX", "HEAD_FMEMAIL", "LETTERNAME", "INPUTBY", "INPUTTIME"]);
View.form("body", ["TRUCK", "CTNS", "YARD", "YARDATTN", "YARDTEL", "FACTRYNAME", "FACTRYTIME", "FACTRYATTN", "FACTRYTEL", "FACTRYADDR", "RETURNYARD", "RETURNATTN", "RETURNTEL", "TRUCKDATE", "TRUCKFEE", "PAYTYPE", "CLOSINGDATE", "CARGODATE", "TRUCKDETAIL", "REMARK"]);
function pickBill(url, k) {
    View.load("result", url, { start: 0, limit: 1000, sort: "", condition: "", load: "" });
    document.getElementById("result").onopen = function (row) { bill = row; kind = k; document.getElementById("f_BSNO").value = row.BSNO; View.say("业务: " + row.BSNO + " " + View.text(row.MBLNO) + " " + View.text(row.CUSTOMERNAME)); };
}
function load(cond) {
    View.fetch('<%= Url.Action("GetData") %>', { condition: cond }, function (r) {
        head = View.record(r) || {}; View.fill("fields", head);
        if (!bill && head.BSNO) [["<%= Url.Action("GetDataList", "MsOpSeae") %>", "sea"], ["<%= Url.Action("GetDataList", "MsOpAire") %>", "air"]].forEach(function (u) {   // the letter's bill, sea or air
            View.fetch(u[0], { start: 0, limit: 1, sort: "", condition: View.key("BSNO", head.BSNO), load: "" }, function (a) { var rows = View.found(a); if (rows.length) { bill = rows[0]; kind = u[1]; } });
        });
    });
    View.fetch('<%= Url.Action("GetTruckData") %>', { condition: cond }, function (r) { body = View.record(r) || {}; View.fill("body", body); });
}
function save(url, k) {
    if (!bill || kind !== k) { alert(k === "sea" ? "请选择海运出口业务" : "请选择空运出口业务"); return; }
    var d = View.entered("fields", head), b = View.entered("body", body);
    if (handle === "edit") b.LE_ID = d.LE_ID;
    if (!b.CTNS) b.CTNS = "";
    View.post(url, { opstatus: handle, data: JSON.stringify(d), body: JSON.stringify(b), bs: JSON.stringify(bill) }, function (r) {
        var h = View.record(r); if (r.Success && h && h.LE_ID) { handle = "edit"; load(View.key("LE_ID", h.LE_ID)); }
    });
}
if (handle === "edit") { load(View.query("condition")); }
</script>
</asp:Content>
