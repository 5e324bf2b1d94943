<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ChequeCheck - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>支票核对 (ChequeCheck - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CHEQUENO()">选择 CHEQUENO (GetUnusedCHEQUENUM)</button></div>
<div><button type="button" onclick="pick_COMPANYNAME()">选择 COMPANYNAME (GetcompanyList)</button></div>
<div><button type="button" onclick="pick_DEPTNAME()">选择 DEPTNAME (GetDeptList)</button></div>
<div><button type="button" onclick="pick_SHOWNAME()">选择 SHOWNAME (GetUserRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CHEQUENO", "BILLNO", "CHEQUEMAKETIME", "PRINTTIME", "ENTERDATE", "PASSWORD", "CHEQUECUSTNAME", "CHEQUEAMOUNT", "CHEQUEAMOUNTUPPER", "COMPANYNAME", "DEPTNAME", "SHOWNAME", "BXAMOUNT", "BXGID", "BXNO", "COMPANYID", "DEPTID", "USERID", "JKAMOUNT", "JKREMAIN"]);
function load() {   // a row to change: the list's row of its key (the controller has no GetData)
    loaded = {};
    if (handle === "edit") View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { ChequeBody: JSON.stringify([View.read("fields", loaded)]) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CHEQUENO() { View.picker("CHEQUENO", '<%= Url.Action("GetUnusedCHEQUENUM", "BasicDataRef", new { area = "CommMng" }) %>', { DEPTID: View.col(loaded, "DEPTID"), BXGID: View.col(loaded, "BXGID") }); }
function pick_COMPANYNAME() { View.picker("COMPANYNAME", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { COMPANYID: "gid" }); }
function pick_DEPTNAME() { View.picker("DEPTNAME", '<%= Url.Action("GetDeptList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { DEPTID: "GID" }); }
function pick_SHOWNAME() { View.picker("SHOWNAME", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }, { USERID: "GID" }); }
load();
</script>
</asp:Content>
