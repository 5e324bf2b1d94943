<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - ClientView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - ClientView</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.query('condition'))">编辑</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>联系人</h3><table id="t_contact" border="1"></table>
<h3>合同</h3><table id="t_contract" border="1"></table>
<h3>收发货人</h3><table id="t_shipper" border="1"></table>
<script type="text/javascript">
// A client as read (GetData by the chosen row's key), with its contacts, contracts and shippers; its form is not saved here.
var loaded = null;
View.form("fields", ["GID", "CODENAME", "SHORTNAME", "DESCRIPTION", "ENFULLNAME", "ADDR", "EMAIL", "TEL", "FAX", "CHIEF", "OP", "DOC", "SALE", "COUNTRY", "PROVINCE", "CITY", "STLNAME", "REMARK", "OPNAME", "OPTIME"]);
function sub(t, url, cond) { View.fetch(url, { condition: cond, sort: "" }, function (a) { View.table("t_" + t, View.found(a)); }); }
View.post('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.query("condition") }, function (r) {
    loaded = View.record(r); View.fill("fields", loaded);
    var inputs = document.getElementById("fields").getElementsByTagName("input"); for (var i = 0; i < inputs.length; i++) inputs[i].readOnly = true;
    sub("contact", '<%= Url.Action("GetContactDataList") %>', View.key("LINKID", loaded.GID));
    sub("contract", '<%= Url.Action("GetContractDataList") %>', View.key("LINKID", loaded.GID));
    sub("shipper", '<%= Url.Action("GetShipperDataList") %>', View.key("CODENAME", loaded.CODENAME));
});
</script>
</asp:Content>
