<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - OrderEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - OrderEdit</h2>

<p><a href="<%= Url.Action("Edit") %>?handle=edit&amp;condition=<%: Url.Encode(Request["condition"]) %>">编辑并保存 (Edit)</a> <a href="<%= Url.Action("TrackingEdit") %>?bsno=<%: Url.Encode(Request["bsno"]) %>">跟踪 (TrackingEdit)</a></p>
<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("OrderIndex") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
// A booking is a railway bill with its ORDERNO: its booking fields shown (GetData); the controller gives OrderEdit no save of its own,
// so it is changed and saved in the bill's Edit (Save keeps its containers and tracking, which Save replaces with the lists it is sent).
var loaded = null;
View.form("fields", ["BSNO", "ORDERNO", "CUSTNO", "CUSTOMERNAME", "BSDATE", "TRANSTYPE", "TRANSDIRECT", "CARRIER", "TRAINNO", "PLACELOAD", "PLACETRANSIT", "DESTINATION", "SETOUTDATE", "ETA", "CTNALL", "CTNNUM", "PKGS", "KINDPKGS", "KGS", "CBM", "GOODSNAME", "OP", "SALE", "REMARK"]);
View.post('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); });
</script>
</asp:Content>
