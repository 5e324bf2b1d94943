<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ChequeCheck - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>支票核对 (ChequeCheck - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CHEQUENO", "BILLNO", "CHEQUEMAKETIME", "PRINTTIME", "ENTERDATE", "PASSWORD", "CHEQUECUSTNAME", "CHEQUEAMOUNT", "CHEQUEAMOUNTUPPER", "COMPANYNAME", "DEPTNAME", "SHOWNAME", "BXAMOUNT", "BXGID", "BXNO", "COMPANYID", "DEPTID", "USERID", "JKAMOUNT", "JKREMAIN"]);
function load() {   // a row to change: the list's row of its key (the controller has no GetData); Save keeps its payee, amount, times and password
    loaded = {};
    if (handle === "edit") View.post('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1, sort: "", condition: View.query("condition") }, function (r) { loaded = View.found(r)[0] || {}; View.fill("fields", loaded); });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { ChequeBody: JSON.stringify([View.read("fields", loaded)]) }, function (r) {
        if ((r.Success || r.success) && handle !== "edit") location.href = '<%= Url.Action("Index") %>';   // Save answers no key: the new cheque is changed from the list
    });
}
load();
</script>
</asp:Content>
