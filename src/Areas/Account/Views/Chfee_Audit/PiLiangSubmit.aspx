<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Audit - PiLiangSubmit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>费用审核 (Chfee_Audit - PiLiangSubmit)</h2>
<div id="search">
<label>BsNo <input name="ch_fee.BsNo" /></label>
<label>CustomerName <input name="CustomerName" /></label>
<label>bsno <input id="q_bsno" value="<%: Request["bsno"] ?? "" %>" /></label>
<label>type <input id="q_type" value="<%: Request["type"] ?? "0" %>" /></label>
<label>optype <select id="q_optype"></select></label>
<label>isAll <input id="q_isAll" value="<%: Request["isAll"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Audit.xls')">导出</button>
</div>
<div id="acts">
<div><label>optype <select id="a_PiliangSubmitAudit_optype"></select></label> <label>feetype <input id="a_PiliangSubmitAudit_feetype" value="0" /></label> <button type="button" onclick="PiliangSubmitAudit()">PiliangSubmitAudit</button></div>
<div><label>optype <select id="a_PiliangSubmitAuditlist_optype"></select></label> <label>feetype <input id="a_PiliangSubmitAuditlist_feetype" value="0" /></label> <button type="button" onclick="PiliangSubmitAuditlist()">PiliangSubmitAuditlist</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// optype: the business whose fees these are, a select of the values the code reads (SubmitAudit, SubmitAuditNew/BL and CancelAudit
// read op_Seae ... op_Bulk capitalised, the others op_seae ...); an action's choice follows the search's
var OPTYPES = ["op_seae", "op_zenmerio", "op_aire", "op_airi", "op_apply", "op_bulk", "op_other", "tValreRelPcHead", "op_railway"];
(function () {
    var sels = document.querySelectorAll("select[id$=_optype]"), q = document.getElementById("q_optype");
    for (var i = 0; i < sels.length; i++) {
        var up = /^a_(SubmitAudit|SubmitAuditNew|SubmitAuditBL|CancelAudit)_/.test(sels[i].id);
        if (sels[i] === q) sels[i].options.add(new Option("", ""));
        for (var j = 0; j < OPTYPES.length; j++) sels[i].options.add(new Option(OPTYPES[j], up && j < 6 ? "op_" + OPTYPES[j].charAt(3).toUpperCase() + OPTYPES[j].slice(4) : OPTYPES[j]));
    }
    q.onchange = function () {
        for (var i = 0; i < sels.length; i++) if (sels[i] !== q) for (var j = 0; j < sels[i].options.length; j++) if (sels[i].options[j].value.toLowerCase() === q.value.toLowerCase()) sels[i].selectedIndex = j;
    };
    q.value = "<%: Request["optype"] ?? "" %>"; q.onchange();
})();
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { bsno: View.val("q_bsno"), type: View.val("q_type"), optype: View.val("q_optype"), isAll: View.val("q_isAll"), condition: View.condition("search") }); }
function PiliangSubmitAudit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("PiliangSubmitAudit") %>', { bsnos: View.cols(rows, "BSNO"), optype: View.val("a_PiliangSubmitAudit_optype", View.chosen(View.last || "grid")[0], "optype"), feetype: View.val("a_PiliangSubmitAudit_feetype", View.chosen(View.last || "grid")[0], "feetype") }, function (r) { if (r.Success || r.success) query(); });
}
function PiliangSubmitAuditlist() {
    var rows = View.need("grid"); if (!rows) return;   // the chosen rows' bills, as the quoted list that BSNO IN (...) takes
    View.post('<%= Url.Action("PiliangSubmitAuditlist") %>', { bsnos1: View.cols(rows, "BSNO", true), bsnos2: "", bsnos3: "", bsnos4: "", bsnos5: "", optype: View.val("a_PiliangSubmitAuditlist_optype", View.chosen(View.last || "grid")[0], "optype"), feetype: View.val("a_PiliangSubmitAuditlist_feetype", View.chosen(View.last || "grid")[0], "feetype") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
