<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="PortOperate - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>港口操作 (PortOperate - Index)</h2>
<div id="search">
<label>BillNo <input name="M.BillNo" /></label>
<label>name <input name="cg.name" /></label>
<label>ContractNo <input name="M.ContractNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div> <button type="button" onclick="SaveAmend()">SaveAmend</button></div>
<div><label>_price <input id="a_SetPrice__price" value="" /></label> <label>_price_agio <input id="a_SetPrice__price_agio" value="" /></label> <label>_price_limit <input id="a_SetPrice__price_limit" value="" /></label> <label>_weight <input id="a_SetPrice__weight" value="" /></label> <label>_BoxCount <input id="a_SetPrice__BoxCount" value="" /></label> <label>_Exchangerate <input id="a_SetPrice__Exchangerate" value="" /></label> <label>_Exchangerate_Customs <input id="a_SetPrice__Exchangerate_Customs" value="" /></label> <label>_PreProportion <input id="a_SetPrice__PreProportion" value="" /></label> <button type="button" onclick="SetPrice()">SetPrice Recalculates each listed cargo from the request-level prices, weight, exchange rates and</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the contracts, as the trade screens list them (GARTADOR's list and its aliases); one opens by its number
function query() { View.load("grid", '<%= Url.Action("GetDataList", "GARTADOR") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("M.ContractNo", View.col(row, "ContractNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function SaveAmend() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveAmend") %>', { ContractNo: View.col(rows[0], "ContractNo"), data: JSON.stringify(rows[0]), chfeeBody: JSON.stringify(rows), chfeeBodyDel: "[]" }, function (r) { if (r.Success || r.success) query(); });
}
function SetPrice() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SetPrice") %>', { _price: View.val("a_SetPrice__price", View.chosen(View.last || "grid")[0], "_price"), _price_agio: View.val("a_SetPrice__price_agio", View.chosen(View.last || "grid")[0], "_price_agio"), _price_limit: View.val("a_SetPrice__price_limit", View.chosen(View.last || "grid")[0], "_price_limit"), _weight: View.val("a_SetPrice__weight", View.chosen(View.last || "grid")[0], "_weight"), _BoxCount: View.val("a_SetPrice__BoxCount", View.chosen(View.last || "grid")[0], "_BoxCount"), _Exchangerate: View.val("a_SetPrice__Exchangerate", View.chosen(View.last || "grid")[0], "_Exchangerate"), _Exchangerate_Customs: View.val("a_SetPrice__Exchangerate_Customs", View.chosen(View.last || "grid")[0], "_Exchangerate_Customs"), _PreProportion: View.val("a_SetPrice__PreProportion", View.chosen(View.last || "grid")[0], "_PreProportion"), CargoBody: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
