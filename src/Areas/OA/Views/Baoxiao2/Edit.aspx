<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Baoxiao2 - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>报销(流程) (Baoxiao2 - Edit)</h2>
<table id="fields"></table>
<label>data2 <input id="a_Save_data2" value="" /></label>
<label>FeeBody <input id="a_Save_FeeBody" value="" /></label>
<label>FeeDelBody <input id="a_Save_FeeDelBody" value="" /></label>
<label>Paybody <input id="a_Save_Paybody" value="" /></label>
<label>PayDelbody <input id="a_Save_PayDelbody" value="" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFeeList</h3>
<button type="button" onclick="View.addRow('sub_GetFeeList', [])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeList')">删除行</button>
<table id="sub_GetFeeList" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_DEPTNAME()">选择 DEPTNAME (GetDeptList)</button></div>
<div><button type="button" onclick="pick_CHEQUENO()">选择 CHEQUENO (GetUnusedCHEQUENUM)</button></div>
<div> <button type="button" onclick="GetThisFee()">GetThisFee</button></div>
<div><label>FeeList <input id="a_AddJKFee_FeeList" value="" /></label> <button type="button" onclick="AddJKFee()">AddJKFee</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BXGID", "BSNO", "COMPANY", "DEPTNAME", "CREATEUSER", "CREATEDATE", "ISDELETE", "DELETEUSER", "DELETETIME", "BXSTATUS", "BXSTATUS_REF", "REMARK", "AMOUNT", "CHEQUENO", "CHEQUEAMOUNT", "ISVOU", "ISVOU_REF", "VOUCHERNO", "BXNO", "ISPAYED", "WORKFLOWID", "WORKFLOWUSING_GID", "RMBAMOUNT", "USDAMOUNT", "OTHERAMOUNT", "AUDITOR", "AUDITTIME", "ISJK"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.rows(r)[0] || {}; View.fill("fields", loaded);
        load_GetFeeList();
    });
}
function load_GetFeeList() { View.load("sub_GetFeeList", '<%= Url.Action("GetFeeList") %>', { BXGID: (View.col(loaded, "BXGID") || View.col(loaded, "GID")) }, function () { View.editable("sub_GetFeeList"); }); }
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), data2: View.val("a_Save_data2", loaded, "data2"), FeeBody: View.val("a_Save_FeeBody", loaded, "FeeBody"), FeeDelBody: View.val("a_Save_FeeDelBody", loaded, "FeeDelBody"), Paybody: View.val("a_Save_Paybody", loaded, "Paybody"), PayDelbody: View.val("a_Save_PayDelbody", loaded, "PayDelbody") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetFeeList();
    });
}
function pick_DEPTNAME() { View.picker("DEPTNAME", '<%= Url.Action("GetDeptList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CHEQUENO() { View.picker("CHEQUENO", '<%= Url.Action("GetUnusedCHEQUENUM", "BasicDataRef", new { area = "CommMng" }) %>', { DEPTID: View.col(loaded, "DEPTID"), BXGID: View.col(loaded, "BXGID") }); }
function GetThisFee() {
    View.load("result", '<%= Url.Action("GetThisFee") %>', { MBLNO: (View.col(loaded, "MBLNO") || View.col(loaded, "BXGID")) });
}
function AddJKFee() {
    View.post('<%= Url.Action("AddJKFee") %>', { BXGID: (View.col(loaded, "BXGID") || View.col(loaded, "GID")), FeeList: View.val("a_AddJKFee_FeeList", loaded, "FeeList") }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
