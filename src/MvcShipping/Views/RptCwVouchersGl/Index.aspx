<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwVouchersGl - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwVouchersGl - Index</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="search">
<label>VKNO <input name="VKNO" data-op="=" /></label>
<label>ACCDATE (yyyy-MM) <input name="ACCDATE" data-op="=" /></label>
</div><div id="qargs">
<label>strCbZKM <select name="strCbZKM"><option value=" or ACCID&lt;&gt;''">全部科目</option><option value=" or PACCGID in ('ZC','FZ','GT','QY','CB','SY')">一级科目</option><option value="">合计</option></select></label>
<label>VOUDATEbgn (yyyy-MM-dd) <input name="VOUDATEbgn" value="<%: Request["VOUDATEbgn"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
<fieldset id="p_GetDataSumList"><legend>GetDataSumList</legend><button type="button" onclick="act_GetDataSumList()">GetDataSumList</button></fieldset>
<fieldset id="p_getlbTitle"><legend>getlbTitle</legend><button type="button" onclick="act_getlbTitle()">getlbTitle</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { if (typeof a.Data === "string") View.say(a.Data); View.table("res", View.found(a)); }
function query() { var f = View.all("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetDataListStr() { var f = View.all("qargs"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataSumList() { var f = View.all("qargs"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataSumList") %>', f, shown); }
function act_getlbTitle() { var f = View.all("qargs"); f.condition = View.condition("search"); View.post('<%= Url.Action("getlbTitle") %>', f, shown); }
// the summary's first day: the books' month (GetData answers its first and last day)
View.post('<%= Url.Action("GetData") %>', {}, function (a) { var b = document.querySelector('#qargs input[name=VOUDATEbgn]'); if (!b.value) b.value = String(a.Data || "").split("，")[0]; query(); });
</script>
</asp:Content>
