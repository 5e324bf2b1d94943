<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpLetter - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpLetter - Index</h2>

<div id="search">
<label>BSNO <input name="BSNO" /></label>
<label>HEAD_TO <input name="HEAD_TO" /></label>
<label>HEAD_ATTN <input name="HEAD_ATTN" /></label>
<button type="button" onclick="query()">查询</button>
</div>
<div id="views">
<button type="button" onclick="openView('PcLSEdit', '<%= Url.Action("PcLSEdit") %>')">PcLSEdit</button>
<button type="button" onclick="openView('YardEdit', '<%= Url.Action("YardEdit") %>')">YardEdit</button>
<button type="button" onclick="openView('TruckEdit', '<%= Url.Action("TruckEdit") %>')">TruckEdit</button>
<button type="button" onclick="openView('TruckView', '<%= Url.Action("TruckView") %>')">TruckView</button>
<button type="button" onclick="openView('TruckLSEdit', '<%= Url.Action("TruckLSEdit") %>')">TruckLSEdit</button>
<button type="button" onclick="openView('SurEdit', '<%= Url.Action("SurEdit") %>')">SurEdit</button>
<button type="button" onclick="openView('ChangeEdit', '<%= Url.Action("ChangeEdit") %>')">ChangeEdit</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetListData"><button type="button" onclick="act_GetListData()">GetListData</button></span>
<span id="p_GetData"><button type="button" onclick="act_GetData()">GetData</button></span>
<span id="p_GetYardData"><button type="button" onclick="act_GetYardData()">GetYardData</button></span>
<span id="p_GetTruckData"><button type="button" onclick="act_GetTruckData()">GetTruckData</button></span>
<span id="p_GetSurData"><button type="button" onclick="act_GetSurData()">GetSurData</button></span>
<span id="p_GetChangeData"><button type="button" onclick="act_GetChangeData()">GetChangeData</button></span>
<fieldset id="p_SaveYard"><legend>SaveYard</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveYard()">SaveYard</button></fieldset>
<fieldset id="p_SaveTruck"><legend>SaveTruck</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveTruck()">SaveTruck</button></fieldset>
<fieldset id="p_SaveBLTruck"><legend>SaveBLTruck</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveBLTruck()">SaveBLTruck</button></fieldset>
<fieldset id="p_SaveLSTruck"><legend>SaveLSTruck</legend><label>opstatus <input name="opstatus" /></label> <label>oplb <input name="oplb" /></label> <button type="button" onclick="act_SaveLSTruck()">SaveLSTruck</button></fieldset>
<fieldset id="p_SavePC"><legend>SavePC</legend><label>opstatus <input name="opstatus" /></label> <label>oplb <input name="oplb" /></label> <button type="button" onclick="act_SavePC()">SavePC</button></fieldset>
<fieldset id="p_SaveAirPC"><legend>SaveAirPC</legend><label>opstatus <input name="opstatus" /></label> <label>oplb <input name="oplb" /></label> <button type="button" onclick="act_SaveAirPC()">SaveAirPC</button></fieldset>
<fieldset id="p_SavePC_SH"><legend>SavePC_SH</legend><label>opstatus <input name="opstatus" /></label> <label>oplb <input name="oplb" /></label> <button type="button" onclick="act_SavePC_SH()">SavePC_SH</button></fieldset>
<fieldset id="p_SaveAirPC_SH"><legend>SaveAirPC_SH</legend><label>opstatus <input name="opstatus" /></label> <label>oplb <input name="oplb" /></label> <button type="button" onclick="act_SaveAirPC_SH()">SaveAirPC_SH</button></fieldset>
<fieldset id="p_SaveSur"><legend>SaveSur</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveSur()">SaveSur</button></fieldset>
<fieldset id="p_SaveChange"><legend>SaveChange</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveChange()">SaveChange</button></fieldset>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<span id="p_DeleteLS"><button type="button" onclick="act_DeleteLS()">DeleteLS</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function keyOf(row) { return View.key("LE_ID", row.LE_ID); }
// The letters listed on opening and by the search box (GetListData); a row is chosen for the views above.
function query() { View.fetch('<%= Url.Action("GetListData") %>', { start: 0, limit: 1000, sort: "", condition: View.condition("search") }, function (a) { View.table("grid", View.found(a)); }); }
function openRow(row) { }
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&le_id=" + encodeURIComponent(rows[0].LE_ID) : "?handle=add"); }
function act_GetListData() { var f = View.read("p_GetListData"); f.start = 0; f.limit = 1000; f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetListData") %>', f, shown); }
function act_GetData() { var f = View.read("p_GetData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetData") %>', f, shown); }
function act_GetYardData() { var f = View.read("p_GetYardData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetYardData") %>', f, shown); }
function act_GetTruckData() { var f = View.read("p_GetTruckData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetTruckData") %>', f, shown); }
function act_GetSurData() { var f = View.read("p_GetSurData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetSurData") %>', f, shown); }
function act_GetChangeData() { var f = View.read("p_GetChangeData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetChangeData") %>', f, shown); }
function act_SaveYard() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveYard"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveYard") %>', f, shown); }
function act_SaveTruck() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveTruck"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveTruck") %>', f, shown); }
function act_SaveBLTruck() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveBLTruck"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveBLTruck") %>', f, shown); }
function act_SaveLSTruck() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveLSTruck"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveLSTruck") %>', f, shown); }
function act_SavePC() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SavePC"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); f.bs = JSON.stringify(rows[0]); View.post('<%= Url.Action("SavePC") %>', f, shown); }
function act_SaveAirPC() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveAirPC"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); f.bs = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveAirPC") %>', f, shown); }
function act_SavePC_SH() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SavePC_SH"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); f.bs = JSON.stringify(rows[0]); View.post('<%= Url.Action("SavePC_SH") %>', f, shown); }
function act_SaveAirPC_SH() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveAirPC_SH"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); f.bs = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveAirPC_SH") %>', f, shown); }
function act_SaveSur() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveSur"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveSur") %>', f, shown); }
function act_SaveChange() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveChange"); f.data = JSON.stringify(rows[0]); f.body = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveChange") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, shown); }
function act_DeleteLS() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteLS?")) return; var f = View.read("p_DeleteLS"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteLS") %>', f, shown); }
query();
</script>
</asp:Content>
