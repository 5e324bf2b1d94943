<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="TMSRPT - MONTH_Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(TMSRPT - MONTH_Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<div id="acts">
<div><button type="button" onclick="pick_COMPANYNAME()">选择 COMPANYNAME (GetcompanyList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "COMPANYID", "COMPANYNAME", "ACCDATE", "EXPDATEBGN", "EXPDATEEND", "FUELPRICE", "REMARK", "OP", "OPDATE", "AUDITOR", "AUDITTIME", "BLSTATUS", "BLSTATUS_REF", "ISDELETE", "DELETEUSER", "DELETETIME", "TimeMark"]);
function load() {
    View.post('<%= Url.Action("MONTH_GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: "[]", delbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_COMPANYNAME() { View.picker("COMPANYNAME", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { COMPANYID: "gid" }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
load();
</script>
</asp:Content>
