<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwSofp - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwSofp - Index</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="search">
<label>TEMPLATE <input name="TEMPLATE" /></label>
<label>ACCDATE <input name="ACCDATE" /></label>
<label>LINENUM <input name="LINENUM" /></label>
</div><div id="qargs">
<label>TEMPLATE <input name="TEMPLATE" value="<%: Request["TEMPLATE"] ?? "" %>" /></label>
<label>ACCDATE <input name="ACCDATE" value="<%: Request["ACCDATE"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>'">Edit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetDataListStr"><legend>GetDataListStr</legend><label>TEMPLATE <input name="TEMPLATE" /></label> <label>ACCDATE <input name="ACCDATE" /></label> <button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></fieldset>
<fieldset id="p_GetDataListSQL"><legend>GetDataListSQL</legend><label>TEMPLATE <input name="TEMPLATE" /></label> <label>ACCDATE <input name="ACCDATE" /></label> <button type="button" onclick="act_GetDataListSQL()">GetDataListSQL</button></fieldset>
<fieldset id="p_GetDetailList"><legend>GetDetailList</legend><label>ACCDATE <input name="ACCDATE" /></label> <button type="button" onclick="act_GetDetailList()">GetDetailList</button></fieldset>
<fieldset id="p_SaveEdit"><legend>SaveEdit</legend><label>LINKGID <input name="LINKGID" /></label> <label>LINKNUM <input name="LINKNUM" /></label> <label>ACCDATE <input name="ACCDATE" /></label> <button type="button" onclick="act_SaveEdit()">SaveEdit</button></fieldset>
<span id="p_DeleteDetail"><button type="button" onclick="act_DeleteDetail()">DeleteDetail</button></span>
<fieldset id="p_GetRecount"><legend>GetRecount</legend><label>TEMPLATE <input name="TEMPLATE" /></label> <label>ACCDATE <input name="ACCDATE" /></label> <button type="button" onclick="act_GetRecount()">GetRecount</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { }
function act_GetDataListStr() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetDataListStr"); if (!f.TEMPLATE) f.TEMPLATE = rows[0].TEMPLATE; if (!f.ACCDATE) f.ACCDATE = rows[0].ACCDATE; View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_GetDataListSQL() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetDataListSQL"); if (!f.TEMPLATE) f.TEMPLATE = rows[0].TEMPLATE; if (!f.ACCDATE) f.ACCDATE = rows[0].ACCDATE; View.post('<%= Url.Action("GetDataListSQL") %>', f, shown); }
function act_GetDetailList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetDetailList"); if (!f.ACCDATE) f.ACCDATE = rows[0].ACCDATE; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDetailList") %>', f, shown); }
function act_SaveEdit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveEdit"); f.data = JSON.stringify(rows[0]); if (!f.ACCDATE) f.ACCDATE = rows[0].ACCDATE; View.post('<%= Url.Action("SaveEdit") %>', f, query); }
function act_DeleteDetail() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteDetail?")) return; var f = View.read("p_DeleteDetail"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteDetail") %>', f, query); }
function act_GetRecount() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetRecount"); if (!f.TEMPLATE) f.TEMPLATE = rows[0].TEMPLATE; if (!f.ACCDATE) f.ACCDATE = rows[0].ACCDATE; View.post('<%= Url.Action("GetRecount") %>', f, shown); }
query();
</script>
</asp:Content>
