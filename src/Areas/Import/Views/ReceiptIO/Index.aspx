<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ReceiptIO - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>单证收发 (ReceiptIO - Index)</h2>
<div id="search">
<label>TRANCNO <input name="TRANCNO" /></label>
<label>CORPID <input name="CORPID" /></label>
<label>DEPTGID <input name="DEPTGID" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ReceiptIO.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="acts">
<div><label>USERID <input id="f_USERID" value="" /></label> <button type="button" onclick="Delete()">Delete 删除</button></div>
<div> <button type="button" onclick="GetRemark()">GetRemark 获得费账备注</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
View.choice("USERID", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "GID", "CodeAndName");   // the user, chosen from the users' list
function query(said) { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function () { if (said) View.say(said); }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]), USERID: View.val("f_USERID", View.chosen(View.last || "grid")[0], "USERID") }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function GetRemark() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetRemark") %>', { BSNO: View.col(rows[0], "BSNO") });
}
query();
</script>
</asp:Content>
