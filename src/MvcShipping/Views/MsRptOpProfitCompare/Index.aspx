<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptOpProfitCompare - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptOpProfitCompare - Index</h2>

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
<fieldset id="p_SumListData"><legend>SumListData</legend><label>printstr <input name="printstr" /></label> <label>objname (ALL, or the bill column compared: B.BSSOURCE, B.SALE, B.OP, B.BSTYPE, B.CUSTOMERNAME or B.LANE) <input name="objname" value="ALL" /></label> <label>sumfieldtype (利润, 欠费 or TEU) <input name="sumfieldtype" value="利润" /></label> <label>startmonth (yyyy-MM-01) <input name="startmonth" /></label> <label>endmonth (yyyy-MM-01) <input name="endmonth" /></label> <button type="button" onclick="act_SumListData()">SumListData</button></fieldset>
<fieldset id="p_GetMonthsData"><legend>GetMonthsData</legend><label>startmonth (yyyy-MM-01) <input name="startmonth" /></label> <label>endmonth (yyyy-MM-01) <input name="endmonth" /></label> <button type="button" onclick="act_GetMonthsData()">GetMonthsData</button></fieldset>
<fieldset id="p_GetObjListData"><legend>GetObjListData</legend><label>objname (ALL, or the bill column compared: B.BSSOURCE, B.SALE, B.OP, B.BSTYPE, B.CUSTOMERNAME or B.LANE) <input name="objname" value="ALL" /></label> <label>sumfieldtype (利润, 欠费 or TEU) <input name="sumfieldtype" value="利润" /></label> <button type="button" onclick="act_GetObjListData()">GetObjListData</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof (a.Data || a.data) === "string") View.say(a.Data || a.data); else View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_SumListData() { var f = View.read("p_SumListData"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("SumListData") %>', f, shown); }
function act_GetMonthsData() { var f = View.read("p_GetMonthsData"); View.post('<%= Url.Action("GetMonthsData") %>', f, shown); }
function act_GetObjListData() { var f = View.read("p_GetObjListData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetObjListData") %>', f, shown); }
</script>
</asp:Content>
