<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WorkFlow - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(WorkFlow - Index)</h2>
<div id="search">
<label>WorkFlowName <select id="q_WorkFlowName" class="flowType"></select></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'WorkFlow.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><label>WorkFlowName <select id="a_WrokFlowReset_WorkFlowName" class="flowType"></select></label> <label>BSNO <input id="a_WrokFlowReset_BSNO" value="" /></label> <label>USERID <select id="a_WrokFlowReset_USERID" class="flowUser"></select></label> <button type="button" onclick="WrokFlowReset()">WrokFlowReset</button></div>
<div><label>WorkFlowName <select id="a_GetWorkFlowBSNO_WorkFlowName" class="flowType"></select></label> <label>STEPNO <input id="a_GetWorkFlowBSNO_STEPNO" value="" /></label> <button type="button" onclick="GetWorkFlowBSNO()">GetWorkFlowBSNO</button></div>
<div><label>WORKFLOWID <input id="a_GetBSNOWorkFlowState_WORKFLOWID" value="" /></label> <button type="button" onclick="GetBSNOWorkFlowState()">GetBSNOWorkFlowState</button></div>
<div> <button type="button" onclick="GetCanChange()">GetCanChange</button></div>
<div><label>USERID <select id="a_GetCanChange_UserPath_USERID" class="flowUser"></select></label> <label>TYPENO <input id="a_GetCanChange_UserPath_TYPENO" value="" /></label> <label>NewWorkFlowID <input id="a_GetCanChange_UserPath_NewWorkFlowID" value="" /></label> <button type="button" onclick="GetCanChange_UserPath()">GetCanChange_UserPath</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetWorkFlowStep") %>', { WorkFlowName: View.val("q_WorkFlowName") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&WorkFlowName=' + encodeURIComponent(View.val("q_WorkFlowName")) + '&GID=' + encodeURIComponent(View.col(row, "GID")); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function WrokFlowReset() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("WrokFlowReset") %>', { WorkFlowName: View.val("a_WrokFlowReset_WorkFlowName", View.chosen(View.last || "grid")[0], "WorkFlowName"), BSNO: View.val("a_WrokFlowReset_BSNO", rows[0], "BSNO"), USERID: View.val("a_WrokFlowReset_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function GetWorkFlowBSNO() {
    View.load("result", '<%= Url.Action("GetWorkFlowBSNO") %>', { WorkFlowName: View.val("a_GetWorkFlowBSNO_WorkFlowName", View.chosen(View.last || "grid")[0], "WorkFlowName"), STEPNO: View.val("a_GetWorkFlowBSNO_STEPNO", View.chosen(View.last || "grid")[0], "STEPNO") });
}
function GetBSNOWorkFlowState() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetBSNOWorkFlowState") %>', { WORKFLOWID: View.val("a_GetBSNOWorkFlowState_WORKFLOWID", View.chosen(View.last || "grid")[0], "WORKFLOWID"), BSNO: View.col(rows[0], "BSNO") });
}
function GetCanChange() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetCanChange") %>', { GID: View.col(rows[0], "GID") });
}
function GetCanChange_UserPath() {
    View.load("result", '<%= Url.Action("GetCanChange_UserPath") %>', { USERID: View.val("a_GetCanChange_UserPath_USERID", View.chosen(View.last || "grid")[0], "USERID"), TYPENO: View.val("a_GetCanChange_UserPath_TYPENO", View.chosen(View.last || "grid")[0], "TYPENO"), NewWorkFlowID: View.val("a_GetCanChange_UserPath_NewWorkFlowID", View.chosen(View.last || "grid")[0], "NewWorkFlowID") });
}
// a flow is named by its bill type (workflow_type.NAME), chosen from the types' list (OA/WorkFlow GetTypeList)
View.post('<%= Url.Action("GetTypeList", "WorkFlow", new { area = "OA" }) %>', { start: 0, limit: 1000, sort: "", condition: "" }, function (r) {
    var types = View.found(r), sels = document.querySelectorAll("select.flowType");
    for (var s = 0; s < sels.length; s++) for (var i = 0; i < types.length; i++) sels[s].options.add(new Option(View.col(types[i], "NAME"), View.col(types[i], "NAME")));
    query();
});
// a user is chosen from the users' list (CommMng/BasicDataRef GetUserRefList)
View.post('<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, function (r) {
    var users = View.found(r), sels = document.querySelectorAll("select.flowUser");
    for (var s = 0; s < sels.length; s++) for (var i = 0; i < users.length; i++) sels[s].options.add(new Option(View.col(users[i], "SHOWNAME") || View.col(users[i], "USERNAME"), View.col(users[i], "GID") || View.col(users[i], "USERID")));
});
</script>
</asp:Content>
