<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpLetter - TruckView" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpLetter - TruckView</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetTruckList</h3><div>
<button type="button" onclick="load_GetTruckList()">GetTruckList</button>
</div><table id="t_GetTruckList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["LE_ID", "BSNO", "HEAD_TO", "HEAD_ATTN", "HEAD_ATTNTEL", "HEAD_ATTNFAX", "HEAD_FMTEL", "HEAD_FMFAX", "HEAD_FMEMAIL", "LETTERNAME", "INPUTBY", "INPUTTIME", "UpdateTime"]);
// The truck orders (op_letter_truck, keyed by their letter's LE_ID) of every letter of the bill (its BSNO).
function load_GetTruckList() { if (loaded && loaded.BSNO) View.fetch('<%= Url.Action("GetTruckList") %>', { condition: "LE_ID in (select LE_ID from op_letter where " + View.key("BSNO", loaded.BSNO) + ")" }, function (a) { View.table("t_GetTruckList", View.found(a)); }); }
function subs() { load_GetTruckList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
