<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelTruckFee - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>车辆费用 (ValreRelTruckFee - Index)</h2>
<div id="search">
<label>TruckNo <input name="TruckNo" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ValreRelTruckFee.xls')">导出</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetData()">GetData 获取数据，Condition : &quot;TrackNo = &#x27;&quot;+ TrackNo +&quot;&#x27;) And (FeeDate = &#x27;&quot;+ FeeDate +&quot;&#x27;&quot;</button></div>
<div> <button type="button" onclick="CreateTruckFee()">CreateTruckFee 保存：新增，编辑（传入Json参数）</button></div>
<div> <button type="button" onclick="DeleteTruckFee()">DeleteTruckFee 删除(传入Ture的数据)</button></div>
<div> <button type="button" onclick="SaveTruckFee()">SaveTruckFee 修改(传入Ture的数据)</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
function query() { View.load("grid", '<%= Url.Action("GetDataList") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function GetData() {
    View.load("result", '<%= Url.Action("GetData") %>', { condition: View.condition("search") });
}
function CreateTruckFee() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("CreateTruckFee") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function DeleteTruckFee() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("DeleteTruckFee?")) return;
    View.post('<%= Url.Action("DeleteTruckFee") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function SaveTruckFee() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveTruckFee") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
