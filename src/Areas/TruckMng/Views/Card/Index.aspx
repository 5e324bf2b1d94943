<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Card - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>油卡管理 (Card - Index)</h2>
<div id="search">
<label>CARDNO <input name="CARDNO" /></label>
<label>OWNGID <input id="q_OWNGID" value="<%: Request["OWNGID"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'Card.xls')">导出</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><label>BILLNO <input id="a_DealCard_BILLNO" value="" /></label> <label>OWNID <input id="a_DealCard_OWNID" value="" /></label> <label>CARDTYPE <input id="a_DealCard_CARDTYPE" value="" /></label> <label>Operate <input id="a_DealCard_Operate" value="" /></label> <label>Innum <input id="a_DealCard_Innum" value="0" /></label> <label>Outnum <input id="a_DealCard_Outnum" value="0" /></label> <button type="button" onclick="DealCard()">DealCard</button></div>
<div> <button type="button" onclick="GetUseList()">GetUseList 获取使用记录</button></div>
<div> <button type="button" onclick="SearchCardUse()">SearchCardUse 查询卡使用记录</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { OWNGID: View.val("q_OWNGID") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&CARDGID=' + encodeURIComponent(View.col(row, "GID")) + '&OWNID=' + encodeURIComponent(View.col(row, "OWNGID")) + '&CARDTYPE=' + encodeURIComponent(View.col(row, "CARDTYPE")); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function DealCard() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("DealCard") %>', { BILLNO: View.val("a_DealCard_BILLNO"), OWNID: View.val("a_DealCard_OWNID", rows[0], "OWNGID"), CARDTYPE: View.val("a_DealCard_CARDTYPE", View.chosen(View.last || "grid")[0], "CARDTYPE"), Operate: View.val("a_DealCard_Operate", View.chosen(View.last || "grid")[0], "Operate"), Innum: View.val("a_DealCard_Innum", View.chosen(View.last || "grid")[0], "Innum"), Outnum: View.val("a_DealCard_Outnum", View.chosen(View.last || "grid")[0], "Outnum") }, function (r) { if (r.Success || r.success) query(); });
}
function GetUseList() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetUseList") %>', { CARDGID: (View.col(rows[0], "CARDGID") || View.col(rows[0], "GID")) });
}
function SearchCardUse() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("SearchCardUse") %>', { GID: View.col(rows[0], "GID") });
}
query();
</script>
</asp:Content>
