<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - OrderIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - OrderIndex</h2>

<div id="search">
<label>ORDERNO <input name="ORDERNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>TRAINNO <input name="TRAINNO" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增 (Edit)</button>
<button type="button" onclick="edit()">编辑 (OrderEdit)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
// The bookings (订舱): the railway bills that carry a booking number (ORDERNO, which the bill's Save keeps unique in the company),
// from GetDataList; a double click or 编辑 opens the booking in OrderEdit.
function query() { var c = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: "ORDERNO<>''" + (c ? " and " + c : "") }, function (a) { View.table("grid", View.found(a).map(function (r) { return { BSNO: r.BSNO, ORDERNO: r.ORDERNO, CUSTNO: r.CUSTNO, CUSTOMERNAME: r.CUSTOMERNAME, BSDATE: r.BSDATE, TRAINNO: r.TRAINNO, PLACELOAD: r.PLACELOAD, DESTINATION: r.DESTINATION, CTNALL: r.CTNALL, CTNNUM: r.CTNNUM, GOODSNAME: r.GOODSNAME, OP: r.OP, BSSTATUSREF: r.BSSTATUSREF }; })); }); }
function openRow(row) { location.href = '<%= Url.Action("OrderEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("BSNO", row.BSNO)) + "&bsno=" + encodeURIComponent(row.BSNO); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
query();
</script>
</asp:Content>
