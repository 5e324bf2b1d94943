<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelTruckFee - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车辆费用 (ValreRelTruckFee - Index)</h2>
<div id="search">
<label>TruckNo <input name="TruckNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRelTruckFee.xls')">导出</button>
</div>
<table id="fields"></table>
<button type="button" onclick="pick_TruckNo()">选择 TruckNo</button>
<div id="acts">
<div> <button type="button" onclick="GetData()">GetData 获取数据 (TruckNo, FeeDate)</button></div>
<div> <button type="button" onclick="CreateTruckFee()">CreateTruckFee 新增</button></div>
<div> <button type="button" onclick="DeleteTruckFee()">DeleteTruckFee 删除</button></div>
<div> <button type="button" onclick="SaveTruckFee()">SaveTruckFee 修改</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
var loaded = null;
View.form("fields", ["TruckNo", "FeeDate", "FeeName", "Amount", "Remark"]);
document.getElementById("grid").onopen = function (row) { loaded = row; View.fill("fields", row); };
function pick_TruckNo() { View.picker("TruckNo", '<%= Url.Action("GetTruckNoList", "ValreRelPc") %>', { condition: "" }); }
function GetData() {
    var d = View.read("fields");
    View.load("result", '<%= Url.Action("GetData") %>', { condition: View.key("TruckNo", d.TruckNo) + " and " + View.key("FeeDate", d.FeeDate) });
}
function CreateTruckFee() {
    View.post('<%= Url.Action("CreateTruckFee") %>', { data: JSON.stringify(View.read("fields")) }, function (r) { if (r.Success || r.success) { loaded = r.Data || r.data; query(); } });
}
function DeleteTruckFee() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteTruckFee?")) return;
    View.post('<%= Url.Action("DeleteTruckFee") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function SaveTruckFee() {
    if (!loaded) { alert("请选择记录"); return; }
    View.post('<%= Url.Action("SaveTruckFee") %>', { data: JSON.stringify(View.read("fields", loaded)) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
