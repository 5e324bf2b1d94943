<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptFeeModify - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptFeeModify - Index</h2>

<div id="search">
<!-- BsListData reads V_OP_BILL as B: the condition names its columns so -->
<label>B.ETD &gt;= <input name="B.ETD" data-op="&gt;=" /></label>
<label>B.ETD &lt;= <input name="B.ETD" data-op="&lt;=" /></label>
<label>B.CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<label>B.MBLNO <input name="B.MBLNO" /></label>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_BsListData"><legend>BsListData</legend><label>printstr <input name="printstr" /></label> <button type="button" onclick="act_BsListData()">BsListData</button></fieldset>
<span id="p_GetFeeModify"><button type="button" onclick="act_GetFeeModify()">GetFeeModify (the approved changes of the bills chosen in BsListData's list)</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof (a.Data || a.data) === "string") View.say(a.Data || a.data); else View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_BsListData() { var f = View.read("p_BsListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("BsListData") %>', f, shown); }
function act_GetFeeModify() { var rows = View.need("res"); if (!rows) return; var f = View.read("p_GetFeeModify"); f.condition = "ch_fee_modify.BSNO in (" + View.cols(rows, "BSNO", true) + ")"; View.post('<%= Url.Action("GetFeeModify") %>', f, shown); }
</script>
</asp:Content>
