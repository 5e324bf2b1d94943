<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_recvprocess - EditIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>收费处理 (Chfee_recvprocess - EditIndex)</h2>
<div id="search">
<label>BILLNO <input name="cm.BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="cm.BILLSTATUS" /></label>
<label>VOUCHERNO <input name="VOUCHERNO" /></label>
<label>self <input id="q_self" value="<%: Request["self"] ?? "0" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_recvprocess.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="location.href = '<%= Url.Action("Audit") %>'">Audit</button>
<button type="button" onclick="location.href = '<%= Url.Action("Entry") %>'">Entry</button>
<button type="button" onclick="location.href = '<%= Url.Action("EntryIndex") %>'">EntryIndex</button>
</div>
<div id="acts">
<div><label>CUSTOMERNAME <input id="f_CUSTOMERNAME" value="" /></label> <label>SETTLEUSER <input id="f_SETTLEUSER" value="" /></label> <button type="button" onclick="SaveInfo()">SaveInfo</button></div>
<div> <button type="button" onclick="Delete()">Delete 删除账单</button></div>
<div><label>status <select id="a_UpdateStatus_status"><option>submit</option><option>cancelsubmit</option><option>Confirm</option><option>CancelConfirm</option><option>SubmitAudit</option><option>CancelSubmitAudit</option><option>Audit</option><option>CancelAudit</option></select></label> <button type="button" onclick="UpdateStatus()">UpdateStatus 更改账单确认状态</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), self: View.val("q_self") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function SaveInfo() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveInfo") %>', { BILLNO: View.col(rows[0], "BILLNO"), CUSTOMERNAME: View.val("f_CUSTOMERNAME", View.chosen(View.last || "grid")[0], "CUSTOMERNAME"), SETTLEUSER: View.val("f_SETTLEUSER", View.chosen(View.last || "grid")[0], "SETTLEUSER") }, function (r) { if (r.Success || r.success) query(); });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function UpdateStatus() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("UpdateStatus") %>', { bill: (View.col(rows[0], "bill") || View.col(rows[0], "BILLNO")), status: View.val("a_UpdateStatus_status", View.chosen(View.last || "grid")[0], "status") }, function (r) { if (r.Success || r.success) query(); });
}
View.choice("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "CustName", "CodeAndName");
View.choice("SETTLEUSER", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "GID", "CodeAndName");
query();
</script>
</asp:Content>
