<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsCodeMsds - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>危险品资料 (MsCodeMsds - Index)</h2>
<div id="search">
<label>GOODNAME <input name="GOODNAME" /></label>
<label>TRADEGOODSNAME <input name="TRADEGOODSNAME" /></label>
<label>CHEMICALGOODSNAME <input name="CHEMICALGOODSNAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'MsCodeMsds.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="openView('<%= Url.Action("MsdsView") %>')">MsdsView</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetDataListStr()">GetDataListStr 获取Str数据</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div> <button type="button" onclick="GetFactryList()">GetFactryList 获取Factry</button></div>
<div> <button type="button" onclick="GetFactryData()">GetFactryData 获取Factry信息(编辑界面使用)</button></div>
<div><button type="button" onclick="SaveFactry()">SaveFactry 保存Factry信息</button></div>
<div> <button type="button" onclick="GetRejectionList()">GetRejectionList 获取拒收信息</button></div>
<div><button type="button" onclick="SaveDetail()">SaveDetail 保存结构体</button></div>
<div> <button type="button" onclick="Deletefactry()">Deletefactry 删除制造商</button></div>
<div> <button type="button" onclick="DeleteRejection()">DeleteRejection 删除制造商</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query(said) { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }, function () { if (said) View.say(said); }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("GID", View.col(row, "GID"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function GetDataListStr() {
    View.post('<%= Url.Action("GetDataListStr") %>', { sort: "", condition: View.condition("search") }, function (r) { View.say(r.Str); });   // the list's query text
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function GetFactryList() {
    var rows = View.chosen("grid");   // the chosen MSDS's rows (by MSDSID), as Edit lists them
    View.load("result", '<%= Url.Action("GetFactryList") %>', { condition: rows.length ? View.key("MSDSID", View.col(rows[0], "GID")) : View.condition("search"), sort: "" });
}
function GetFactryData() {
    View.load("result", '<%= Url.Action("GetFactryData") %>', { handle: "edit", condition: View.condition("search") });
}
function SaveFactry() {
    var rows = View.need("result"); if (!rows || !View.need("grid")) return;   // the rows chosen in the answer, under the MSDS chosen in the list
    View.post('<%= Url.Action("SaveFactry") %>', { opstatus: "edit", data: JSON.stringify(rows[0]), MSDSID: View.col(View.chosen("grid")[0], "GID") }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function GetRejectionList() {
    var rows = View.chosen("grid");   // the chosen MSDS's rows (by MSDSID), as Edit lists them
    View.load("result", '<%= Url.Action("GetRejectionList") %>', { condition: rows.length ? View.key("MSDSID", View.col(rows[0], "GID")) : View.condition("search"), sort: "" });
}
function SaveDetail() {
    var rows = View.need("result"); if (!rows || !View.need("grid")) return;   // the rows chosen in the answer, under the MSDS chosen in the list
    View.post('<%= Url.Action("SaveDetail") %>', { body: JSON.stringify(rows), MSDSID: View.col(View.chosen("grid")[0], "GID") }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function Deletefactry() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Deletefactry?")) return;
    View.post('<%= Url.Action("Deletefactry") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
function DeleteRejection() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteRejection?")) return;
    View.post('<%= Url.Action("DeleteRejection") %>', { data: JSON.stringify(rows) }, function (r) { if (r.Success || r.success) query(r.Message || r.message); });
}
query();
</script>
</asp:Content>
