<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptOpProfitPerCent - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptOpProfitPerCent - Index</h2>

<div id="search">
<!-- the reports' lists read V_OP_BILL as B: the condition names its columns so -->
<label>B.OPDATE &gt;= <input name="B.OPDATE" data-op="&gt;=" /></label>
<label>B.OPDATE &lt;= <input name="B.OPDATE" data-op="&lt;=" /></label>
<label>B.ETD &gt;= <input name="B.ETD" data-op="&gt;=" /></label>
<label>B.ETD &lt;= <input name="B.ETD" data-op="&lt;=" /></label>
<label>B.CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<label>B.MBLNO <input name="B.MBLNO" /></label>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_SumListData"><legend>SumListData</legend><label>printstr <input name="printstr" /></label> <label>objname (the bill column shared out: B.BSSOURCE, B.SALE, B.OP, B.BSTYPE, B.CUSTOMERNAME or B.LANE) <input name="objname" value="B.CUSTOMERNAME" /></label> <label>sumfieldtype (利润, 欠费 or TEU) <input name="sumfieldtype" value="利润" /></label> <button type="button" onclick="act_SumListData()">SumListData</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof (a.Data || a.data) === "string") View.say(a.Data || a.data); else View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_SumListData() { var f = View.read("p_SumListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("SumListData") %>', f, shown); }
</script>
</asp:Content>
