<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_cheque - BookEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>支票管理 (Chfee_cheque - BookEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CURRENCY()">选择 CURRENCY (GetCodeCurrencyList)</button></div>
<div><button type="button" onclick="pick_BANKID()">选择 BANKID (GetBank)</button></div>
<div><button type="button" onclick="pick_COMPANYID()">选择 COMPANYID (GetcompanyList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "NAME", "DESCRIPTION", "CREATEUSER", "CREATEUSERREF", "CREATETIME", "CHEQUECODE", "CHEQUENUMSTART", "CHEQUENUMEND", "CHEQUETOTAL", "ISDELETE", "DELETEUSER", "DELETEUSERREF", "DELETETIME", "ISLOCK", "TYPE", "CURRENCY", "COMPANYID", "BANKID", "ACCOUNTNAME"]);
function load() {
    View.post('<%= Url.Action("GetBookData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("SaveBook") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CURRENCY() { View.picker("CURRENCY", '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_BANKID() { View.picker("BANKID", '<%= Url.Action("GetBank", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { BANKID: "gid" }); }
function pick_COMPANYID() { View.picker("COMPANYID", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { COMPANYID: "gid" }); }
load();
</script>
</asp:Content>
