<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WorkFlow - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>审批流程 (WorkFlow - Index)</h2>
<div id="search">
<label>NAME <input name="NAME" /></label>
<label>DESCRIPTION <input name="DESCRIPTION" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'WorkFlow.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetTypeList()">GetTypeList 流程类型</button> <button type="button" onclick="View.addRow('types', ['GID', 'NAME', 'DESCRIPTION', 'TYPENO'])">添加类型</button> <button type="button" onclick="View.delRows('types')">删除类型</button> <button type="button" onclick="Save_Type()">Save_Type 保存类型</button></div>
<div><label>WorkFlowID <input id="a_GetStepList_WorkFlowID" value="" /></label> <button type="button" onclick="GetStepList()">GetStepList 获取获取对应Modle</button></div>
<div><label>WorkFlowID <input id="a_GetUserStateList_WorkFlowID" value="" /></label> <button type="button" onclick="GetUserStateList()">GetUserStateList 获取获取对应Modle</button></div>
<div><label>WorkFlowID <input id="a_GetUserPathList_WorkFlowID" value="" /></label> <button type="button" onclick="GetUserPathList()">GetUserPathList 获取获取对应Modle</button></div>
<div> <button type="button" onclick="SaveStep()">SaveStep 保存实体</button></div>
<div><label>USERID <input id="a_DeleteWorkFlow_USERID" value="" /></label> <button type="button" onclick="DeleteWorkFlow()">DeleteWorkFlow 删除工作流</button></div>
<div><label>WORKFLOWTYPENO <input id="a_SaveUserPath_WORKFLOWTYPENO" value="" /></label> <label>WORKFLOWID <input id="a_SaveUserPath_WORKFLOWID" value="" /></label> <button type="button" onclick="SaveUserPath()">SaveUserPath</button></div>
<div><label>WORKFLOWTYPENO <input id="a_DelUserPath_WORKFLOWTYPENO" value="" /></label> <label>WORKFLOWID <input id="a_DelUserPath_WORKFLOWID" value="" /></label> <button type="button" onclick="DelUserPath()">DelUserPath</button></div>
</div>
<table id="grid" border="1"></table>
<table id="types" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetWorkFlowList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function GetTypeList() {
    View.load("types", '<%= Url.Action("GetTypeList") %>', { start: 0, limit: 100, sort: "", condition: "" }, function () { document.getElementById("types").deleted = []; View.editable("types"); });
}
function Save_Type() {
    View.post('<%= Url.Action("Save_Type") %>', { ProjectBody: JSON.stringify(View.rowsOf("types")), ProjectDelBody: JSON.stringify(document.getElementById("types").deleted || []) }, function (r) { if (r.Success || r.success) GetTypeList(); });
}
function GetStepList() {
    View.load("result", '<%= Url.Action("GetStepList") %>', { WorkFlowID: View.val("a_GetStepList_WorkFlowID", View.chosen(View.last || "grid")[0], "GID") });
}
function GetUserStateList() {
    View.load("result", '<%= Url.Action("GetUserStateList") %>', { WorkFlowID: View.val("a_GetUserStateList_WorkFlowID", View.chosen(View.last || "grid")[0], "GID") });
}
function GetUserPathList() {
    View.load("result", '<%= Url.Action("GetUserPathList") %>', { WorkFlowID: View.val("a_GetUserPathList_WorkFlowID", View.chosen(View.last || "grid")[0], "GID") });
}
function SaveStep() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveStep") %>', { opstatus: "edit", data: JSON.stringify(rows[0]), StepBody: "[]", StepDel: "[]" }, function (r) { if (r.Success || r.success) query(); });
}
function DeleteWorkFlow() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteWorkFlow?")) return;
    View.post('<%= Url.Action("DeleteWorkFlow") %>', { data: JSON.stringify(rows[0]), USERID: View.val("a_DeleteWorkFlow_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function SaveUserPath() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveUserPath") %>', { WORKFLOWTYPENO: View.val("a_SaveUserPath_WORKFLOWTYPENO", View.chosen(View.last || "grid")[0], "WORKFLOWTYPENO"), WORKFLOWID: View.val("a_SaveUserPath_WORKFLOWID", View.chosen(View.last || "grid")[0], "WORKFLOWID"), USERIDList: View.cols(rows, "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
function DelUserPath() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DelUserPath?")) return;
    View.post('<%= Url.Action("DelUserPath") %>', { WORKFLOWTYPENO: View.val("a_DelUserPath_WORKFLOWTYPENO", View.chosen(View.last || "grid")[0], "WORKFLOWTYPENO"), WORKFLOWID: View.val("a_DelUserPath_WORKFLOWID", View.chosen(View.last || "grid")[0], "WORKFLOWID"), USERIDList: View.cols(rows, "USERID") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
