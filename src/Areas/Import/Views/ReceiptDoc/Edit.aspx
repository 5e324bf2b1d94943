<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ReceiptDoc - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>单证文件 (ReceiptDoc - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "R_GID", "RECEIPTTYPE", "BSNO", "URL", "Driect_URL", "MODIFIEDUSER", "MODIFIEDUSERRef", "MODIFIEDTIME"]);
function load() { loaded = loaded || {}; }
function save() {
    View.post('<%= Url.Action("SaveDoc") %>', { BSNO: (View.col(loaded, "BSNO") || View.col(loaded, "GID")), DocBody: JSON.stringify([View.read("fields", loaded)]), DocBodyDel: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
