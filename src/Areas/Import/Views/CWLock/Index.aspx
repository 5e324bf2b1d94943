<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="CWLock - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>财务锁定 (CWLock - Index)</h2>
<div id="search">
<label>ContractNo <input name="M.ContractNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'CWLock.xls')">导出</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><button type="button" onclick="CWStart()">CWStart 财务开始</button></div>
<div><label>NewMainstate <input id="a_SetStatus_NewMainstate" value="7" /></label> <button type="button" onclick="SetStatus()">SetStatus</button></div>
</div>
<table id="grid" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
// the contracts in the finance states (5, 6), as the screen lists them
function query() { var c = View.condition("search"); View.load("grid", '<%= Url.Action("GetDataList", "GARTADOR") %>', { start: 0, limit: 100, sort: "", condition: "M.Mainstate in (5,6)" + (c ? " and " + c : "") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("M.ContractNo", View.col(row, "ContractNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function CWStart() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("CWStart", "GARTADOR") %>', { ContractNo: View.col(rows[0], "ContractNo") }, function (r) { View.say(r); query(); });
}
function SetStatus() {
    var rows = View.need("grid"); if (!rows) return;
    View.post('<%= Url.Action("SetStatus", "GARTADOR") %>', { ContractNo: View.col(rows[0], "ContractNo"), NewMainstate: View.val("a_SetStatus_NewMainstate") }, function (r) { View.say(r); query(); });
}
query();
</script>
</asp:Content>
