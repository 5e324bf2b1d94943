<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAire - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAire - Index</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
</div><div id="qargs">
<label>load <input name="load" value="<%: Request["load"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('SaleEdit', '<%= Url.Action("SaleEdit") %>')">SaleEdit</button>
<button type="button" onclick="openView('SaleIndex', '<%= Url.Action("SaleIndex") %>')">SaleIndex</button>
<button type="button" onclick="openView('FeeEdit', '<%= Url.Action("FeeEdit") %>')">FeeEdit</button>
<button type="button" onclick="openView('FenList', '<%= Url.Action("FenList") %>')">FenList</button>
<button type="button" onclick="openView('SeaeFeeView', '<%= Url.Action("SeaeFeeView") %>')">SeaeFeeView</button>
<button type="button" onclick="openView('FeeAmendEdit', '<%= Url.Action("FeeAmendEdit") %>')">FeeAmendEdit</button>
<button type="button" onclick="openView('ReceiptEdit', '<%= Url.Action("ReceiptEdit") %>')">ReceiptEdit</button>
<button type="button" onclick="openView('BillEdit', '<%= Url.Action("BillEdit") %>')">BillEdit</button>
<button type="button" onclick="openView('FenEdit', '<%= Url.Action("FenEdit") %>')">FenEdit</button>
<button type="button" onclick="openView('PiLiangFeeEdit', '<%= Url.Action("PiLiangFeeEdit") %>')">PiLiangFeeEdit</button>
<button type="button" onclick="openView('HistryFeeIndex', '<%= Url.Action("HistryFeeIndex") %>')">HistryFeeIndex</button>
<button type="button" onclick="openView('HistryBillIndex', '<%= Url.Action("HistryBillIndex") %>')">HistryBillIndex</button>
<button type="button" onclick="openView('FenBillList', '<%= Url.Action("FenBillList") %>')">FenBillList</button>
<button type="button" onclick="openView('PiLiangFenFee', '<%= Url.Action("PiLiangFenFee") %>')">PiLiangFenFee</button>
<button type="button" onclick="openView('PiLiangOpBill', '<%= Url.Action("PiLiangOpBill") %>')">PiLiangOpBill</button>
<button type="button" onclick="openView('EditView', '<%= Url.Action("EditView") %>')">EditView</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetSaleDataList"><legend>GetSaleDataList</legend><label>load <input name="load" /></label> <button type="button" onclick="act_GetSaleDataList()">GetSaleDataList</button></fieldset>
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_GetFenList"><button type="button" onclick="act_GetFenList()">GetFenList</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_SaveBG"><button type="button" onclick="act_SaveBG()">SaveBG</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("BSNO", row.BSNO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&bsno=" + encodeURIComponent(rows[0].BSNO) : "?handle=add"); }
function act_GetSaleDataList() { var f = View.read("p_GetSaleDataList"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetSaleDataList") %>', f, shown); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, function (a) { View.say(a.data); }); } // the list's query, as text (its answer's data)
function act_GetFenList() { var f = View.read("p_GetFenList"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetFenList") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_SaveBG() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveBG"); var parts = View.parts(rows[0], 2); f.data = parts[0]; f.data2 = parts[1]; View.post('<%= Url.Action("SaveBG") %>', f, query); }
query();
</script>
</asp:Content>
