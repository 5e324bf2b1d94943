<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpStatus - PiLiang" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>批量设置状态 (MsOpStatus - PiLiang)</h2>

<h3>海运出口业务 (MsOpSeae)</h3>
<div id="search">
<label>MBLNO <input name="MBLNO" /></label>
<label>CUSTNO <input name="CUSTNO" /></label>
<label>CUSTOMERNAME <input name="CUSTOMERNAME" /></label>
<button type="button" onclick="bills()">查询</button>
</div>
<p>选择业务 (Ctrl 加选)，填入状态行，按 批量保存：每票业务各加上这些状态。</p>
<table id="bills" border="1"></table>
<h3>状态</h3>
<div id="statuses"></div>
<button type="button" onclick="save()">批量保存 (PiliangSave)</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>所选业务的状态</h3>
<table id="saved" border="1"></table>
<script type="text/javascript">
// PiliangSave(bill, body): each chosen bill (its BSNO) gets every status row; the rows are listed again from op_status by the bills.
View.subList("statuses", "st", ["STATUS", "ISCOMP", "COMPTIME", "COMPOP", "ORDNO", "REMARK", "STATUS_OPSEAE"]);
function bills() { View.fetch('<%= Url.Action("GetDataList", "MsOpSeae") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search"), load: "" }, function (a) { View.table("bills", View.found(a).map(function (r) { return { BSNO: r.BSNO, CUSTNO: r.CUSTNO, MBLNO: r.MBLNO, CUSTOMERNAME: r.CUSTOMERNAME, VESSEL: r.VESSEL, ETD: r.ETD }; })); }); }
function shown(list) { if (list.length) View.load("saved", '<%= Url.Action("GetListData") %>', { start: 0, limit: 1000, sort: "", condition: "BSNO in (" + View.cols(list, "BSNO", true) + ")" }); }
function save() {
    var list = View.need("bills"); if (!list) return;
    var rows = View.rowsOf("st"); if (!rows.length) { alert("请填入状态"); return; }
    View.post('<%= Url.Action("PiliangSave") %>', { bill: JSON.stringify(list.map(function (r) { return { BSNO: r.BSNO }; })), body: JSON.stringify(rows) }, function (r) { if (r.Success) { View.table("st", []); shown(list); } });
}
document.getElementById("bills").addEventListener("click", function () { shown(View.chosen("bills")); });
bills();
</script>
</asp:Content>
