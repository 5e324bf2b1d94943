<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnApply - AddCtnEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>(MsOpCtnApply - AddCtnEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<h3>GetCtnApplySaleItemsList 获取货物明细数据源</h3>
<button type="button" onclick="View.addRow('sub_GetCtnApplySaleItemsList', ['ITEMSNO', 'ITEMNAME', 'REMARKS'])">添加行</button>
<button type="button" onclick="View.delSaved('sub_GetCtnApplySaleItemsList', '<%= Url.Action("DeleteOpCtnApplySaleItems") %>', load_GetCtnApplySaleItemsList)">删除行</button>
<table id="sub_GetCtnApplySaleItemsList" border="1"></table>
<h3>GetCtnApplyCtnItemsList 获取集装箱明细数据源</h3>
<label>CTNNO (罐箱) <select id="ctnChoice"></select></label>
<button type="button" onclick="addCtn()">添加行</button>
<button type="button" onclick="View.delSaved('sub_ctn', '<%= Url.Action("DeleteOpCtnApplyCtnItems") %>', load_ctn)">删除行</button>
<table id="sub_ctn" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_SALE()">选择 SALE (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_GOODSNAME()">选择 GOODSNAME (GetCargoRefList)</button></div>
<div><button type="button" onclick="pick_PORTLOAD()">选择 PORTLOAD (GetCodeLoadportList)</button></div>
<div><button type="button" onclick="pick_PORTDISCHARGE()">选择 PORTDISCHARGE (GetCodeDisportList)</button></div>
<div><button type="button" onclick="pick_CTNALL()">选择 CTNALL (GetCtnRefList)</button></div>
<div><button type="button" onclick="pick_CUSTOMERNAME()">选择 CUSTOMERNAME (GetCustomRefList)</button></div>
<div> <button type="button" onclick="SubmitAddCtn()">SubmitAddCtn</button></div>
<div> <button type="button" onclick="SubmitBackAddCtn()">SubmitBackAddCtn</button></div>
<div> <button type="button" onclick="SaveCtnApplyCtnItems()">SaveCtnApplyCtnItems</button></div>
<div> <button type="button" onclick="CtnCreateBill()">CtnCreateBill</button></div>
<div> <button type="button" onclick="GetCtnApplyCtnItemsList()">GetCtnApplyCtnItemsList 获取集装箱明细数据源</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "BSNO", "BSDATE", "SALE", "BSSTATUS", "OP", "GOODSNAME", "GOODTYPE", "PORTLOAD", "PORTDISCHARGE", "CTNALL", "CTNNUM", "ISOWNERBOOKING", "CUSTOMERNAME", "FACTORYNAME", "FACTORYADDR", "PLANCTNDATE", "REMARKS", "INPUTBY", "INPUTBYREF", "CTNNUMS", "INPUTTIME", "ISGOODSNAMESAME", "PREGOODSNAME", "CURGOODSNAME", "PRODUCTGOODSNAME", "PH", "DENSITY", "UNNO", "DCLASS", "SDCLASS", "PACKINGGROUP", "ISPOLLUTEOCEAN", "MELTINGPOINT", "BOILINGPOINT", "FLASHPOINT", "IMDG", "AUDITSTATUS", "AUDITBY", "AUDITBYREF", "AUDITTIME", "AUDITRESULT", "AGENTINPUTBY", "CYCLEDAYS", "CHANGERATE", "FULL_CTN_FREE_STORAGE_DAY", "FULL_CTN_OVER_STORAGE_RATE", "CLEAR_CTN_FREE_STORAGE_DAY", "CLEAR_CTN_OVER_STORAGE_RATE", "NO_CLEAR_CTN_FREE_STORAGE_DAY", "NO_CLEAR_CTN_OVER_STORAGE_RATE", "CTN_PRICE", "CTN_INCOME", "LOAD_FREE_USECTNE_DAY", "LOAD_OVER_USECTNE_RATE", "DEST_FREE_USECTNE_DAY", "DEST_OVER_USECTNE_RATE", "SLOAD_FREE_USECTNE_DAY", "SLOAD_OVER_USECTNE_RATE", "SDEST_FREE_USECTNE_DAY", "SDEST_OVER_USECTNE_RATE", "COSTRMB", "COSTUSD", "COSTTTL", "COSTAUDITSTATUS", "COSTAUDITBY", "COSTAUDITBYREF", "COSTAUDITTIME", "COSTAUDITRESULT", "COMPANYID", "MNGAUDITSTATUS", "MNGAUDITBY", "MNGAUDITBYREF", "MNGAUDITTIME", "AGENTNAME", "MNGAUDITRESULT"]);
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        var said = document.getElementById("out").textContent;   // an action's message, kept over the lists' reloads
        load_GetCtnApplySaleItemsList(said);
        load_ctn(said);
    });
}
function load_GetCtnApplySaleItemsList(said) { View.load("sub_GetCtnApplySaleItemsList", '<%= Url.Action("GetCtnApplySaleItemsList") %>', { condition: View.key("LINKGID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_GetCtnApplySaleItemsList"); if (said) View.say(said); }); }
// the application's containers, by LINKGID; a container is a tank chosen from the tanks' list (MsCodeCtnTk)
function load_ctn(said) { View.load("sub_ctn", '<%= Url.Action("GetCtnApplyCtnItemsList") %>', { condition: View.key("LINKGID", View.col(loaded, "GID")), sort: "" }, function () { View.editable("sub_ctn"); if (said) View.say(said); }); }
View.post('<%= Url.Action("GetDataList", "MsCodeCtnTk") %>', { start: 0, limit: 1000, sort: "", condition: "" }, function (r) {
    var tanks = View.found(r), sel = document.getElementById("ctnChoice");
    for (var i = 0; i < tanks.length; i++) sel.options.add(new Option(tanks[i].CTNNO, tanks[i].CTNNO));
});
function addCtn() {
    var t = document.getElementById("sub_ctn"), rows = (t.rowsData || []).slice();
    rows.push({ GID: "*", CTNNO: document.getElementById("ctnChoice").value, REMARKS: "" });   // "*": a new row, which SaveCtnApplyCtnItems inserts
    View.table("sub_ctn", rows); View.editable("sub_ctn");
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), body: JSON.stringify(View.rowsOf("sub_GetCtnApplySaleItemsList")) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetCtnApplySaleItemsList(r.Message || r.message);
    });
}
function pick_SALE() { View.picker("SALE", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_GOODSNAME() { View.picker("GOODSNAME", '<%= Url.Action("GetCargoRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_PORTLOAD() { View.picker("PORTLOAD", '<%= Url.Action("GetCodeLoadportList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function pick_PORTDISCHARGE() { View.picker("PORTDISCHARGE", '<%= Url.Action("GetCodeDisportList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function pick_CTNALL() { View.picker("CTNALL", '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_CUSTOMERNAME() { View.picker("CUSTOMERNAME", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function SubmitAddCtn() {
    View.post('<%= Url.Action("SubmitAddCtn") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function SubmitBackAddCtn() {
    View.post('<%= Url.Action("SubmitBackAddCtn") %>', { bill: ((View.col(loaded, "bill") || View.col(loaded, "BILLNO")) || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function SaveCtnApplyCtnItems() {
    View.post('<%= Url.Action("SaveCtnApplyCtnItems") %>', { body: JSON.stringify(View.rowsOf("sub_ctn")), PID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load_ctn(r.Message || r.message); });
}
function CtnCreateBill() {
    var rows = View.need("sub_ctn"); if (!rows) return;
    View.post('<%= Url.Action("CtnCreateBill") %>', { data: JSON.stringify(rows), PID: View.col(loaded, "GID") }, function (r) { if (r.Success || r.success) load_ctn(r.Message || r.message); });
}
function GetCtnApplyCtnItemsList() {
    View.load("result", '<%= Url.Action("GetCtnApplyCtnItemsList") %>', { condition: View.key("GID", View.col(loaded, "GID")), sort: "" });
}
load();
</script>
</asp:Content>
