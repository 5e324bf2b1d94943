<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnApply - CostEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(MsOpCtnApply - CostEdit)</h2>
<table id="fields"></table>
<h3>费用明细 (GetCtnApplyCostItemsList)</h3>
<table id="costs" border="1"></table>
<button type="button" onclick="View.addRow('costs', ['GID', 'LINKGID', 'PRICETYPE', 'FEENAME', 'UNIT', 'UNITPRICE', 'QUANTITY', 'CURRENCY', 'EXCHANGERATE', 'AMOUNT', 'CUSTOMERNAME', 'REMARKS']); var rs = document.getElementById('costs').rowsData; rs[rs.length - 1].LINKGID = '*'">新行</button>
<button type="button" onclick="View.delSaved('costs', '<%= Url.Action("DeleteOpCtnApplyCostItems") %>', function () { loadCosts(); })">删行</button>
<button type="button" onclick="View.pickCell('costs', '<%= Url.Action("GetFeeTypeRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { FEENAME: 'Name' })">选中行的 FEENAME (GetFeeTypeRefList)</button>
<button type="button" onclick="View.pickCell('costs', '<%= Url.Action("GetCodeCurrencyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' }, { CURRENCY: 'CODENAME' })">选中行的 CURRENCY (GetCodeCurrencyList)</button>
<button type="button" onclick="save()">保存</button>
<div id="acts">
<div><button type="button" onclick="pick_SALE()">选择 SALE (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_GOODSNAME()">选择 GOODSNAME (GetCargoRefList)</button></div>
<div><button type="button" onclick="pick_PORTLOAD()">选择 PORTLOAD (GetCodeLoadportList)</button></div>
<div><button type="button" onclick="pick_PORTDISCHARGE()">选择 PORTDISCHARGE (GetCodeDisportList)</button></div>
<div><button type="button" onclick="pick_CTNALL()">选择 CTNALL (GetCtnRefList)</button></div>
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div> <button type="button" onclick="SaveCtnApplyCostItems()">SaveCtnApplyCostItems 保存费用明细</button></div>
<div> <button type="button" onclick="GetCtnApplyCostSum()">GetCtnApplyCostSum 费用合计</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BSNO", "BSDATE", "SALE", "BSSTATUS", "OP", "GOODSNAME", "GOODTYPE", "PORTLOAD", "PORTDISCHARGE", "CTNALL", "CTNNUM", "ISOWNERBOOKING", "CUSTOMERNAME", "FACTORYNAME", "FACTORYADDR", "PLANCTNDATE", "REMARKS", "INPUTBY", "INPUTBYREF", "CTNNUMS", "INPUTTIME", "ISGOODSNAMESAME", "PREGOODSNAME", "CURGOODSNAME", "PRODUCTGOODSNAME", "PH", "DENSITY", "UNNO", "DCLASS", "SDCLASS", "PACKINGGROUP", "ISPOLLUTEOCEAN", "MELTINGPOINT", "BOILINGPOINT", "FLASHPOINT", "IMDG", "AUDITSTATUS", "AUDITBY", "AUDITBYREF", "AUDITTIME", "AUDITRESULT", "AGENTINPUTBY", "CYCLEDAYS", "CHANGERATE", "FULL_CTN_FREE_STORAGE_DAY", "FULL_CTN_OVER_STORAGE_RATE", "CLEAR_CTN_FREE_STORAGE_DAY", "CLEAR_CTN_OVER_STORAGE_RATE", "NO_CLEAR_CTN_FREE_STORAGE_DAY", "NO_CLEAR_CTN_OVER_STORAGE_RATE", "CTN_PRICE", "CTN_INCOME", "LOAD_FREE_USECTNE_DAY", "LOAD_OVER_USECTNE_RATE", "DEST_FREE_USECTNE_DAY", "DEST_OVER_USECTNE_RATE", "SLOAD_FREE_USECTNE_DAY", "SLOAD_OVER_USECTNE_RATE", "SDEST_FREE_USECTNE_DAY", "SDEST_OVER_USECTNE_RATE", "COSTRMB", "COSTUSD", "COSTTTL", "COSTAUDITSTATUS", "COSTAUDITBY", "COSTAUDITBYREF", "COSTAUDITTIME", "COSTAUDITRESULT", "COMPANYID", "MNGAUDITSTATUS", "MNGAUDITBY", "MNGAUDITBYREF", "MNGAUDITTIME", "AGENTNAME", "MNGAUDITRESULT"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); loadCosts();
    });
}
// The application's cost rows (LINKGID its GID), typed into; a new row's LINKGID * makes the save add it under the application.
function loadCosts() {
    View.load("costs", '<%= Url.Action("GetCtnApplyCostItemsList") %>', { condition: View.key("LINKGID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("costs"); });
}
function save() {
    var parts = View.parts(View.read("fields", loaded), 3);   // SaveCost joins the record's three parts
    View.post('<%= Url.Action("SaveCost") %>', { data: parts[0], data2: parts[1], data3: parts[2], body: JSON.stringify(View.rowsOf("costs")) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); loadCosts(); }
    });
}
function pick_SALE() { View.picker("SALE", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_GOODSNAME() { View.picker("GOODSNAME", '<%= Url.Action("GetCargoRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_PORTLOAD() { View.picker("PORTLOAD", '<%= Url.Action("GetCodeLoadportList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function pick_PORTDISCHARGE() { View.picker("PORTDISCHARGE", '<%= Url.Action("GetCodeDisportList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function pick_CTNALL() { View.picker("CTNALL", '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function SaveCtnApplyCostItems() {
    View.post('<%= Url.Action("SaveCtnApplyCostItems") %>', { body: JSON.stringify(View.rowsOf("costs")), PID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) loadCosts(); });
}
function GetCtnApplyCostSum() {
    View.load("result", '<%= Url.Action("GetCtnApplyCostSum") %>', { condition: View.key("LINKGID", View.col(loaded, "GID")), sort: "" });
}
load();
</script>
</asp:Content>
