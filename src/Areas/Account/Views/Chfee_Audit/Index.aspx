<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Audit - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>费用审核 (Chfee_Audit - Index)</h2>
<div id="search">
<label>BsNo <input name="ch_fee.BsNo" /></label>
<label>CustomerName <input name="CustomerName" /></label>
<label>bsno <input id="f_bsno" value="<%: Request["bsno"] ?? "" %>" /></label>
<label>type <input id="q_type" value="<%: Request["type"] ?? "0" %>" /></label>
<label>optype <select id="q_optype"></select></label>
<label>isAll <input id="q_isAll" value="<%: Request["isAll"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Audit.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("PiLiangSubmit") %>'">PiLiangSubmit</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetBLListData()">GetBLListData</button></div>
<div> <button type="button" onclick="GetBLData()">GetBLData</button></div>
<div><label>optype <select id="a_Audit_optype"></select></label> <button type="button" onclick="Audit()">Audit 审核</button></div>
<div><label>optype <select id="a_AuditBack_optype"></select></label> <label>reasean <input id="a_AuditBack_reasean" value="" /></label> <button type="button" onclick="AuditBack()">AuditBack 审批退回</button></div>
<div><label>optype <select id="a_SubmitAudit_optype"></select></label> <button type="button" onclick="SubmitAudit()">SubmitAudit 提交当选和批量提交</button></div>
<div><label>optype <select id="a_SubmitAuditNew_optype"></select></label> <button type="button" onclick="SubmitAuditNew()">SubmitAuditNew 提交当选和批量提交</button></div>
<div><label>optype <select id="a_SubmitAuditBL_optype"></select></label> <button type="button" onclick="SubmitAuditBL()">SubmitAuditBL</button></div>
<div><label>optype <select id="a_GetErrorFeeMbl_optype"></select></label> <label>feetype <input id="a_GetErrorFeeMbl_feetype" value="0" /></label> <button type="button" onclick="GetErrorFeeMbl()">GetErrorFeeMbl</button></div>
<div><label>optype <select id="a_CancelAudit_optype"></select></label> <button type="button" onclick="CancelAudit()">CancelAudit 取消提交</button></div>
<table id="fields"></table>
<button type="button" onclick="pick_FeeName()">选择 FeeName</button> <button type="button" onclick="pick_CustomerName()">选择 CustomerName</button>
<div><label>optype <select id="a_ShenModify_optype"></select></label> <button type="button" onclick="ShenModify()">ShenModify 申请修改 (the chosen fee as the form above changes it)</button></div>
<div><label>optype <select id="a_ShenDelete_optype"></select></label> <button type="button" onclick="ShenDelete()">ShenDelete 申请删除 (the form's Reason)</button></div>
<div><label>optype <select id="a_CancelShen_optype"></select></label> <button type="button" onclick="CancelShen()">CancelShen 申请取消 (the chosen fee)</button></div>
<div><label>optype <select id="a_AuditBackShen_optype"></select></label> <label>reasean <input id="a_AuditBackShen_reasean" value="" /></label> <button type="button" onclick="AuditBackShen()">AuditBackShen 驳回申请</button></div>
<div><label>optype <select id="a_AuditShen_optype"></select></label> <label>Feestatus (3 申请修改, 4 申请删除; empty: the chosen fee's) <input id="a_AuditShen_Feestatus" value="" /></label> <button type="button" onclick="AuditShen()">AuditShen 批准申请</button></div>
<div><label>optype <select id="a_AuditShenNew_optype"></select></label> <button type="button" onclick="AuditShenNew()">AuditShenNew 结算审批</button></div>
<div> <button type="button" onclick="NoIvoice()">NoIvoice 费用无需开票</button></div>
<div><label>optype <select id="a_UpLock_optype"></select></label> <button type="button" onclick="UpLock()">UpLock 提交时上锁</button></div>
<div> <button type="button" onclick="CancelNoIvoice()">CancelNoIvoice 取消费用无需开票</button></div>
<div> <button type="button" onclick="SelAudit()">SelAudit 选中审核</button></div>
<div> <button type="button" onclick="AllAudit()">AllAudit 全选审核</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// optype: the business whose fees these are, a select of the values the code reads (SubmitAudit, SubmitAuditNew/BL and CancelAudit
// and the change requests ShenModify, ShenDelete, CancelShen read op_Seae ... op_Bulk capitalised, the others op_seae ...); an action's choice follows the search's
var OPTYPES = ["op_seae", "op_zenmerio", "op_aire", "op_airi", "op_apply", "op_bulk", "op_other", "tValreRelPcHead", "op_railway"];
(function () {
    var sels = document.querySelectorAll("select[id$=_optype]"), q = document.getElementById("q_optype");
    for (var i = 0; i < sels.length; i++) {
        var up = /^a_(SubmitAudit|SubmitAuditNew|SubmitAuditBL|CancelAudit|ShenModify|ShenDelete|CancelShen)_/.test(sels[i].id);
        if (sels[i] === q) sels[i].options.add(new Option("", ""));
        for (var j = 0; j < OPTYPES.length; j++) sels[i].options.add(new Option(OPTYPES[j], up && j < 6 ? "op_" + OPTYPES[j].charAt(3).toUpperCase() + OPTYPES[j].slice(4) : OPTYPES[j]));
    }
    q.onchange = function () {
        for (var i = 0; i < sels.length; i++) if (sels[i] !== q) for (var j = 0; j < sels[i].options.length; j++) if (sels[i].options[j].value.toLowerCase() === q.value.toLowerCase()) sels[i].selectedIndex = j;
    };
    q.value = "<%: Request["optype"] ?? "" %>"; q.onchange();
})();
// a fee's change request: the chosen fee fills the form; ShenModify sends the form's values as the new fee, the chosen row as the old
View.rowForm("grid", "fields", ["FeeName", "CustomerName", "Unit", "UnitPrice", "Quantity", "Amount", "Currency", "ExChangerate", "TaxRate", "Reason"]);
function pick_FeeName() { View.picker("FeeName", '/MvcShipping/MsChFee/GetFeeTypeRefList', { condition: "" }); }
function pick_CustomerName() { View.picker("CustomerName", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { bsno: View.val("f_bsno"), type: View.val("q_type"), optype: View.val("q_optype"), isAll: View.val("q_isAll"), condition: View.condition("search") }); }
function GetBLListData() {
    View.picker("bsno", '<%= Url.Action("GetBLListData") %>', { start: 0, limit: 100, sort: "", condition: "" }, { bsno: "BSNO" });   // a bill double-clicked is the bsno whose fees 查询 lists
}
function GetBLData() {   // the chosen fee's bill (v_op_bill)
    View.load("result", '<%= Url.Action("GetBLData") %>', { condition: View.key("BSNO", View.col(View.chosen("grid")[0], "BsNo")) });
}
function Audit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Audit") %>', { optype: View.val("a_Audit_optype", View.chosen(View.last || "grid")[0], "optype"), bill: View.cols(rows, "GId") }, function (r) { if (r.Success || r.success) query(); });
}
function AuditBack() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditBack") %>', { optype: View.val("a_AuditBack_optype", View.chosen(View.last || "grid")[0], "optype"), bill: JSON.stringify(rows), reasean: View.val("a_AuditBack_reasean", View.chosen(View.last || "grid")[0], "reasean") }, function (r) { if (r.Success || r.success) query(); });
}
function SubmitAudit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAudit") %>', { GidStr: View.cols(rows, "GID"), optype: View.val("a_SubmitAudit_optype", View.chosen(View.last || "grid")[0], "optype") }, function (r) { if (r.Success || r.success) query(); });
}
function SubmitAuditNew() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAuditNew") %>', { feebody: JSON.stringify(rows), optype: View.val("a_SubmitAuditNew_optype", View.chosen(View.last || "grid")[0], "optype") }, function (r) { if (r.Success || r.success) query(); });
}
function SubmitAuditBL() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SubmitAuditBL") %>', { feebody: JSON.stringify(rows), optype: View.val("a_SubmitAuditBL_optype", View.chosen(View.last || "grid")[0], "optype") }, function (r) { if (r.Success || r.success) query(); });
}
function GetErrorFeeMbl() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetErrorFeeMbl") %>', { bsnos: " and BSNO in (" + View.cols(rows, "BSNO", true) + ")", optype: View.val("a_GetErrorFeeMbl_optype", View.chosen(View.last || "grid")[0], "optype"), feetype: View.val("a_GetErrorFeeMbl_feetype", View.chosen(View.last || "grid")[0], "feetype") });
}
function CancelAudit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("CancelAudit") %>', { GidStr: View.cols(rows, "GID"), optype: View.val("a_CancelAudit_optype", View.chosen(View.last || "grid")[0], "optype") }, function (r) { if (r.Success || r.success) query(); });
}
function ShenModify() {
    var rows = View.need("grid"); if (!rows) return;   // the fee of the form (a picker's list may be the table last clicked)
    View.post('<%= Url.Action("ShenModify") %>', { data: JSON.stringify(View.read("fields", rows[0])), olddata: JSON.stringify(rows[0]), optype: View.val("a_ShenModify_optype", View.chosen(View.last || "grid")[0], "optype") }, function (r) { if (r.Success || r.success) query(); });
}
function ShenDelete() {
    var rows = View.need("grid"); if (!rows) return;   // the fee of the form (a picker's list may be the table last clicked)
    var old = JSON.parse(JSON.stringify(rows[0])); old.Reason = View.val("f_Reason");
    View.post('<%= Url.Action("ShenDelete") %>', { data: JSON.stringify(old), optype: View.val("a_ShenDelete_optype", View.chosen(View.last || "grid")[0], "optype") }, function (r) { if (r.Success || r.success) query(); });
}
function CancelShen() {
    var rows = View.need("grid"); if (!rows) return;   // the chosen fee's modification taken back
    View.post('<%= Url.Action("CancelShen") %>', { Feeid: View.col(rows[0], "GId"), optype: View.val("a_CancelShen_optype", View.chosen(View.last || "grid")[0], "optype") }, function (r) { if (r.Success || r.success) query(); });
}
function AuditBackShen() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditBackShen") %>', { optype: View.val("a_AuditBackShen_optype", View.chosen(View.last || "grid")[0], "optype"), bill: View.cols(rows, "GId"), reasean: View.val("a_AuditBackShen_reasean", View.chosen(View.last || "grid")[0], "reasean") }, function (r) { if (r.Success || r.success) query(); });
}
function AuditShen() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditShen") %>', { optype: View.val("a_AuditShen_optype", View.chosen(View.last || "grid")[0], "optype"), bill: View.cols(rows, "GId"), Feestatus: View.val("a_AuditShen_Feestatus", View.chosen(View.last || "grid")[0], "Feestatus"), bsno: View.col(rows[0], "BsNo") }, function (r) { if (r.Success || r.success) query(); });
}
function AuditShenNew() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("AuditShenNew") %>', { optype: View.val("a_AuditShenNew_optype", View.chosen(View.last || "grid")[0], "optype"), bill: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
function NoIvoice() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("NoIvoice") %>', { bill: View.cols(rows, "GId") }, function (r) { if (r.Success || r.success) query(); });
}
function UpLock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UpLock") %>', { bsno: View.col(rows[0], "BsNo"), optype: View.val("a_UpLock_optype", View.chosen(View.last || "grid")[0], "optype") }, function (r) { if (r.Success || r.success) query(); });
}
function CancelNoIvoice() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("CancelNoIvoice") %>', { bill: View.cols(rows, "GId") }, function (r) { if (r.Success || r.success) query(); });
}
function SelAudit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("SelAudit") %>', { data: JSON.stringify(rows) });
}
function AllAudit() {   // the bills (v_op_bill) of the chosen fees
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("AllAudit") %>', { condition: "BSNO in (" + View.cols(rows, "BsNo", true) + ")" }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
