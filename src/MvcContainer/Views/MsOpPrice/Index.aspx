<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpPrice - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>箱价格 (MsOpPrice - Index)</h2>
<div id="search">
<label>PRICETYPE <input name="PRICETYPE" /></label>
<label>LINE <input name="LINE" /></label>
<label>COUNTRY <input name="COUNTRY" /></label>
<label>pricetype <input id="q_pricetype" value="<%: Request["pricetype"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsOpPrice.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("AddIndex") %>'">AddIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("AgentEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="location.href = '<%= Url.Action("AgentIndex") %>'">AgentIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("AuditYardIndex") %>'">AuditYardIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("HistryFeeAgentIndex") %>'">HistryFeeAgentIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("HistryFeeIndex") %>'">HistryFeeIndex</button>
<button type="button" onclick="location.href = '<%= Url.Action("HistryFeeYardIndex") %>'">HistryFeeYardIndex</button>
<button type="button" onclick="openView('<%= Url.Action("PiLiangFeeEdit") %>')">PiLiangFeeEdit</button>
<button type="button" onclick="openView('<%= Url.Action("SeaeEdit") %>')">SeaeEdit</button>
<button type="button" onclick="openView('<%= Url.Action("YardEdit") %>')">YardEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("YardIndex") %>'">YardIndex</button>
<button type="button" onclick="openView('<%= Url.Action("ZenmerioEdit") %>')">ZenmerioEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("ZenmerioIndex") %>'">ZenmerioIndex</button>
</div>
<div id="acts">
<div> <button type="button" onclick="AuditBackFee()">AuditBackFee</button></div>
<div> <button type="button" onclick="AuditFee()">AuditFee</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="DeletePriceItems()">DeletePriceItems</button></div>
<div><label>pricetype <input id="a_GetDataListStr_pricetype" value="" /></label> <button type="button" onclick="GetDataListStr()">GetDataListStr</button></div>
<div><label>pricetype <input id="a_GetListData_pricetype" value="" /></label> <label>printstr <input id="a_GetListData_printstr" value="false" /></label> <button type="button" onclick="GetListData()">GetListData</button></div>
<div> <button type="button" onclick="GetPriceItemsList()">GetPriceItemsList</button></div>
<div> <button type="button" onclick="GetUNITLIST()">GetUNITLIST</button></div>
<div> <button type="button" onclick="GetWXFEELIST()">GetWXFEELIST</button></div>
<div> <button type="button" onclick="SubmitAudit()">SubmitAudit</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query(said) { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search"), pricetype: View.val("q_pricetype") }, function () { if (said) View.say(said); }); }
function openRow(row) { location.href = '<%= Url.Action("AgentEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function AuditBackFee() {
    View.post('<%= Url.Action("AuditBackFee") %>', { data: JSON.stringify(View.chosen("result")) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function AuditFee() {
    View.post('<%= Url.Action("AuditFee") %>', { data: JSON.stringify(View.chosen("result")) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function Delete() {
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(View.chosen("grid")) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function DeletePriceItems() {
    if (!confirm("DeletePriceItems?")) return;
    View.post('<%= Url.Action("DeletePriceItems") %>', { data: JSON.stringify(View.chosen("result")) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function GetDataListStr() {
    View.load("result", '<%= Url.Action("GetDataListStr") %>', { sort: "", condition: View.condition("search"), pricetype: View.val("a_GetDataListStr_pricetype", View.chosen(View.last || "grid")[0], "pricetype") });
}
function GetListData() {
    View.load("result", '<%= Url.Action("GetListData") %>', { start: 0, limit: 100, pricetype: View.val("a_GetListData_pricetype", View.chosen(View.last || "grid")[0], "pricetype"), condition: View.condition("search") || "1=1", sort: "", printstr: View.val("a_GetListData_printstr", View.chosen(View.last || "grid")[0], "printstr") });
}
function GetPriceItemsList() {
    var rows = View.need("grid"); if (!rows) return;   // the chosen price's items (the rows that the audits and DeletePriceItems take)
    View.load("result", '<%= Url.Action("GetPriceItemsList") %>', { condition: View.key("LINKGID", View.col(rows[0], "GID")), sort: "" });
}
function GetUNITLIST() {
    View.load("result", '<%= Url.Action("GetUNITLIST") %>', { condition: View.condition("search") });
}
function GetWXFEELIST() {
    View.load("result", '<%= Url.Action("GetWXFEELIST") %>', { condition: View.condition("search") });
}
function SubmitAudit() {
    View.post('<%= Url.Action("SubmitAudit") %>', { feebody: JSON.stringify(View.chosen("result")) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
query();
</script>
</asp:Content>
