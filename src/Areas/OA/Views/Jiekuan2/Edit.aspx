<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Jiekuan2 - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>借款(流程) (Jiekuan2 - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetJieKuan2Body 借款明细</h3>
<button type="button" onclick="View.addRow('sub_body', ['FEENAME', 'CURRENCY', 'AMOUNT', 'Remark'])">添加行</button>
<button type="button" onclick="View.delRows('sub_body')">删除行</button>
<table id="sub_body" border="1"></table>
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
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        load_body();
    });
}
function load_body() { if (!View.col(loaded, "GID")) return View.table("sub_body", []); View.load("sub_body", '<%= Url.Action("GetJieKuan2Body") %>', { condition: View.key("JKGID", View.col(loaded, "GID")) }, function () { View.editable("sub_body"); }); }
function save() {
    var parts = View.parts(View.read("fields", loaded), 2);   // the record as the two parts that Save joins
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], Jiekuan2Body: JSON.stringify(View.rowsOf("sub_body")), Jiekuan2DelBody: JSON.stringify(document.getElementById("sub_body").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) { document.getElementById("sub_body").deleted = []; load_body(); }
    });
}
function pick_DEPTNAME() { View.picker("DEPTNAME", '<%= Url.Action("GetDeptList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { DEPTID: "GID" }); }
function pick_SHOWNAME() { View.picker("SHOWNAME", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CHEQUENO() { View.picker("CHEQUENO", '<%= Url.Action("GetUnusedCHEQUENUM", "BasicDataRef", new { area = "CommMng" }) %>', { DEPTID: View.col(loaded, "DEPTID"), BXGID: View.col(loaded, "BXGID") }); }
load();
</script>
</asp:Content>
