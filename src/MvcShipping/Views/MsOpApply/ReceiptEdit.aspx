<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpApply - ReceiptEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>报关业务 (MsOpApply - ReceiptEdit)</h2>
<p>签收单: <a href="<%= Url.Action("TemplateAddIndex", "MsOpReceipt") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_Apply">the bill's receipts (MsOpReceipt)</a></p>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "MASTERNO", "TimeMark", "BSSTATUS", "BSSTATUSREF", "FEESTATUS", "FEESTATUSREF", "DRFEESTATUS", "CRFEESTATUS", "MANIFESTSTATUS", "BSDATE", "ACCDATE", "OPDATE", "MBLNO", "HBLNO", "CUSTNO", "BSCUSTNO", "CUSTOMERNAME", "BSTYPE", "BSTYPEREF", "VESSEL", "VOYNO", "ETD", "ETA", "PORTLOAD", "PORTDISCHARGE", "INPUTBY", "OP", "SALE", "CUSTOMSER", "BSSOURCE", "BSSOURCEDETAIL", "CORPID", "SALEDEPT", "PKGS", "KGS", "NETWEIGHT", "CBM", "CUSTOMNO", "BSCUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "INVNO", "CONTRACTNO", "ARCOUNTRY", "GOODSOURCE", "DOCNO", "TRADETYPE", "REMARK", "BOOKNO", "BYCUSTOM", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "INSPECTSERVICE", "ISMOREGOOD", "CUSTOMSNUM", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "IsSERVICE11", "IsSERVICE12", "IsSERVICE13", "IsSERVICE14", "IsSERVICE15", "IsSERVICE16", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "SERVICE11", "SERVICE12", "SERVICE13", "SERVICE14", "SERVICE15", "SERVICE16", "TRADETERM", "ISPRINTPR"]);
function subs() { }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
