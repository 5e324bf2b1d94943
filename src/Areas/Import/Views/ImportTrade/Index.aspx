<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportTrade - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>贸易合同 (ImportTrade - Index)</h2>
<div id="search">
<label>ContractNo <input name="M.ContractNo" /></label>
<label>CargoName <input name="c.name" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="View.exportGrid('grid', 'ImportTrade.xls')">导出</button>
<button type="button" onclick="location.href = '<%= Url.Action("Edit") %>?handle=add'">新增</button>
<button type="button" onclick="edit()">编辑</button>
<button type="button" onclick="fees()">FeeEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("WMSIN") %>'">WMSIN</button>
<button type="button" onclick="openView('<%= Url.Action("WMSINEdit") %>')">WMSINEdit</button>
<button type="button" onclick="location.href = '<%= Url.Action("WMSOUT") %>'">WMSOUT</button>
<button type="button" onclick="openView('<%= Url.Action("WMSOUTEdit") %>')">WMSOUTEdit</button>
</div>
<div id="acts">
<div> <button type="button" onclick="GetEditList_ALL()">GetEditList_ALL</button></div>
<div> <button type="button" onclick="GetDataList_ALL_single()">GetDataList_ALL_single</button></div>
<div> <button type="button" onclick="GetData_HT()">GetData_HT</button></div>
<div> <button type="button" onclick="GetML()">GetML</button></div>
<div> <button type="button" onclick="Delete()">Delete</button></div>
<div><label>CUSTOMERNAME <input id="a_LockCargo_CUSTOMERNAME" value="" /></label> <label>STORAGENAME <input id="f_STORAGENAME" value="" /></label> <label>WMSDATE <input id="a_LockCargo_WMSDATE" value="" /></label> <button type="button" onclick="LockCargo()">LockCargo</button></div>
<div> <button type="button" onclick="GetLocked()">GetLocked</button></div>
<div> <button type="button" onclick="GetApp()">GetApp</button></div>
<div> <button type="button" onclick="GetCountry()">GetCountry</button></div>
<div> <button type="button" onclick="GetAmsData()">GetAmsData</button></div>
<div> <button type="button" onclick="SaveAms()">SaveAms</button></div>
<div id="up_UploadFile_fields"><label>UploadFile 文件 <input type="file" name="file" /></label>  <button type="button" onclick="var b = document.getElementById('up_UploadFile_fields'); UploadFile_fields(b); View.upload('<%= Url.Action("UploadFile") %>', b)">UploadFile</button></div>
<div><button type="button" onclick="GetDocs()">单据 (ReceiptDoc/GetDocList)</button> <button type="button" onclick="DeleteUploadFile()">DeleteUploadFile 删除选中的单据</button></div>
<div><label>tax <input id="a_MakeTax_tax" value="" /></label> <label>tax_zz <input id="a_MakeTax_tax_zz" value="" /></label> <button type="button" onclick="MakeTax()">MakeTax</button></div>
</div>
<table id="grid" border="1"></table>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
View.choice("STORAGENAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "CustName", "CodeAndName");   // the warehouse, chosen from the clients' list
function query() { View.load("grid", '<%= Url.Action("GetDataList_ALL") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") }); }
function openRow(row) { location.href = '<%= Url.Action("Edit") %>?handle=edit&condition=' + encodeURIComponent(View.key("M.ContractNo", View.col(row, "ContractNo"))); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function fees() { var rows = View.need("grid"), no = rows && View.col(rows[0], "ContractNo"); if (rows) location.href = '<%= Url.Action("FeeEdit") %>?handle=edit&billno=' + encodeURIComponent(no) + '&condition=' + encodeURIComponent(View.key("BsNo", no)); }
function openView(url) { var rows = View.need("grid"); if (rows) location.href = url + "?handle=edit&condition=" + encodeURIComponent(View.key("GID", View.col(rows[0], "GID"))); }
function GetEditList_ALL() {
    View.load("result", '<%= Url.Action("GetEditList_ALL") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetDataList_ALL_single() {
    View.load("result", '<%= Url.Action("GetDataList_ALL_single") %>', { start: 0, limit: 100, sort: "", condition: View.condition("search") });
}
function GetData_HT() {
    View.load("result", '<%= Url.Action("GetData_HT") %>', { handle: "edit", condition: View.condition("search") });
}
function GetML() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetML") %>', { contractno: View.col(rows[0], "contractno") });
}
function Delete() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    if (!confirm("Delete?")) return;
    View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(rows[0]) }, function (r) { if (r.Success || r.success) query(); });
}
function LockCargo() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("LockCargo") %>', { CUSTOMERNAME: View.val("a_LockCargo_CUSTOMERNAME", View.chosen(View.last || "grid")[0], "CUSTOMERNAME"), STORAGENAME: View.val("f_STORAGENAME", View.chosen(View.last || "grid")[0], "STORAGENAME"), WMSDATE: View.val("a_LockCargo_WMSDATE", View.chosen(View.last || "grid")[0], "WMSDATE"), CargoBody: JSON.stringify(rows.map(function (c) { c.name = c.name || c.CargoName; return c; })) }, function (r) { if (typeof r === "string") r = JSON.parse(r); View.say(r.Message + " " + r.Data); if (r.Success) query(); });   // its answer: the JSON of its answer; the cargo's name: CargoName
}
function GetLocked() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("GetLocked") %>', { CARGO_GID: View.col(rows[0], "CARGO_GID") || View.col(rows[0], "GID") }, function (r) { View.say("GetLocked: " + r.Data); });   // its answer: a number (Data)
}
function GetApp() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetApp") %>', { condition: View.col(rows[0], "contractno") });
}
function GetCountry() {
    View.load("result", '<%= Url.Action("GetCountry") %>', { condition: View.condition("search") });
}
function GetAmsData() {
    View.load("result", '<%= Url.Action("GetAmsData") %>', { condition: View.condition("search") });
}
function SaveAms() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("SaveAms") %>', { data: JSON.stringify(rows[0]), bsno: View.col(rows[0], "bsno") }, function (r) { if (r.Success || r.success) query(); });
}
function UploadFile_fields(form) {
    var f = {};
    for (var k in f) { var i = document.createElement("input"); i.type = "hidden"; i.name = k; i.value = f[k]; form.appendChild(i); }
    return true;
}
function DeleteUploadFile() {
    var rows = View.need("result"); if (!rows || !confirm("DeleteUploadFile?")) return;
    View.post('<%= Url.Action("DeleteUploadFile") %>', { data: View.cols(rows, "GID") }, function (r) { if (r.Success || r.success) GetDocs(); });
}
// The chosen contract's documents (Receipt_Doc by its contract number), chosen for DeleteUploadFile.
function GetDocs() {
    var rows = View.need("grid"); if (!rows) return;
    View.load("result", '<%= Url.Action("GetDocList", "ReceiptDoc") %>', { condition: View.key("BSNO", View.col(rows[0], "ContractNo")) });
}
function MakeTax() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("MakeTax") %>', { ContractNo: View.col(rows[0], "ContractNo"), tax: View.val("a_MakeTax_tax", View.chosen(View.last || "grid")[0], "tax"), tax_zz: View.val("a_MakeTax_tax_zz", View.chosen(View.last || "grid")[0], "tax_zz") }, function (r) { if (r.Success || r.success) query(); });
}
query();
</script>
</asp:Content>
