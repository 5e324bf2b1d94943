<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Card - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>油卡管理 (Card - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>?OWNGID=' + encodeURIComponent(View.query('OWNID'))">返回</button>
<h3>GetUseList 使用记录</h3>
<button type="button" onclick="View.addRow('sub_GetUseList', ['GID', 'CARDGID', 'CARDNO', 'BILLNO', 'OPERATE', 'INNUM', 'OUTNUM', 'OPTIME', 'REMARK'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetUseList')">删除行</button>
<button type="button" onclick="DeleteCardUse()">DeleteCardUse 删除选中记录</button>
<button type="button" onclick="DeleteCard()">DeleteCard 删除该卡</button>
<table id="sub_GetUseList" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var CARDGID = View.query("CARDGID");
View.form("fields", ["CARDGID", "OWNID", "CARDTYPE", "Remain"]);
function load() {
    View.fill("fields", { CARDGID: CARDGID, OWNID: View.query("OWNID"), CARDTYPE: View.query("CARDTYPE") });
    View.post('<%= Url.Action("GetCardRemain") %>', { OWNID: View.query("OWNID"), CARDTYPE: View.query("CARDTYPE") }, function (r) { document.getElementById("f_Remain").value = View.text(r.data); });
    View.load("sub_GetUseList", '<%= Url.Action("GetUseList") %>', { CARDGID: CARDGID }, function () { document.getElementById("sub_GetUseList").deleted = []; View.editable("sub_GetUseList"); });
}
function save() {
    var rows = View.rowsOf("sub_GetUseList");
    for (var i = 0; i < rows.length; i++) if (!rows[i].GID) rows[i].GID = View.guid();   // a new use's key; its CARDGID is filled with the card's
    View.post('<%= Url.Action("SaveCardUse") %>', { CARDGID: CARDGID, CardUsebody: JSON.stringify(rows), CardUseDelbody: JSON.stringify(document.getElementById("sub_GetUseList").deleted || []) }, function (r) {
        if (r.Success || r.success) load();
    });
}
function DeleteCard() {
    if (!confirm("DeleteCard?")) return;
    View.post('<%= Url.Action("DeleteCard") %>', { GID: CARDGID }, function (r) { if (r.Success || r.success) location.href = '<%= Url.Action("Index") %>?OWNGID=' + encodeURIComponent(View.query('OWNID')); });
}
function DeleteCardUse() {
    var rows = View.need("sub_GetUseList"); if (!rows) return;
    if (!confirm("DeleteCardUse?")) return;
    View.post('<%= Url.Action("DeleteCardUse") %>', { GID: View.col(rows[0], "GID") }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
