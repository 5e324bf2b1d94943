<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptCustDrCr - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptCustDrCr - Index</h2>

<div id="search">
<!-- the lists read the customers' month balances (ch_custbalance) as F: the condition names its columns so -->
<label>F.YEAR <input name="F.YEAR" data-op="=" /></label>
<label>F.MONTH <input name="F.MONTH" data-op="=" /></label>
<label>F.CUSTOMERNAME <input name="F.CUSTOMERNAME" /></label>
<label>F.SALE <input name="F.SALE" /></label>
<label>F.CURRENCY <input name="F.CURRENCY" /></label>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_CustListData"><legend>CustListData</legend><label>groupfield (CUSTOMERNAME, SALE, BSSOURCE, OPLBNAME or SALEDEPT) <input name="groupfield" value="CUSTOMERNAME" /></label> <label>printstr <input name="printstr" /></label> <button type="button" onclick="act_CustListData()">CustListData</button></fieldset>
<span id="p_SumListData"><button type="button" onclick="act_SumListData()">SumListData</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof (a.Data || a.data) === "string") View.say(a.Data || a.data); else View.table("res", View.found(a)); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_CustListData() { var f = View.read("p_CustListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("CustListData") %>', f, shown); }
function act_SumListData() { var f = View.read("p_SumListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("SumListData") %>', f, shown); }
</script>
</asp:Content>
