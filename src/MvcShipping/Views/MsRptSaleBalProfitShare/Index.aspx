<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptSaleBalProfitShare - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptSaleBalProfitShare - Index</h2>

<div id="search">
<!-- the list reads the bills' profits (v_op_bill_gain) as B: the condition names its columns so -->
<label>B.ETD &gt;= <input name="B.ETD" data-op="&gt;=" /></label>
<label>B.ETD &lt;= <input name="B.ETD" data-op="&lt;=" /></label>
<label>B.SALE <input name="B.SALE" /></label>
<label>B.CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<label>B.MBLNO <input name="B.MBLNO" /></label>
</div>
<div id="stl">stlcondition (when the bill's receivables were last settled, T):
<label>T.SETTLETIME &gt;= <input name="T.SETTLETIME" data-op="&gt;=" /></label>
<label>T.SETTLETIME &lt;= <input name="T.SETTLETIME" data-op="&lt;=" /></label>
</div>
<div id="qargs">
<label>isdrzero (true: the bills without receivables as well) <input name="isdrzero" value="false" /></label>
<span id="dstl">dcondition (of those bills): <label>B.ETD &gt;= <input name="B.ETD" data-op="&gt;=" /></label> <label>B.ETD &lt;= <input name="B.ETD" data-op="&lt;=" /></label></span>
<button type="button" onclick="query()">查询 (BsListData)</button>
<button type="button" onclick="printed()">GetDataListStr</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_SetFee"><button type="button" onclick="act_SetFee()">SetFee</button></span>
<span id="p_CancelSetFee"><button type="button" onclick="act_CancelSetFee()">CancelSetFee</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof (a.Data || a.data) === "string") View.say(a.Data || a.data); else View.table("res", View.found(a)); }
function args() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.stlcondition = View.condition("stl"); f.dcondition = View.condition("dstl"); f.sort = ""; f.printstr = ""; f.sortstr = ""; return f; }
function query() { View.fetch('<%= Url.Action("BsListData") %>', args(), function (a) { View.table("grid", View.found(a)); }); }
function printed() { View.post('<%= Url.Action("GetDataListStr") %>', args(), function (a) { View.say(a.data); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_SetFee() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SetFee"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("SetFee") %>', f, query); }
function act_CancelSetFee() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CancelSetFee"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("CancelSetFee") %>', f, query); }
query();
</script>
</asp:Content>
