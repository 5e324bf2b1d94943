<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Card - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>油卡管理 (Card - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div> <button type="button" onclick="DeleteCard()">DeleteCard 查询卡使用记录</button></div>
<div> <button type="button" onclick="DeleteCardUse()">DeleteCardUse</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "CARDGID", "CARDNO", "BILLNO", "OPERATE", "INNUM", "OUTNUM", "OPTIME", "REMARK"]);
function load() {
    View.post('<%= Url.Action("GetCardRemain") %>', { OWNID: View.query("OWNID"), CARDTYPE: View.query("CARDTYPE") }, function (r) {
        loaded = View.rows(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("SaveCardUse") %>', { CARDGID: (View.col(loaded, "CARDGID") || View.col(loaded, "GID")), CardUsebody: JSON.stringify([View.read("fields", loaded)]), CardUseDelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function DeleteCard() {
    if (!confirm("DeleteCard?")) return;
    View.post('<%= Url.Action("DeleteCard") %>', { GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
function DeleteCardUse() {
    if (!confirm("DeleteCardUse?")) return;
    View.post('<%= Url.Action("DeleteCardUse") %>', { GID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
