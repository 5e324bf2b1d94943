<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsExchangesUnit - MsExchangesUnitContactIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsExchangesUnit - MsExchangesUnitContactIndex</h2>

<table id="client" border="1"></table>
<h3>联系人</h3>
<div id="contacts"></div>
<button type="button" onclick="save()">保存联系人 (SaveContact)</button>
<button type="button" onclick="del()">删除联系人 (DeleteContact)</button>
<button type="button" onclick="location.href = '/MvcShipping/MsInfoClient/ContactIndex?gid=' + encodeURIComponent(gid)">在客户资料中修改联系人 (MsInfoClient)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// The chosen client's contacts (info_client_contact by LINKID, the client's GID): new rows (GID *) and changed ones saved
// together by SaveContact (body, LINKID); a chosen saved one deleted by DeleteContact (data, LINKID). A saved contact's changes are not
// stored by SaveContact (its model's keys), so they are made on 客户信息's ContactIndex, which the button opens for this client.
var gid = View.query("gid");
View.subList("contacts", "contact", ["GID", "CODENAME", "SHOWNAME", "TEL", "MOBILE", "EMAIL", "FAX", "ADDR", "JOB", "REMARK"], { GID: "*" });
View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("GID", gid) }, function (r) { var c = View.record(r) || {}; View.table("client", [{ GID: c.GID, CODENAME: c.CODENAME, SHORTNAME: c.SHORTNAME, DESCRIPTION: c.DESCRIPTION }]); });
function list() { View.load("contact", '<%= Url.Action("GetDataListContact") %>', { start: 0, limit: 1000, sort: "", condition: View.key("LINKID", gid) }); }
function save() { if (!gid) return View.say("请在往来单位列表选择客户"); View.post('<%= Url.Action("SaveContact") %>', { LINKID: gid, body: JSON.stringify(View.rowsOf("contact")) }, list); }
function del() { var rows = View.need("contact"); if (!rows || !confirm("DeleteContact?")) return; if (rows[0].GID === "*") { View.delRows("contact"); return; } View.post('<%= Url.Action("DeleteContact") %>', { LINKID: gid, data: JSON.stringify(rows[0]) }, list); }
list();
</script>
</asp:Content>
