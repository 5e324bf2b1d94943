<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CWAudit - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>复核控 (CWAudit - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_CHEQUENUM()">选择 CHEQUENUM (GetUnusedCHEQUENUM)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BXGID", "MBLNO", "CUSTNO", "TAXRATE", "TAX", "NOTAXAMOUNT", "Reason", "CHEQUENUM", "IsOpen", "IsOpen_REF", "IsAdvancedpay"]);
function load() {
    View.post('<%= Url.Action("GetChFeeDo") %>', { condition: View.query("condition") }, function (r) {
        loaded = View.rows(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { chfeebody: JSON.stringify([View.read("fields", loaded)]) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_CHEQUENUM() { View.picker("CHEQUENUM", '<%= Url.Action("GetUnusedCHEQUENUM", "BasicDataRef", new { area = "CommMng" }) %>', { DEPTID: View.col(loaded, "DEPTID"), BXGID: View.col(loaded, "BXGID") }); }
load();
</script>
</asp:Content>
