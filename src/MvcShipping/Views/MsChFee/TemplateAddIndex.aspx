<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsChFee - TemplateAddIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsChFee - TemplateAddIndex</h2>

<div id="search">
<label>BsNo <input name="BsNo" /></label>
<label>FeeStatus <input name="FeeStatus" /></label>
<label>FeeStatus_Ref <input name="FeeStatus_Ref" /></label>
</div><div id="qargs">
<label>billno <input name="billno" value="<%: Request["billno"] ?? Request["bsno"] ?? "" %>" /></label>
<label>type (1 应收, 2 应付) <input name="type" value="<%: Request["type"] ?? "1" %>" /></label>
<label>optype <input name="optype" value="<%: Request["optype"] ?? "" %>" /></label>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="add()">新增</button>
<button type="button" onclick="edit()">编辑</button>
</div>
<pre id="out"></pre>
<table id="grid" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="pick_FeeName()">选择 FeeName (GetFeeTypeRefList)</button>
<button type="button" onclick="pick_CustomerName()">选择 CustomerName (GetCustomRefList)</button>
<table id="result" border="1"></table>
<div id="actions">
<fieldset id="p_GetImportDataList"><legend>GetImportDataList</legend><label>billno <input name="billno" /></label> <label>type <input name="type" value="0" /></label> <label>optype <input name="optype" /></label> <label>Fields <input name="Fields" /></label> <label>Values <input name="Values" /></label> <button type="button" onclick="act_GetImportDataList()">GetImportDataList</button></fieldset>
<fieldset id="p_GetGainData"><legend>GetGainData</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_GetGainData()">GetGainData</button></fieldset>
<fieldset id="p_GetModifyData"><legend>GetModifyData</legend><label>FeeID <input name="FeeID" /></label> <label>ApplyType <input name="ApplyType" /></label> <button type="button" onclick="act_GetModifyData()">GetModifyData</button></fieldset>
<fieldset id="p_GetModifyAllData"><legend>GetModifyAllData</legend><label>FeeID <input name="FeeID" /></label> <label>ApplyType <input name="ApplyType" /></label> <button type="button" onclick="act_GetModifyAllData()">GetModifyAllData</button></fieldset>
<fieldset id="p_GetOPGainList"><legend>GetOPGainList</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_GetOPGainList()">GetOPGainList</button></fieldset>
<fieldset id="p_GetAmendList"><legend>GetAmendList</legend><label>billno <input name="billno" /></label> <button type="button" onclick="act_GetAmendList()">GetAmendList</button></fieldset>
<fieldset id="p_Delete"><legend>Delete</legend><label>bsno <input name="bsno" /></label> <label>data <input name="data" /></label> <button type="button" onclick="act_Delete()">Delete</button></fieldset>
<span id="p_DeleteAmend"><button type="button" onclick="act_DeleteAmend()">DeleteAmend</button></span>
<fieldset id="p_SaveAmend"><legend>SaveAmend</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_SaveAmend()">SaveAmend</button></fieldset>
<fieldset id="p_Audit"><legend>Audit</legend><label>newStatus (2 提交审核, 0 审核通过, 6 驳回, 8 取消审核) <input name="newStatus" value="2" /></label> <button type="button" onclick="act_Audit()">Audit</button></fieldset>
<fieldset id="p_GetCtnUnitList"><legend>GetCtnUnitList</legend><label>bsno <input name="bsno" /></label> <label>bstype <input name="bstype" /></label> <button type="button" onclick="act_GetCtnUnitList()">GetCtnUnitList</button></fieldset>
<span id="p_GetFeeCurrList"><button type="button" onclick="act_GetFeeCurrList()">GetFeeCurrList</button></span>
<span id="p_GetFeeTypeRefList"><button type="button" onclick="act_GetFeeTypeRefList()">GetFeeTypeRefList</button></span>
<fieldset id="p_GetFeeOpRang"><legend>GetFeeOpRang</legend><label>optype <input name="optype" /></label> <button type="button" onclick="act_GetFeeOpRang()">GetFeeOpRang</button></fieldset>
<fieldset id="p_GetFeeDateCurrList"><legend>GetFeeDateCurrList</legend><label>optype <input name="optype" /></label> <label>bsno <input name="bsno" /></label> <button type="button" onclick="act_GetFeeDateCurrList()">GetFeeDateCurrList</button></fieldset>
<span id="p_GetFeeNowCurrList"><button type="button" onclick="act_GetFeeNowCurrList()">GetFeeNowCurrList</button></span>
<span id="p_GetFeeNowInvCurrList"><button type="button" onclick="act_GetFeeNowInvCurrList()">GetFeeNowInvCurrList</button></span>
<span id="p_GetCurrList"><button type="button" onclick="act_GetCurrList()">GetCurrList</button></span>
<fieldset id="p_GetFeeDefaultUnit"><legend>GetFeeDefaultUnit</legend><label>BSNO <input name="BSNO" /></label> <label>FEENAME <input name="FEENAME" /></label> <button type="button" onclick="act_GetFeeDefaultUnit()">GetFeeDefaultUnit</button></fieldset>
<fieldset id="p_GetGainPrint"><legend>GetGainPrint</legend><label>bsno <input name="bsno" /></label> <label>oplb <input name="oplb" /></label> <button type="button" onclick="act_GetGainPrint()">GetGainPrint</button></fieldset>
<fieldset id="p_GetOrderDataList"><legend>GetOrderDataList</legend><label>billno <input name="billno" /></label> <label>type <input name="type" value="0" /></label> <label>optype <input name="optype" /></label> <button type="button" onclick="act_GetOrderDataList()">GetOrderDataList</button></fieldset>
<fieldset id="p_OrderSave"><legend>OrderSave</legend><label>bsno <input name="bsno" /></label> <label>type <input name="type" /></label> <button type="button" onclick="act_OrderSave()">OrderSave</button></fieldset>
<fieldset id="p_OrderDelete"><legend>OrderDelete</legend><label>bsno <input name="bsno" /></label> <label>data <input name="data" /></label> <button type="button" onclick="act_OrderDelete()">OrderDelete</button></fieldset>
<fieldset id="p_GetOrderGainList"><legend>GetOrderGainList</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_GetOrderGainList()">GetOrderGainList</button></fieldset>
</div>
<table id="res" border="1"></table>
<script type="text/javascript">
function shown(a) { View.table("res", View.found(a)); }
function query() { var f = View.read("qargs"); f.condition = View.condition("search"); View.fetch('<%= Url.Action("GetDataList") %>', f, function (a) { View.table("grid", View.found(a)); }); }
function keyOf(row) { return View.key("GId", row.GId); }
var handle = "add", loaded = null;
View.form("fields", ["GId", "BsNo", "FeeStatus", "FeeStatus_Ref", "FeeType", "FeeName", "FeeDescription", "CustomerType", "CustomerName", "Unit", "UnitPrice", "TaxUnitPrice", "Quantity", "TaxRate", "NoTaxAmount", "Amount", "PreAmount", "INPUTMODE", "AccTaxRate", "Currency", "ExChangerate", "Reason", "Remark", "Commissionrate", "Settlement", "Invoice", "OrderAmount", "OrderInvoice", "SubmitDate", "Auditoperator", "AuditDate", "EnteroPerator", "OpName", "AuditName", "EnterDate", "DebitNo", "IsDebit", "IsOpen", "IsAdvancedpay", "Sort", "IsInvoice", "FeeFrt", "IsCrmOrderFee", "AuditStatus", "InvoiceNum", "ChequeNum", "WmsOutBsNo", "LineNum", "IsAudit", "MODIFIEDUSER", "MODIFIEDTIME", "UNINVOICE"]);
function load(h, cond, row) { handle = h; loaded = row || {}; View.fill("fields", loaded); }
function add() { var q = View.read("qargs"); if (!q.billno) { alert("请先选择业务 (billno)"); return; } load("add", "", { GId: View.guid(), BsNo: "*", FeeType: q.type, FeeStatus: 1, EnteroPerator: "<%= Session["USERID"] %>" }); }
function openRow(row) { load("edit", keyOf(row), row); }
// A new fee (BsNo "*") goes in under the bill of billno; a listed one is updated under its own BsNo; none goes in under no bill.
function save() { var rec = View.entered("fields", loaded), bill = rec.BsNo && rec.BsNo !== "*" ? rec.BsNo : View.read("qargs").billno; if (!bill) { alert("请先选择业务 (billno)"); return; } View.post('<%= Url.Action("Save") %>', { bsno: bill, chfeebody: JSON.stringify([rec]) }, function (r) { if (r.Success !== false && r.success !== false) { rec.BsNo = bill; loaded = rec; handle = "edit"; View.fill("fields", loaded); } query(); }); }
function pick_FeeName() { View.picker("FeeName", '<%= Url.Action("GetFeeTypeRefList") %>', { condition: "" }); }
function pick_CustomerName() { View.picker("CustomerName", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function edit() { var rows = View.need("grid"); if (rows) openRow(rows[0]); }
document.getElementById("grid").onopen = openRow;
function act_GetImportDataList() { var f = View.read("p_GetImportDataList"); View.post('<%= Url.Action("GetImportDataList") %>', f, shown); }
function act_GetGainData() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetGainData"); if (!f.bsno) f.bsno = rows[0].BsNo; View.post('<%= Url.Action("GetGainData") %>', f, shown); }
function act_GetModifyData() { var f = View.read("p_GetModifyData"); View.post('<%= Url.Action("GetModifyData") %>', f, shown); }
function act_GetModifyAllData() { var f = View.read("p_GetModifyAllData"); View.post('<%= Url.Action("GetModifyAllData") %>', f, shown); }
function act_GetOPGainList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetOPGainList"); if (!f.bsno) f.bsno = rows[0].BsNo; View.post('<%= Url.Action("GetOPGainList") %>', f, shown); }
function act_GetAmendList() { var f = View.read("p_GetAmendList"); View.post('<%= Url.Action("GetAmendList") %>', f, shown); }
function act_Delete() { var rows = View.need("grid"); if (!rows) return; if (!confirm("Delete?")) return; var f = View.read("p_Delete"); if (!f.bsno) f.bsno = rows[0].BsNo; if (!f.data) f.data = View.cols(rows, "GId", true); View.post('<%= Url.Action("Delete") %>', f, query); }
function act_DeleteAmend() { var rows = View.need("grid"); if (!rows) return; if (!confirm("DeleteAmend?")) return; var f = View.read("p_DeleteAmend"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteAmend") %>', f, query); }
function act_SaveAmend() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_SaveAmend"); if (!f.bsno) f.bsno = rows[0].BsNo; f.data = JSON.stringify(rows[0]); f.chdrfeebody = JSON.stringify(rows); f.chcrfeebody = JSON.stringify(rows); View.post('<%= Url.Action("SaveAmend") %>', f, query); }
function act_Audit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_Audit"); f.list = JSON.stringify(rows); View.post('<%= Url.Action("Audit") %>', f, query); }
function act_GetCtnUnitList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetCtnUnitList"); if (!f.bsno) f.bsno = rows[0].BsNo; View.post('<%= Url.Action("GetCtnUnitList") %>', f, shown); }
function act_GetFeeCurrList() { var f = View.read("p_GetFeeCurrList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetFeeCurrList") %>', f, shown); }
function act_GetFeeTypeRefList() { var f = View.read("p_GetFeeTypeRefList"); f.condition = View.condition("search"); View.post('<%= Url.Action("GetFeeTypeRefList") %>', f, shown); }
function act_GetFeeOpRang() { var f = View.read("p_GetFeeOpRang"); View.post('<%= Url.Action("GetFeeOpRang") %>', f, shown); }
function act_GetFeeDateCurrList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetFeeDateCurrList"); if (!f.bsno) f.bsno = rows[0].BsNo; View.post('<%= Url.Action("GetFeeDateCurrList") %>', f, shown); }
function act_GetFeeNowCurrList() { var f = View.read("p_GetFeeNowCurrList"); View.post('<%= Url.Action("GetFeeNowCurrList") %>', f, shown); }
function act_GetFeeNowInvCurrList() { var f = View.read("p_GetFeeNowInvCurrList"); View.post('<%= Url.Action("GetFeeNowInvCurrList") %>', f, shown); }
function act_GetCurrList() { var f = View.read("p_GetCurrList"); View.post('<%= Url.Action("GetCurrList") %>', f, shown); }
function act_GetFeeDefaultUnit() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetFeeDefaultUnit"); if (!f.BSNO) f.BSNO = rows[0].BsNo; if (!f.FEENAME) f.FEENAME = rows[0].FeeName; View.post('<%= Url.Action("GetFeeDefaultUnit") %>', f, shown); }
function act_GetGainPrint() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetGainPrint"); if (!f.bsno) f.bsno = rows[0].BsNo; View.post('<%= Url.Action("GetGainPrint") %>', f, shown); }
function act_GetOrderDataList() { var f = View.read("p_GetOrderDataList"); View.post('<%= Url.Action("GetOrderDataList") %>', f, shown); }
function act_OrderSave() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_OrderSave"); if (!f.bsno) f.bsno = rows[0].BsNo; f.chfeebody = JSON.stringify(rows); View.post('<%= Url.Action("OrderSave") %>', f, query); }
function act_OrderDelete() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_OrderDelete"); if (!f.bsno) f.bsno = rows[0].BsNo; View.post('<%= Url.Action("OrderDelete") %>', f, query); }
function act_GetOrderGainList() { var rows = View.need("grid"); if (!rows) return; var f = View.read("p_GetOrderGainList"); if (!f.bsno) f.bsno = rows[0].BsNo; View.post('<%= Url.Action("GetOrderGainList") %>', f, shown); }
query();
</script>
</asp:Content>
