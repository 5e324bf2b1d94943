<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_lock - FeeLockIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>业务锁定 (Chfee_lock - FeeLockIndex)</h2>
<div id="search">
<label>BSNO <input name="B.BSNO" /></label>
<label>MBLNO <input name="B.MBLNO" /></label>
<label>CUSTNO <input name="B.CUSTNO" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_lock.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Chfee_lockDetail") %>'">Chfee_lockDetail</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">Index</button>
</div>
<div id="acts">
<div><label>isAccDate <select id="a_SelFeeLock_isAccDate"><option value="0">0 不改会计期间</option><option value="1">1 同时改会计期间为 AccDate</option></select></label> <label>AccDate <input id="a_SelFeeLock_AccDate" value="" /></label> <button type="button" onclick="SelFeeLock()">SelFeeLock 费用锁定选中提单</button></div>
<div><label>isAccDate <select id="a_SelFeeLockBsNo_isAccDate"><option value="0">0 不改会计期间</option><option value="1">1 同时改会计期间为 AccDate</option></select></label> <label>AccDate <input id="a_SelFeeLockBsNo_AccDate" value="" /></label> <label>oplb <input id="a_SelFeeLockBsNo_oplb" value="" /></label> <button type="button" onclick="SelFeeLockBsNo()">SelFeeLockBsNo 费用锁定选中单票提单</button></div>
<div><label>isAccDate <select id="a_onFeeLockAll_isAccDate"><option value="0">0 不改会计期间</option><option value="1">1 同时改会计期间为 AccDate</option></select></label> <label>AccDate <input id="a_onFeeLockAll_AccDate" value="" /></label> <button type="button" onclick="onFeeLockAll()">onFeeLockAll 费用锁定锁定全部</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("BsListData") %>', { start: 0, limit: 100, condition: View.condition("search") || "1=1", sort: "", type: "FEE", printstr: "" }); }
function SelFeeLock() {
    var rows = View.need("grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("SelFeeLock") %>', { data: JSON.stringify(rows), isAccDate: View.val("a_SelFeeLock_isAccDate"), AccDate: View.val("a_SelFeeLock_AccDate") });
}
function SelFeeLockBsNo() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("SelFeeLockBsNo") %>', { bsno: View.col(rows[0], "bsno"), isAccDate: View.val("a_SelFeeLockBsNo_isAccDate", View.chosen(View.last || "grid")[0], "isAccDate"), AccDate: View.val("a_SelFeeLockBsNo_AccDate", View.chosen(View.last || "grid")[0], "AccDate"), oplb: View.val("a_SelFeeLockBsNo_oplb", View.chosen(View.last || "grid")[0], "oplb") });
}
function onFeeLockAll() {
    View.post('<%= Url.Action("onFeeLockAll") %>', { billsql: View.condition("search"), isAccDate: View.val("a_onFeeLockAll_isAccDate", View.chosen(View.last || "grid")[0], "isAccDate"), AccDate: View.val("a_onFeeLockAll_AccDate", View.chosen(View.last || "grid")[0], "AccDate") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
