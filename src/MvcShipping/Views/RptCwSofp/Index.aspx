<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="RptCwSofp - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>RptCwSofp - Index</h2>

<p>财务账套启用前本页查询会出错: 请先在 <a href="<%= Url.Action("Index", "MsCwDesignStartusing") %>">账套启用 (MsCwDesignStartusing)</a> 中启用 (The books must be started first, on MsCwDesignStartusing, before this report answers.)</p>
<div id="qargs">
<label>TEMPLATE <input name="TEMPLATE" value="<%: Request["TEMPLATE"] ?? "资产负债表" %>" /></label>
<label>ACCDATE (yyyy-MM) <input name="ACCDATE" value="<%: Request["ACCDATE"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="act('<%= Url.Action("GetRecount") %>', query)">GetRecount (重新计算)</button>
<button type="button" onclick="act('<%= Url.Action("GetDataListStr") %>')">GetDataListStr</button>
<button type="button" onclick="act('<%= Url.Action("GetDataListSQL") %>')">GetDataListSQL</button>
<button type="button" onclick="edit('LINENUM1')">Edit (左栏 LINENUM1 的科目)</button>
<button type="button" onclick="edit('LINENUM2')">Edit (右栏 LINENUM2 的科目)</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
function query() { var f = View.all("qargs"); f.start = 0; f.limit = 1000; f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
// the statement worked out again from the audited vouchers (a new month takes its lines from the template's last month of the year); the exports' SQL shown
function act(url, done) { View.post(url, View.all("qargs"), function (a) { var s = a.Data !== undefined ? a.Data : a.data !== undefined ? a.data : a.totalCount; if (typeof s === "string" && s !== "") View.say(s); if (done) done(); }); }
// a line's accounts (SaveEdit, GetDetailList, DeleteDetail) on Edit
function edit(side) { var rows = View.need("grid"); if (rows) location.href = '<%= Url.Action("Edit") %>?LINKGID=' + encodeURIComponent(rows[0].GID) + "&ACCDATE=" + encodeURIComponent(rows[0].ACCDATE) + (side ? "&LINKNUM=" + encodeURIComponent(rows[0][side]) : ""); }
View.booksMonth("qargs", ["ACCDATE"], query);
</script>
</asp:Content>
