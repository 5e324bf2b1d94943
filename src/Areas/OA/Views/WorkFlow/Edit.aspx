<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WorkFlow - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>审批流程 (WorkFlow - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="View.picker('TYPE', '<%= Url.Action("GetTypeList") %>', { start: 0, limit: 100, sort: '', condition: '' }, { TYPE: 'TYPENO' })">选择 TYPE</button>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetStepList 步骤</h3>
<button type="button" onclick="View.addRow('sub_GetStepList', ['GID', 'NAME', 'DESCRIPTION', 'WORKFLOWID', 'STEPNO', 'AUDITOR', 'ISLAST', 'GROUPID', 'NEXTGROUP'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetStepList')">删除行</button>
<button type="button" onclick="View.pickCell('sub_GetStepList', '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { AUDITOR: 'GID', AUDITOR_REF: 'UserName' })">选择 AUDITOR</button>
<table id="sub_GetStepList" border="1"></table>
<h3>GetUserPathList 使用该流程的用户</h3>
<button type="button" onclick="DelUserPath()">DelUserPath 删除选中用户</button>
<table id="sub_GetUserPathList" border="1"></table>
<h3>GetUserStateList 可加入的用户</h3>
<button type="button" onclick="SaveUserPath()">SaveUserPath 加入选中用户</button>
<table id="sub_GetUserStateList" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "NAME", "DESCRIPTION", "TYPE", "COMPANYID", "CREATEUSER_REF", "CREATETIME", "ISDEFAULT"]);
function load() {
    View.post('<%= Url.Action("GetWorkFlowData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = r.res || {}; if (handle === "add") { loaded.GID = View.guid(); loaded.COMPANYID = '<%: Session["COMPANYID"] %>'; }   // a new workflow's key, of the user's company
        View.fill("fields", loaded); lists();
    });
}
function lists() {
    View.load("sub_GetStepList", '<%= Url.Action("GetStepList") %>', { WorkFlowID: View.col(loaded, "GID") }, function () { View.editable("sub_GetStepList"); });
    View.load("sub_GetUserPathList", '<%= Url.Action("GetUserPathList") %>', { WorkFlowID: View.col(loaded, "GID") });
    View.load("sub_GetUserStateList", '<%= Url.Action("GetUserStateList") %>', { WorkFlowID: View.col(loaded, "GID") });
}
function save() {
    var steps = View.rowsOf("sub_GetStepList");
    for (var i = 0; i < steps.length; i++) if (!steps[i].GID) steps[i].GID = View.guid();   // a new step (no WORKFLOWID yet) is added under the workflow
    View.post('<%= Url.Action("SaveStep") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), StepBody: JSON.stringify(steps), StepDel: JSON.stringify(document.getElementById("sub_GetStepList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && d.GID) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) { document.getElementById("sub_GetStepList").deleted = []; lists(); }
    });
}
function SaveUserPath() {
    var rows = View.need("sub_GetUserStateList"); if (!rows) return;
    View.post('<%= Url.Action("SaveUserPath") %>', { WORKFLOWTYPENO: View.col(loaded, "TYPE"), WORKFLOWID: View.col(loaded, "GID"), USERIDList: View.cols(rows, "USERID") }, function (r) { if (r.Success || r.success) lists(); });
}
function DelUserPath() {
    var rows = View.need("sub_GetUserPathList"); if (!rows) return;
    View.post('<%= Url.Action("DelUserPath") %>', { WORKFLOWTYPENO: View.col(loaded, "TYPE"), WORKFLOWID: View.col(loaded, "GID"), USERIDList: View.cols(rows, "USERID") }, function (r) { if (r.Success || r.success) lists(); });
}
load();
</script>
</asp:Content>
