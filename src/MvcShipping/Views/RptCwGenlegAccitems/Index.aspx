<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwGenlegAccitems - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwGenlegAccitems - Index</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="search">
<label>YEAR <input name="YEAR" /></label>
<label>MONTH <input name="MONTH" /></label>
<label>LINKGID <input name="LINKGID" /></label>
</div><div id="qargs">
<label>ACCDATEbgn (yyyy-MM) <input name="ACCDATEbgn" value="<%: Request["ACCDATEbgn"] ?? "" %>" /></label>
<label>ACCDATEend (yyyy-MM) <input name="ACCDATEend" value="<%: Request["ACCDATEend"] ?? "" %>" /></label>
<label>strCbHSKM <input name="strCbHSKM" value="<%: Request["strCbHSKM"] ?? "" %>" /></label>
<label>strCURRENCY <input name="strCURRENCY" value="<%: Request["strCURRENCY"] ?? "RMB" %>" /></label>
<label>strCbJZFS <input name="strCbJZFS" value="<%: Request["strCbJZFS"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
// the report's arguments, as its actions read them
function qa() { var f = View.months(View.all("qargs"), ["ACCDATEbgn", "ACCDATEend"]); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); return f; }
function query() { var f = qa(); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataListStr() { var f = qa(); delete f.start; delete f.limit; delete f.sort; View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
View.booksMonth("qargs", ["ACCDATEbgn"], query);
</script>
</asp:Content>
