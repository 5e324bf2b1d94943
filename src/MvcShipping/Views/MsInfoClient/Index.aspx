<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsInfoClient - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsInfoClient - Index</h2>

<div id="search">
<label>ISSHIPAGENCY <input name="ISSHIPAGENCY" /></label>
<label>PCORPNAME <input name="PCORPNAME" /></label>
<label>CODENAME <input name="CODENAME" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<div id="views">
<button type="button" onclick="openView('ContactIndex', '<%= Url.Action("ContactIndex") %>')">ContactIndex</button>
<button type="button" onclick="openView('ContactEdit', '<%= Url.Action("ContactEdit") %>')">ContactEdit</button>
<button type="button" onclick="openView('ContractIndex', '<%= Url.Action("ContractIndex") %>')">ContractIndex</button>
<button type="button" onclick="openView('ContractEdit', '<%= Url.Action("ContractEdit") %>')">ContractEdit</button>
<button type="button" onclick="openView('ShipperIndex', '<%= Url.Action("ShipperIndex") %>')">ShipperIndex</button>
<button type="button" onclick="openView('ShipperEdit', '<%= Url.Action("ShipperEdit") %>')">ShipperEdit</button>
<button type="button" onclick="openView('ClientView', '<%= Url.Action("ClientView") %>')">ClientView</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<div id="actions">
<span id="p_GetDataListAll"><button type="button" onclick="act_GetDataListAll()">GetDataListAll</button></span>
<span id="p_GetDataListStr"><button type="button" onclick="act_GetDataListStr()">GetDataListStr</button></span>
<span id="p_Delete"><button type="button" onclick="act_Delete()">Delete</button></span>
<fieldset id="p_ISUSE"><legend>ISUSE</legend><label>cust <input name="cust" /></label> <button type="button" onclick="act_ISUSE()">ISUSE</button></fieldset>
<span id="p_GetContactDataList"><button type="button" onclick="act_GetContactDataList()">GetContactDataList</button></span>
<fieldset id="p_GetContactData"><legend>GetContactData</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetContactData()">GetContactData</button></fieldset>
<fieldset id="p_SaveContact"><legend>SaveContact</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveContact()">SaveContact</button></fieldset>
<span id="p_DeleteContact"><button type="button" onclick="act_DeleteContact()">DeleteContact</button></span>
<span id="p_GetContractDataList"><button type="button" onclick="act_GetContractDataList()">GetContractDataList</button></span>
<fieldset id="p_GetContractData"><legend>GetContractData</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetContractData()">GetContractData</button></fieldset>
<fieldset id="p_SaveContract"><legend>SaveContract</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveContract()">SaveContract</button></fieldset>
<span id="p_DeleteContract"><button type="button" onclick="act_DeleteContract()">DeleteContract</button></span>
<fieldset id="p_GetBankList"><legend>GetBankList</legend><label>isedit <input name="isedit" /></label> <button type="button" onclick="act_GetBankList()">GetBankList</button></fieldset>
<span id="p_DeleteBank"><button type="button" onclick="act_DeleteBank()">DeleteBank</button></span>
<span id="p_GetShipperDataList"><button type="button" onclick="act_GetShipperDataList()">GetShipperDataList</button></span>
<fieldset id="p_GetShipperData"><legend>GetShipperData</legend><label>handle <input name="handle" /></label> <button type="button" onclick="act_GetShipperData()">GetShipperData</button></fieldset>
<fieldset id="p_SaveShipper"><legend>SaveShipper</legend><label>opstatus <input name="opstatus" /></label> <button type="button" onclick="act_SaveShipper()">SaveShipper</button></fieldset>
<span id="p_DeleteShipper"><button type="button" onclick="act_DeleteShipper()">DeleteShipper</button></span>
<span id="p_GetDeptList"><button type="button" onclick="act_GetDeptList()">GetDeptList</button></span>
<span id="p_DeleteBillType"><button type="button" onclick="act_DeleteBillType()">DeleteBillType</button></span>
<fieldset id="p_SaveBillTypeDetail"><legend>SaveBillTypeDetail</legend><label>gid <input name="gid" /></label> <button type="button" onclick="act_SaveBillTypeDetail()">SaveBillTypeDetail</button></fieldset>
<span id="p_UploadFile"><button type="button" onclick="act_UploadFile()">UploadFile</button></span>
<fieldset id="p_DeleteUploadFile"><legend>DeleteUploadFile</legend><label>data <input name="data" /></label> <button type="button" onclick="act_DeleteUploadFile()">DeleteUploadFile</button></fieldset>
<span id="p_GetClientGroupList"><button type="button" onclick="act_GetClientGroupList()">GetClientGroupList</button></span>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = {}; f.start = 0; f.limit = 1000; f.condition = View.condition("search"); f.sort = ""; View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GID", row.GID); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(keyOf(row)); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function openView(name, u) { var rows = View.chosen("grid"); location.href = u + (rows.length ? "?handle=edit&condition=" + encodeURIComponent(keyOf(rows[0])) + "&gid=" + encodeURIComponent(rows[0].GID) : "?handle=add"); }
function act_GetDataListAll() { var f = View.read("p_GetDataListAll"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetDataListAll") %>', f, shown); }
function act_GetDataListStr() { var f = View.read("p_GetDataListStr"); f.sort = ""; f.condition = View.condition("search"); View.post('<%= Url.Action("GetDataListStr") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_ISUSE() { var f = View.read("p_ISUSE"); View.post('<%= Url.Action("ISUSE") %>', f, query); }
function act_GetContactDataList() { var f = View.read("p_GetContactDataList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetContactDataList") %>', f, shown); }
function act_GetContactData() { var f = View.read("p_GetContactData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetContactData") %>', f, shown); }
function act_SaveContact() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveContact"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveContact") %>', f, query); }
function act_DeleteContact() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteContact?")) return; var f = View.read("p_DeleteContact"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteContact") %>', f, query); }
function act_GetContractDataList() { var f = View.read("p_GetContractDataList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetContractDataList") %>', f, shown); }
function act_GetContractData() { var f = View.read("p_GetContractData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetContractData") %>', f, shown); }
function act_SaveContract() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveContract"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveContract") %>', f, query); }
function act_DeleteContract() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteContract?")) return; var f = View.read("p_DeleteContract"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteContract") %>', f, query); }
function act_GetBankList() { var f = View.read("p_GetBankList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetBankList") %>', f, shown); }
function act_DeleteBank() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteBank?")) return; var f = View.read("p_DeleteBank"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteBank") %>', f, query); }
function act_GetShipperDataList() { var f = View.read("p_GetShipperDataList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetShipperDataList") %>', f, shown); }
function act_GetShipperData() { var f = View.read("p_GetShipperData"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetShipperData") %>', f, shown); }
function act_SaveShipper() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveShipper"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("SaveShipper") %>', f, query); }
function act_DeleteShipper() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteShipper?")) return; var f = View.read("p_DeleteShipper"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteShipper") %>', f, query); }
function act_GetDeptList() { var f = View.read("p_GetDeptList"); f.condition = View.condition("search"); f.sort = ""; View.post('<%= Url.Action("GetDeptList") %>', f, shown); }
function act_DeleteBillType() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteBillType?")) return; var f = View.read("p_DeleteBillType"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteBillType") %>', f, query); }
function act_SaveBillTypeDetail() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveBillTypeDetail"); if (!f.gid) f.gid = rows[0].GID; f.body = JSON.stringify(rows); View.post('<%= Url.Action("SaveBillTypeDetail") %>', f, query); }
function act_UploadFile() { var f = View.read("p_UploadFile"); View.post('<%= Url.Action("UploadFile") %>', f, query); }
function act_DeleteUploadFile() { if (!confirm("DeleteUploadFile?")) return; var f = View.read("p_DeleteUploadFile"); View.post('<%= Url.Action("DeleteUploadFile") %>', f, query); }
function act_GetClientGroupList() { var f = View.read("p_GetClientGroupList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetClientGroupList") %>', f, shown); }
query();
</script>
</asp:Content>
