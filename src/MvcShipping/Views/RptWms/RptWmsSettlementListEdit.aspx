<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptWms - RptWmsSettlementListEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptWms - RptWmsSettlementListEdit</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("RptWmsSettlementListIndex") %>'">返回</button>
<pre id="out"></pre>
<h3>明细</h3><table id="t_detail" border="1"></table>
<h3>费用 (GetFeeDetailList)</h3><table id="t_fee" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "ISLOCK", "DUINO", "CUSTOMERNAME", "STARTBILLINGDATE", "ENDBILLINGDATE", "REMARK", "CORPID", "CREATEUSER", "CREATETIME", "ISMAKEOUT", "MAKEOUTUSER", "MAKEOUTTIME"]);
// The settlement's lines (GetBLListData's "edit" branch: wms_settlement_detail by DUIGID) and its fees (ch_fee of its number, WMSOUTBSNO, not yet settled elsewhere).
function subs() { if (handle !== "edit" || !loaded) return; View.fetch('<%= Url.Action("GetBLListData") %>', { start: 0, limit: 1000, sort: "", condition: "edit", condition2: View.key("DUIGID", loaded.GID) }, function (a) { View.table("t_detail", View.found(a)); });
    View.fetch('<%= Url.Action("GetFeeDetailList") %>', { condition: " and " + View.key("WMSOUTBSNO", loaded.GID) }, function (a) { View.table("t_fee", View.found(a)); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
