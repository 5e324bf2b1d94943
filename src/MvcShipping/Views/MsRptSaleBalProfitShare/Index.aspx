<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptSaleBalProfitShare - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptSaleBalProfitShare - Index</h2>

<div id="search">
</div><div id="qargs">
<label>stlcondition <input name="stlcondition" value="<%: Request["stlcondition"] ?? "" %>" /></label>
<label>isdrzero <input name="isdrzero" value="<%: Request["isdrzero"] ?? "false" %>" /></label>
<label>printstr <input name="printstr" value="<%: Request["printstr"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_BsListData"><legend>BsListData</legend><label>stlcondition <input name="stlcondition" /></label> <label>isdrzero <input name="isdrzero" value="false" /></label> <label>dcondition <input name="dcondition" /></label> <label>printstr <input name="printstr" /></label> <button type="button" onclick="act_BsListData()">BsListData</button></fieldset>
<span id="p_SetFee"><button type="button" onclick="act_SetFee()">SetFee</button></span>
<span id="p_CancelSetFee"><button type="button" onclick="act_CancelSetFee()">CancelSetFee</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof (a.Data || a.data) === "string") View.say(a.Data || a.data); else View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.fetch('<%= Url.Action("GetDataListStr") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_BsListData() { var f = View.read("p_BsListData"); f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; f.sortstr = ""; View.post('<%= Url.Action("BsListData") %>', f, shown); }
function act_SetFee() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SetFee"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("SetFee") %>', f, query); }
function act_CancelSetFee() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_CancelSetFee"); f.data = JSON.stringify(rows); View.post('<%= Url.Action("CancelSetFee") %>', f, query); }
query();
</script>
</asp:Content>
