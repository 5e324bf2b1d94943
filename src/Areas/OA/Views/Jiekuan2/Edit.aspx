<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Jiekuan2 - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>借款(流程) (Jiekuan2 - Edit)</h2>
<table id="fields"></table>
<label>data2 <input id="a_Save_data2" value="" /></label>
<label>Jiekuan2Body <input id="a_Save_Jiekuan2Body" value="" /></label>
<label>Jiekuan2DelBody <input id="a_Save_Jiekuan2DelBody" value="" /></label>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_DEPTNAME()">选择 DEPTNAME (GetDeptList)</button></div>
<div><button type="button" onclick="pick_SHOWNAME()">选择 SHOWNAME (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CHEQUENO()">选择 CHEQUENO (GetUnusedCHEQUENUM)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "ENTEROPERATOR", "ENTERDATE", "COMPANYID", "DEPTID", "DEPTNAME", "AMOUNT", "ISDELETE", "DELETEUSER", "DELETETIME", "SHOWNAME", "BSNO", "CUSTNO", "MBLNO", "JKSTATUS", "JKSTATUS_REF", "REMAIN", "BILLNO", "REMARK", "JKTYPE", "JKTYPE_REF", "TimeMark", "RMBAMOUNT", "USDAMOUNT", "OTHERAMOUNT", "CHEQUENO", "RMBAMOUNT_SETTLEMENT", "USDAMOUNT_SETTLEMENT", "OTHERAMOUNT_SETTLEMENT", "EXREPAYDATE", "SETTINFO", "AUDITOR", "AUDITTIME"]);
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.rows(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), data2: View.val("a_Save_data2", loaded, "data2"), Jiekuan2Body: View.val("a_Save_Jiekuan2Body", loaded, "Jiekuan2Body"), Jiekuan2DelBody: View.val("a_Save_Jiekuan2DelBody", loaded, "Jiekuan2DelBody") }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_DEPTNAME() { View.picker("DEPTNAME", '<%= Url.Action("GetDeptList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_SHOWNAME() { View.picker("SHOWNAME", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CHEQUENO() { View.picker("CHEQUENO", '<%= Url.Action("GetUnusedCHEQUENUM", "BasicDataRef", new { area = "CommMng" }) %>', { DEPTID: View.col(loaded, "DEPTID"), BXGID: View.col(loaded, "BXGID") }); }
load();
</script>
</asp:Content>
