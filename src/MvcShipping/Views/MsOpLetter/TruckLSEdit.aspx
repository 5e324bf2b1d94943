<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpLetter - TruckLSEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>陆运派车通知 (MsOpLetter - TruckLSEdit)</h2>

<table id="fields"></table>
<button type="button" onclick="View.picker('HEAD_TO', '/CommMng/BasicDataRef/GetCustomRefList', { condition: '' })">选择 HEAD_TO (车队)</button>
<button type="button" onclick="View.picker('BSNO', '<%= Url.Action("GetDataList", "MsOpSeae") %>', { start: 0, limit: 1000, sort: '', condition: '', load: '' })">选择 BSNO (海运出口)</button>
<h3>陆运派车单 (tValreRelPcHead)</h3>
<table id="body"></table>
<label>oplb <select id="oplb"><option>海运出口</option><option>空运出口</option><option>海运进口</option></select></label>
<button type="button" onclick="save()">保存 (SaveLSTruck)</button>
<button type="button" onclick="del()">删除派车单 (DeleteLS)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="result" border="1"></table>
<script type="text/javascript">
// The letter (op_letter, GetData by LE_ID) and the land-transport dispatch that it makes (tValreRelPcHead, its RefBillNose the
// letter's LE_ID, read through TruckMng/PcHeadEdit_WFSD's GetData), saved together by SaveLSTruck; DeleteLS deletes the dispatch and its letter.
var handle = View.query("handle") || "add", head = {}, body = {};
View.form("fields", ["LE_ID", "BSNO", "HEAD_TO", "HEAD_ATTN", "HEAD_ATTNTEL", "HEAD_ATTNFAX", "HEAD_FMTEL", "HEAD_FMFAX", "HEAD_FMEMAIL", "LETTERNAME", "INPUTBY", "INPUTTIME"]);
View.form("body", ["BillNo", "ExpDate", "CustName", "CustLikeManName", "CustTel", "FactoryAddr", "LinkMan", "LinkTel", "ContainerType", "ContainerQty", "KINDPKGS", "Ton", "LoadCount", "LoadPlace", "DstArea", "DetiNation", "YardName", "RtnYardName", "Remark"]);
function load(cond) {
    View.fetch('<%= Url.Action("GetData") %>', { condition: cond }, function (r) {
        head = View.record(r) || {}; View.fill("fields", head);
        if (head.LE_ID) View.fetch('/TruckMng/PcHeadEdit_WFSD/GetData', { handle: "edit", condition: View.key("RefBillNose", head.LE_ID) }, function (r2) { body = View.record(r2) || {}; if (body.RefBillNose !== head.LE_ID) body = {}; View.fill("body", body); });
    });
}
function save() {
    var d = View.entered("fields", head), b = View.entered("body", body), op = handle === "edit" && body.gId ? "edit" : "add";
    View.post('<%= Url.Action("SaveLSTruck") %>', { opstatus: op, data: JSON.stringify(d), body: JSON.stringify(b), oplb: document.getElementById("oplb").value }, function (r) {
        var pc = View.record(r); if (r.Success && pc && pc.RefBillNose) { handle = "edit"; load(View.key("LE_ID", pc.RefBillNose)); }
    });
}
function del() { if (!body.gId || !confirm("DeleteLS?")) return; View.post('<%= Url.Action("DeleteLS") %>', { data: JSON.stringify(body) }, function (r) { if (r.Success) { head = {}; body = {}; handle = "add"; View.fill("fields", {}); View.form("body", []); document.querySelectorAll("#fields input, #body input").forEach(function (i) { i.value = ""; }); } }); }
if (handle === "edit") load(View.query("condition"));
</script>
</asp:Content>
