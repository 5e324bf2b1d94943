<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsChDui - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsChDui - Index</h2>

<div id="search">
<label>CUSTNAME <input name="CUSTNAME" /></label>
<label>DUIDATE <input name="DUIDATE" /></label>
<label>DM_ID <input name="DM_ID" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<fieldset id="p_GetBLListData"><legend>GetBLListData</legend><label>duicondition <input name="duicondition" /></label> <label>isdebit <input name="isdebit" /></label> <button type="button" onclick="act_GetBLListData()">GetBLListData</button></fieldset>
<fieldset id="p_GetAddBillList"><legend>GetAddBillList</legend><label>duicondition <input name="duicondition" /></label> <label>isdebit <input name="isdebit" /></label> <button type="button" onclick="act_GetAddBillList()">GetAddBillList</button></fieldset>
<fieldset id="p_GetFeeDetailList"><legend>GetFeeDetailList</legend><label>isdebit <input name="isdebit" /></label> <button type="button" onclick="act_GetFeeDetailList()">GetFeeDetailList</button></fieldset>
<fieldset id="p_GetSelectSum"><legend>GetSelectSum</legend><label>duino <input name="duino" /></label> <label>duistr <input name="duistr" /></label> <label>feesql <input name="feesql" /></label> <button type="button" onclick="act_GetSelectSum()">GetSelectSum</button></fieldset>
<fieldset id="p_Delete"><legend>Delete</legend><label>duino <input name="duino" /></label> <label>feesql (its fees: all) <input name="feesql" value="1=1" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
<span id="p_GetPrintStr"><button type="button" onclick="act_GetPrintStr()">GetPrintStr</button></span>
<span id="p_GetNoTaxPrintStr"><button type="button" onclick="act_GetNoTaxPrintStr()">GetNoTaxPrintStr</button></span>
<fieldset id="p_Lock"><legend>Lock</legend><label>bill <input name="bill" /></label> <button type="button" onclick="act_Lock()">Lock</button></fieldset>
<fieldset id="p_LockList"><legend>LockList</legend><label>bills <input name="bills" /></label> <button type="button" onclick="act_LockList()">LockList</button></fieldset>
<fieldset id="p_UnLock"><legend>UnLock</legend><label>bill <input name="bill" /></label> <button type="button" onclick="act_UnLock()">UnLock</button></fieldset>
<fieldset id="p_UnLockList"><legend>UnLockList</legend><label>bills <input name="bills" /></label> <button type="button" onclick="act_UnLockList()">UnLockList</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("DUINO", row.DUINO); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetBLListData() { var f = View.read("p_GetBLListData"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetBLListData") %>', f, shown); }
function act_GetAddBillList() { var f = View.read("p_GetAddBillList"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetAddBillList") %>', f, shown); }
function act_GetFeeDetailList() { var f = View.read("p_GetFeeDetailList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetFeeDetailList") %>', f, shown); }
function act_GetSelectSum() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetSelectSum"); if (!f.duino) f.duino = rows[0].DUINO; View.post('<%= Url.Action("GetSelectSum") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); if (!f.duino) f.duino = rows[0].DUINO; f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_GetPrintStr() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetPrintStr"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("GetPrintStr") %>', f, shown); }
function act_GetNoTaxPrintStr() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetNoTaxPrintStr"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("GetNoTaxPrintStr") %>', f, shown); }
function act_Lock() { var f = View.read("p_Lock"); View.post('<%= Url.Action("Lock") %>', f, query); }
function act_LockList() { var f = View.read("p_LockList"); View.post('<%= Url.Action("LockList") %>', f, query); }
function act_UnLock() { var f = View.read("p_UnLock"); View.post('<%= Url.Action("UnLock") %>', f, query); }
function act_UnLockList() { var f = View.read("p_UnLockList"); View.post('<%= Url.Action("UnLockList") %>', f, query); }
query();
</script>
</asp:Content>
