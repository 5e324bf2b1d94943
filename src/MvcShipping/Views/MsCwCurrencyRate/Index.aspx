<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCwCurrencyRate - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsCwCurrencyRate - Index</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="search">
<label>LINKGID <input name="LINKGID" /></label>
<label>ACCDATE <input name="ACCDATE" /></label>
<label>BEGRATE <input name="BEGRATE" /></label>
</div><div id="qargs">
<label>currency <input id="f_currency" name="currency" value="<%: Request["currency"] ?? "" %>" /></label> <button type="button" onclick="View.picker('currency', '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { currency: 'CODENAME' })">选 currency</button>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetACCDATE"><button type="button" onclick="act_GetACCDATE()">GetACCDATE</button></span>
</div>
<table id="result" border="1"></table>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs");  View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)) + "&currency=" + encodeURIComponent(View.read("qargs").currency || ""); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetACCDATE() { var f = View.read("p_GetACCDATE"); View.post('<%= Url.Action("GetACCDATE") %>', f, shown); }
query();
</script>
</asp:Content>
