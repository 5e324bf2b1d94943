<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAire - HistryFeeIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAire - HistryFeeIndex</h2>

<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>HBLNO <input name="HBLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>ETD 从 <input name="ETD" data-op=">=" /></label>
<label>ETD 到 <input name="ETD" data-op="<=" /></label>
<label>BSSTATUS (1 锁定) <input name="BSSTATUS" data-op="=" /></label>
<button type="button" onclick="query()">查询 (GetDataList)</button>
</div>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<button type="button" onclick="showFees()">选中业务的费用</button>
<h3>应收费用 (MsChFee GetDataList, FeeType 1)</h3><table id="t_dr" border="1"></table>
<h3>应付费用 (MsChFee GetDataList, FeeType 2)</h3><table id="t_cr" border="1"></table>
<script type="text/javascript">
// Past bills (退关、历史业务) searched by the boxes (GetDataList); the chosen one's receivable and payable fees below (MsChFee).
var OPTYPE = "op_Aire";
function fees(bill) { if (!bill) return; [1, 2].forEach(function (type) { View.load(type === 1 ? "t_dr" : "t_cr", '<%= Url.Action("GetDataList", "MsChFee") %>', { billno: bill, type: type, optype: OPTYPE, condition: "" }); }); }
function query() { View.fetch('<%= Url.Action("GetDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search"), load: "" }, function (a) { View.table("grid", View.found(a)); }); }
function showFees() { var rows = View.need("grid"); if (rows) fees(rows[0].BSNO); }
document.getElementById("grid").onopen = function (row) { fees(row.BSNO); };
query();
</script>
</asp:Content>
