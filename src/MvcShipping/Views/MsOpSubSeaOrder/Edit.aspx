<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - Edit</h2>
<div id="upImportDetail">ImportDetail <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("ImportDetail") %>', 'upImportDetail')">ImportDetail</button></div>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>?billtype=' + (View.query('billtype') || '0') + '&ortype=' + (View.query('ortype') || '0')">返回</button>
<pre id="out"></pre>
<h3>GetBodyList</h3><div>
<button type="button" onclick="load_GetBodyList()">GetBodyList</button>
</div><table id="t_GetBodyList" border="1"></table>
<table id="r_GetBodyList"></table><button type="button" onclick="View.addFormRow('t_GetBodyList', 'r_GetBodyList', { BSNO: '*', CTN_ID: View.guid() })">新行</button><button type="button" onclick="View.setRow('t_GetBodyList', 'r_GetBodyList')">改行</button>
<button type="button" onclick="delCtn()">删除箱 (DeleteDetail)</button>
<h3>费用 (GetFeeList agentfee 1: fee; agentfee 0: feecarrier), saved with the order</h3>
<div id="fee1"></div><div id="fee0"></div>
<button type="button" onclick="submitForm('<%= Url.Action("SubmitAuditForm") %>')">提交 (SubmitAuditForm)</button>
<button type="button" onclick="submitForm('<%= Url.Action("SubmitAuditBackForm") %>')">撤回 (SubmitAuditBackForm)</button>
<h3>GetCtnStatusList</h3><div>
<button type="button" onclick="load_GetCtnStatusList()">GetCtnStatusList</button>
</div><table id="t_GetCtnStatusList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDNO", "COMPANYID", "COMPANY", "BILLTYPE", "ORTYPE", "ORSTATUS", "ORSTATUSREF", "ORREASON", "BSDATE", "MBLNO", "HBLNO", "CUSTOMERNAME", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "VESSEL", "VOYNO", "ETD", "ETA", "PlACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "KGS", "TOTALNO", "CNTRTOTAL", "GOODSNAME", "INPUTBY", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "REMARK", "AUDITOPERATOR", "AUDITDATE", "AGENTID", "AGENT", "SPCHARGE"]);
View.billPicks("fields");
View.rowForm("t_GetBodyList", "r_GetBodyList", ["CTN_ID", "BSNO", "CTNCODE", "CTNALL", "STATUS", "CNTRNO", "SEALNO", "PKGS", "KGS", "CBM", "REMARK", "CTNSTATUS", "CTNSTATUSDATE", "CTNSOURCE"]);
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
function load_GetCtnStatusList() { if (loaded) View.fetch('<%= Url.Action("GetCtnStatusList") %>', { condition: View.key("c.BSNO", loaded.BSNO), billtype: loaded.BILLTYPE }, function (a) { View.table("t_GetCtnStatusList", View.found(a)); }); }
// The order's fees of each kind: rows added (BSNO *) and changed here go with the save; a chosen stored one is deleted at once (DeleteFeeDetail).
["1", "0"].forEach(function (k) {
    document.getElementById("fee" + k).innerHTML = "<table id=\"t_fee" + k + "\" border=\"1\"></table><table id=\"r_fee" + k + "\"></table>"
        + "<button type=\"button\" onclick=\"View.addFormRow('t_fee" + k + "', 'r_fee" + k + "', { BSNO: '*', FEEID: '' })\">新行</button><button type=\"button\" onclick=\"View.setRow('t_fee" + k + "', 'r_fee" + k + "')\">改行</button>"
        + "<button type=\"button\" onclick=\"delFee('" + k + "')\">删除费用 (DeleteFeeDetail)</button>";
    View.rowForm("t_fee" + k, "r_fee" + k, ["FeeName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "FeeFrt", "SORT", "REMARK"]);
});
function load_fees() { ["1", "0"].forEach(function (k) { View.fetch('<%= Url.Action("GetFeeList") %>', { condition: View.key("BSNO", loaded.BSNO), agentfee: k }, function (a) { View.table("t_fee" + k, View.found(a)); }); }); }
function feeRows(k) { return JSON.stringify(View.rowsOf("t_fee" + k)); }
function delFee(k) { var rows = View.need("t_fee" + k); if (!rows || !confirm("Delete?")) return; if (rows[0].BSNO !== "*") View.post('<%= Url.Action("DeleteFeeDetail") %>', { data: JSON.stringify(rows[0]) }, load_fees); else View.delRows("t_fee" + k); }
function delCtn() { var rows = View.need("t_GetBodyList"); if (!rows || !confirm("Delete?")) return; if (rows[0].BSNO !== "*") View.post('<%= Url.Action("DeleteDetail") %>', { data: JSON.stringify(rows[0]) }, subs); else View.delRows("t_GetBodyList"); }
function submitForm(url) {
    if (handle !== "edit") return alert("请先保存");
    var parts = View.parts(View.entered("fields", loaded), 2);
    View.post(url, { data: parts[0], data2: parts[1], body: JSON.stringify(View.rowsOf("t_GetBodyList")), fee: feeRows("1"), feecarrier: feeRows("0") }, function (r) { if (r.Success) View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("BSNO", loaded.BSNO), billtype: loaded.BILLTYPE, ortype: loaded.ORTYPE }, function (g) { loaded = View.record(g); View.fill("fields", loaded); subs(); }); });
}
function subs() { if (handle !== "edit") return; document.querySelector("#upImportDetail [name=bsno]").value = loaded.BSNO; load_GetBodyList(); load_GetCtnStatusList(); load_fees(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), billtype: View.query("billtype") || "0", ortype: View.query("ortype") || "0" }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: JSON.stringify(View.rowsOf("t_GetBodyList")), fee: feeRows("1"), feecarrier: feeRows("0"), ortype: loaded && loaded.ORTYPE }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["MBLNO", "CUSTOMERNAME", "ORDNO"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
