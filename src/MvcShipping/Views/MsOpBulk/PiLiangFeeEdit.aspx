<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpBulk - PiLiangFeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpBulk - PiLiangFeeEdit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "TimeMark", "BSSTATUS", "BSSTATUSREF", "FEESTATUS", "FEESTATUSREF", "OPSTATUS", "BSDATE", "ACCDATE", "OPDATE", "CUSTNO", "ORDERNO", "CUSTOMERNAME", "TRANSTYPE", "ETD", "LASTETD", "ETA", "PORTLOAD", "PORTDISCHARGE", "INPUTBY", "OP", "SALE", "BSSOURCE", "BSSOURCEDETAIL", "GOODSNAME", "GOODCODE", "CORPID", "SALEDEPT", "PKGS", "KGS", "OVERKGS", "OVERPKGS", "CBM", "REMARK", "STLNAME", "STLDATE", "ISPRINTPR"]);
function subs() { }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
