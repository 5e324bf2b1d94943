<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Foreignsettlement - RecvIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>外币收费结算 (Chfee_Foreignsettlement - RecvIndex)</h2>
<div id="search">
<label>BILLNO <input name="BILLNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<label>BILLSTATUS <input name="BILLSTATUS" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Chfee_Foreignsettlement.xls')">导出</button>
<button type="button" onclick="openView('<%= Url.Action("RecvAppEdit") %>')">RecvAppEdit</button>
<button type="button" onclick="openView('<%= Url.Action("RecvBLEdit") %>')">RecvBLEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("RecvEdit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("RecvInvEdit") %>')">RecvInvEdit</button>
<button type="button" onclick="openView('<%= Url.Action("SettementView") %>')">SettementView</button>
</div>
<div id="acts">
<div><label>settlemode <input id="a_DeleteRecv_settlemode" value="0" /></label> <button type="button" onclick="DeleteRecv()">DeleteRecv 删除账单</button></div>
<div> <button type="button" onclick="GetRecvDCList()">GetRecvDCList 取得应收单汇总表头数据</button></div>
<div> <button type="button" onclick="GetRecvInvList()">GetRecvInvList</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") + (View.condition("search") ? " and " : "") + "BILLTYPE=1", billtype: 1 }); }   // the settlements that RecvEdit opens
function openRow(row) { location.href = '<%= Url.Action("RecvEdit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function DeleteRecv() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteRecv?")) return;
    View.post('<%= Url.Action("DeleteRecv") %>', { data: JSON.stringify(rows[0]), settlemode: View.val("a_DeleteRecv_settlemode", View.chosen(View.last || "grid")[0], "settlemode") }, function (r) { if (r.Success || r.success) query(); });
}
function GetRecvDCList() {
    View.load("result", '<%= Url.Action("GetRecvDCList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetRecvInvList() {
    View.load("result", '<%= Url.Action("GetRecvInvList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
query();
</script>
</asp:Content>
