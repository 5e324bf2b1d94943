<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_lock - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>费用锁定 (Chfee_lock - Index)</h2>
<div id="search">
<label>type <select id="q_type"><option value="BS"<%= Request["type"] == "FEE" ? "" : " selected" %>>BS 业务锁定的范围</option><option value="FEE"<%= Request["type"] == "FEE" ? " selected" : "" %>>FEE 费用锁定的范围</option></select></label>
<label>BSNO <input name="B.BSNO" /></label>
<label>MBLNO <input name="B.MBLNO" /></label>
<label>CUSTNO <input name="B.CUSTNO" /></label>
<label>CUSTOMERNAME <input name="B.CUSTOMERNAME" /></label>
<label>printstr <input id="q_printstr" value="<%: Request["printstr"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_lock.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Chfee_lockDetail") %>'">Chfee_lockDetail</button>
<button type="button" onclick="location.href = '<%= Url.Action("FeeLockIndex") %>'">FeeLockIndex</button>
</div>
<div id="acts">
<div><label>type <select id="a_SelLock_type"><option value="2">2 业务锁定 (BSSTATUS)</option><option value="1">1 费用锁定 (FEESTATUS)</option></select></label> <button type="button" onclick="SelLock()">SelLock 提单锁定</button></div>
<div><label>AccDate <input id="a_SelDownMonth_AccDate" value="" /></label> <button type="button" onclick="SelDownMonth()">SelDownMonth 批量修改业务月份</button></div>
<div><label>type <select id="a_SelLockBsNo_type"><option value="2">2 业务锁定 (BSSTATUS)</option><option value="1">1 费用锁定 (FEESTATUS)</option></select></label> <label>oplb <input id="a_SelLockBsNo_oplb" value="" /></label> <button type="button" onclick="SelLockBsNo()">SelLockBsNo 锁定选中单票提单</button></div>
<div><label>type <select id="a_AllLock_type"><option value="2">2 业务锁定 (BSSTATUS)</option><option value="1">1 费用锁定 (FEESTATUS)</option></select></label> <button type="button" onclick="AllLock()">AllLock 锁定全部提单</button></div>
<div><label>type <select id="a_SelUnLock_type"><option value="2">2 业务锁定 (BSSTATUS)</option><option value="1">1 费用锁定 (FEESTATUS)</option></select></label> <button type="button" onclick="SelUnLock()">SelUnLock 撤销锁定选中提单</button></div>
<div><label>type <select id="a_SelUnLockBsNo_type"><option value="2">2 业务锁定 (BSSTATUS)</option><option value="1">1 费用锁定 (FEESTATUS)</option></select></label> <label>oplb <input id="a_SelUnLockBsNo_oplb" value="" /></label> <button type="button" onclick="SelUnLockBsNo()">SelUnLockBsNo 撤销锁定选中单票提单</button></div>
<div><label>type <select id="a_AllUnLock_type"><option value="2">2 业务锁定 (BSSTATUS)</option><option value="1">1 费用锁定 (FEESTATUS)</option></select></label> <button type="button" onclick="AllUnLock()">AllUnLock 撤销锁定全部提单</button></div>
<div><label>type <select id="a_isAllUnLock_type"><option value="2">2 业务锁定 (BSSTATUS)</option><option value="1">1 费用锁定 (FEESTATUS)</option></select></label> <button type="button" onclick="isAllUnLock()">isAllUnLock</button></div>
<div> <button type="button" onclick="isSelUnLock()">isSelUnLock</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("BsListData") %>', { start: 0, limit: 100, condition: View.condition("search") || "1=1", sort: "", type: View.val("q_type"), printstr: View.val("q_printstr") }); }
function SelLock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("SelLock") %>', { data: JSON.stringify(rows), type: View.val("a_SelLock_type", View.chosen(View.last || "grid")[0], "type") });
}
function SelDownMonth() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("SelDownMonth") %>', { data: JSON.stringify(rows), AccDate: View.val("a_SelDownMonth_AccDate", View.chosen(View.last || "grid")[0], "AccDate") });
}
function SelLockBsNo() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("SelLockBsNo") %>', { bsno: View.col(rows[0], "bsno"), type: View.val("a_SelLockBsNo_type", View.chosen(View.last || "grid")[0], "type"), oplb: View.val("a_SelLockBsNo_oplb", View.chosen(View.last || "grid")[0], "oplb") });
}
function AllLock() {
    View.post('<%= Url.Action("AllLock") %>', { billsql: View.condition("search"), type: View.val("a_AllLock_type", View.chosen(View.last || "grid")[0], "type") }, function (r) { if (r.Success || r.success) query(); });
}
function SelUnLock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("SelUnLock") %>', { data: JSON.stringify(rows), type: View.val("a_SelUnLock_type", View.chosen(View.last || "grid")[0], "type") });
}
function SelUnLockBsNo() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("SelUnLockBsNo") %>', { bsno: View.col(rows[0], "bsno"), type: View.val("a_SelUnLockBsNo_type", View.chosen(View.last || "grid")[0], "type"), oplb: View.val("a_SelUnLockBsNo_oplb", View.chosen(View.last || "grid")[0], "oplb") });
}
function AllUnLock() {
    View.post('<%= Url.Action("AllUnLock") %>', { billsql: View.condition("search"), type: View.val("a_AllUnLock_type", View.chosen(View.last || "grid")[0], "type") }, function (r) { if (r.Success || r.success) query(); });
}
function isAllUnLock() {
    View.load("result", '<%= Url.Action("isAllUnLock") %>', { billsql: View.condition("search"), type: View.val("a_isAllUnLock_type", View.chosen(View.last || "grid")[0], "type") });
}
function isSelUnLock() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("isSelUnLock") %>', { strGids: View.cols(rows, "BSNO") });
}
query();
</script>
</asp:Content>
