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
function load() { loaded = { BSNO: View.query("BSNO") }; View.fill("fields", loaded); }   // the contract's number, from the list that opened it
function save() {
    var doc = View.read("fields", loaded), no = View.val("f_BSNO");
    if (handle === "add") { doc.GID = View.guid(); doc.BSNO = "*"; }   // a new document: its key, and "*" for the number that SaveComm puts in
    View.post('<%= Url.Action("SaveDoc") %>', { BSNO: no, DocBody: JSON.stringify([doc]), DocBodyDel: "[]" }, function (r) {
        if (r.Success || r.success) { doc.BSNO = no; loaded = doc; handle = "edit"; View.fill("fields", loaded); }
    });
}
load();
</script>
</asp:Content>
