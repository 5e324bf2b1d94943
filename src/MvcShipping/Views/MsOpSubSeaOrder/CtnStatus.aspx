<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSubSeaOrder - CtnStatus" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSubSeaOrder - CtnStatus</h2>
<%-- The containers of the orders of one kind (GetCtnStatusList by billtype; CtnStatusImport, CtnStatusA and CtnStatusAImport open it with theirs),
     the chosen ones given a status (CtnOpStatus: type and its time) or taken into the box business (UpdateCtnStatus). --%>
<div id="search">
<label>b.MBLNO <input name="b.MBLNO" /></label>
<label>c.CNTRNO <input name="c.CNTRNO" /></label>
<label>b.VESSEL <input name="b.VESSEL" /></label>
</div>
<div id="qargs"><label>billtype <input name="billtype" readonly="readonly" /></label> <label>ortype <input name="ortype" readonly="readonly" /></label>
<button type="button" onclick="query()">查询</button> <button type="button" onclick="location.href = '<%= Url.Action("Index") %>?billtype=' + q.billtype + '&ortype=' + q.ortype">返回订单 (Index)</button></div>
<fieldset id="p_status"><legend>选中箱的状态 (CtnOpStatus)</legend>
<label>type <select name="type"><option value="1">1 Shipper</option><option value="2">2 Receipt</option><option value="3">3 Loading</option><option value="4">4 OnBorad</option>
<option value="5">5 Discharging</option><option value="6">6 Delivery</option><option value="7">7 Consignee</option><option value="8">8 Return Ctn</option></select></label>
<label>opdatetime <input name="opdatetime" /></label>
<button type="button" onclick="status()">CtnOpStatus</button>
<button type="button" onclick="boxes()">进箱管理 (UpdateCtnStatus)</button></fieldset>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
var q = { billtype: View.query("billtype") || "0", ortype: View.query("ortype") || "0" };
View.fill("qargs", q);
function query() { View.fetch('<%= Url.Action("GetCtnStatusList") %>', { condition: View.condition("search"), billtype: q.billtype }, function (a) { View.table("grid", View.found(a)); }); }
function status() {
    var rows = View.need("grid"), f = View.all("p_status"); if (!rows) return;
    View.post('<%= Url.Action("CtnOpStatus") %>', { data: JSON.stringify(rows), type: f.type, opdatetime: f.opdatetime }, query);
}
function boxes() { var rows = View.need("grid"); if (rows) View.post('<%= Url.Action("UpdateCtnStatus") %>', { data: JSON.stringify(rows), type: View.all("p_status").type }, query); }
query();
</script>
</asp:Content>
