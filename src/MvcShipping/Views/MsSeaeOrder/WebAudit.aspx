<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsSeaeOrder - WebAudit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsSeaeOrder - WebAudit</h2>
<%-- The web bookings (GetWebDataList; their status chosen from GetOrderStatus): the chosen ones accepted as sea export bills
     (AuditWebOrder, under the month, operator and customer service given) or refused with a reason (AuditBackWebOrder); the chosen one
     opened as its booking (WebEdit) or as the bill the customer sent (WebBillEdit). --%>
<div id="search">
<label>B.MBLNO <input name="B.MBLNO" /></label>
<label>B.BSSTATUS <select name="B.BSSTATUS" id="status"><option value=""></option></select></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="open_('<%= Url.Action("WebEdit") %>')">订舱 (WebEdit)</button>
<button type="button" onclick="open_('<%= Url.Action("WebBillEdit") %>')">提单 (WebBillEdit)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
</div>
<table id="auditf"></table>
<button type="button" onclick="each('<%= Url.Action("AuditWebOrder") %>')">接受 (AuditWebOrder)</button>
<button type="button" onclick="each('<%= Url.Action("AuditBackWebOrder") %>')">拒绝 (AuditBackWebOrder)</button>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<script type="text/javascript">
View.form("auditf", ["ACCDATE", "OP", "CUSTSERVICE", "ORREASON"]);
View.billPicks("auditf");
View.booksMonth("auditf", ["ACCDATE"]);   // the books' month, which a new bill is dated in
View.post('<%= Url.Action("GetOrderStatus") %>', { condition: "" }, function (a) { var s = document.getElementById("status"); View.found(a).forEach(function (r) { s.options.add(new Option(r.STATUSSTR, r.STATUS_ID)); }); View.say(""); });
function query() { View.fetch('<%= Url.Action("GetWebDataList") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function open_(url, row) { var rows = row ? [row] : View.need("grid"); if (rows) location.href = url + "?condition=" + encodeURIComponent(View.key("BSNO", rows[0].BSNO)); }
document.getElementById("grid").onopen = function (row) { open_('<%= Url.Action("WebEdit") %>', row); };
function each(url) {
    var rows = View.need("grid"), a = View.read("auditf"); if (!rows) return;
    (function next(i) { if (i < rows.length) View.post(url, { data: JSON.stringify(rows[i]), accdate: a.ACCDATE || "", op: a.OP || "", custservice: a.CUSTSERVICE || "", orreason: a.ORREASON || "" }, function () { next(i + 1); }); else query(); })(0);
}
query();
</script>
</asp:Content>
