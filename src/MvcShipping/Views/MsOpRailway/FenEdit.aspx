<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - FenEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - FenEdit</h2>

<p><a href="<%= Url.Action("Edit") %>?handle=edit&amp;condition=<%: Url.Encode(Request["condition"]) %>">编辑并保存 (Edit)</a> <a id="master" href="#">主单的分单 (FenList)</a></p>
<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// A house bill (a bill whose MASTERNO is another bill's BSNO) with the fields it holds of its own; the controller gives FenEdit no save
// of its own, so it is changed in the bill's Edit (the link), and its master's house bills are listed in FenList.
var loaded = null;
View.form("fields", ["BSNO", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "CUSTOMERNAME", "BSDATE", "GOODSNAME", "PKGS", "KINDPKGS", "KGS", "CBM", "CTNALL", "CTNNUM", "CNTRNO", "SEALNO", "REMARK"]);
View.post('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.query("condition") }, function (r) {
    loaded = View.record(r); View.fill("fields", loaded);
    var m = View.col(loaded, "MASTERNO"); document.getElementById("master").href = '<%= Url.Action("FenList") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", m)) + "&bsno=" + encodeURIComponent(m);
});
</script>
</asp:Content>
