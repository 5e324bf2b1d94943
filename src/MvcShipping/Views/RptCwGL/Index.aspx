<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwGL - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwGL - Index</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="search">
<label>LINKGID (科目) <select name="LINKGID" id="q_LINKGID"></select></label>
</div><div id="qargs">
<label>ACCDATEbgn (yyyy-MM) <input name="ACCDATEbgn" value="<%: Request["ACCDATEbgn"] ?? "" %>" /></label>
<label>ACCDATEend (yyyy-MM) <input name="ACCDATEend" value="<%: Request["ACCDATEend"] ?? "" %>" /></label>
<label>strCbHSKM <input name="strCbHSKM" value="<%: Request["strCbHSKM"] ?? "" %>" /></label>
<label>strCURRENCY <input name="strCURRENCY" value="<%: Request["strCURRENCY"] ?? "RMB" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
<fieldset id="p_GetDataListSQL"><legend>GetDataListSQL</legend><button type="button" onclick="act_GetDataListSQL()">GetDataListSQL</button></fieldset>
<span id="p_GetCodeCurrencyList"><button type="button" onclick="act_GetCodeCurrencyList()">GetCodeCurrencyList</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
// the report's arguments, as its actions read them
function qa() { var f = View.months(View.all("qargs"), ["ACCDATEbgn", "ACCDATEend"]); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); return f; }
// the ledger's accounts (the chart of the books' year), one of which the report shows
View.post('<%= Url.Action("GetCwAccitemsGl", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, function (a) { var sel = document.getElementById("q_LINKGID"); View.found(a).forEach(function (r) { sel.add(new Option(r.ACCID + " " + r.ACCNAME, r.GID)); }); View.say(""); });
function query() { var f = qa(); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetDataListStr() { var f = qa(); delete f.start; delete f.limit; delete f.sort; View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataListSQL() { var f = qa(); delete f.start; delete f.limit; delete f.sort; View.post('<%= Url.Action("GetDataListSQL") %>', f, shown); }
function act_GetCodeCurrencyList() { var f = View.read("p_GetCodeCurrencyList"); View.post('<%= Url.Action("GetCodeCurrencyList") %>', f, shown); }
View.booksMonth("qargs", ["ACCDATEbgn"], query);
</script>
</asp:Content>
