<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - EditArrival" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - EditArrival</h2>
<%-- An order's arrival notice (GetArrivalData by its ORDNO: the stored one, else one made from the order) with its fees
     (GetArrivalFeeList), saved together (SaveArrival: data, fee); a chosen stored fee deleted (DeleteArrivalFeeDetail). --%>
<table id="fields"></table>
<button type="button" onclick="save()">保存 (SaveArrival)</button>
<button type="button" onclick="location.href = '<%= Url.Action("ArrivalList") %>?ordno=' + encodeURIComponent(ordno)">返回 (ArrivalList)</button>
<pre id="out"></pre>
<h3>费用 (GetArrivalFeeList)</h3>
<table id="fees" border="1"></table><table id="r_fees"></table>
<button type="button" onclick="View.addFormRow('fees', 'r_fees', { ORDNO: '*', FEEID: '' })">新行</button><button type="button" onclick="View.setRow('fees', 'r_fees')">改行</button><button type="button" onclick="delFee()">删除费用 (DeleteArrivalFeeDetail)</button>
<script type="text/javascript">
var ordno = View.query("ordno"), loaded = null;
View.form("fields", ["GID", "ORDNO", "REFNO", "BSDATE", "MBLNO", "HBLNO", "MESSRS", "VESSEL", "VOYNO", "ETD", "ETA", "FREETIME", "PlACERECEIPT", "PORTLOAD", "PORTDISCHARGE", "PLACEDELIVERY", "ISSUETYPE", "OFFICEADDR", "DOADDR", "BLFRT", "SERVICE", "MARKS", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "KGS", "CBM", "TOTALNO", "CNTRTOTAL", "EXCHANGERATE", "AMOUNTUSD", "AMOUNTJPY", "INPUTBY", "REMARK"]);
View.rowForm("fees", "r_fees", ["FeeName", "Unit", "UnitPrice", "Quantity", "Currency", "EXCHANGERATE", "AmountJpy", "AmountUsd", "SORT", "REMARK"]);
function fees() { View.fetch('<%= Url.Action("GetArrivalFeeList") %>', { condition: View.key("ORDNO", ordno) }, function (a) { View.table("fees", View.found(a)); }); }
function load() { View.fetch('<%= Url.Action("GetArrivalData") %>', { handle: "edit", condition: View.key("ORDNO", ordno), ordno: ordno }, function (r) { loaded = View.record(r); View.fill("fields", loaded); fees(); }); }
function save() {
    var rec = View.entered("fields", loaded);
    View.post('<%= Url.Action("SaveArrival") %>', { opstatus: rec.GID === "*" ? "add" : "edit", data: JSON.stringify(rec), fee: JSON.stringify(View.rowsOf("fees")) }, function (r) { if (r.Success) load(); });
}
function delFee() { var rows = View.need("fees"); if (!rows || !confirm("Delete?")) return; if (rows[0].FEEID) View.post('<%= Url.Action("DeleteArrivalFeeDetail") %>', { data: JSON.stringify(rows[0]) }, fees); else View.delRows("fees"); }
load();
</script>
</asp:Content>
