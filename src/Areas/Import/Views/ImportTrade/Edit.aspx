<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportTrade - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>贸易合同 (ImportTrade - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetCargoList</h3>
<button type="button" onclick="View.addRow('sub_GetCargoList', ['id', 'cgid', 'GID', 'ContractNo', 'cargoinfo_id', 'cargociq_id', 'name', 'Unit', 'UnitRate', 'U_PRICE', 'U_weight', 'weight', 'm_weight', 'price', 'price_agio', 'price_limit', 'Amount', 'tax_Amount', 'tax_Amount_RMB', 'pay_Amount', 'BoxCount', 'BoxWeight', 'Exporter', 'FactoryNo', 'Productiondate', 'currid', 'prepayments', 'balance', 'pay_prepayments', 'pay_balance', 'Paypart', 'tariff', 'tax', 'tax_zz', 'Declarenumber', 'Exchangerate', 'Exchangerate_Customs', 'tax_2', 'tax_zz_1', 'tax_zz_2', 'PreProportion', 'AMOUNT_WRITEOFFS', 'SEQUENCE', 'NAME_REF', 'Ename', 'SBYS', 'BZTCHNO', 'CargoType', 'REMARK', 'cicode', 'ciname', 'cicodeandname', 'ciqcode', 'ciqname', 'ciqcodeandname', 'UnitRef', 'paypartRef', 'codename', 'defaultrate', 'SPECIFICATIONS'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetCargoList')">删除行</button>
<table id="sub_GetCargoList" border="1"></table>
<h3>GetCargoList2</h3>
<button type="button" onclick="View.addRow('sub_GetCargoList2', ['CargoType', 'KINDPKGS', 'WEIGHT_ACT', 'BOXCOUNT_ACT', 'BOXCOUNT_REMAIN', 'Productiondate_min', 'Productiondate_max', 'ExpirationDate', 'AGENCRATE', 'MOREORLESS', 'WEIGHT_HT', 'BOXCOUNT_HT', 'Exchangerate_Cust', 'AGENCRATE_Cust', 'STOCKDATE_1', 'STOCKDATE_2'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetCargoList2')">删除行</button>
<table id="sub_GetCargoList2" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CTN()">选择 CTN (GetCtnRefList)</button></div>
<div><button type="button" onclick="pick_KINDPKGS()">选择 KINDPKGS (GetCodePackageList)</button></div>
<div><button type="button" onclick="pick_cargo()">选择 cargoinfo_id 货物 (cargoinfo)</button> <button type="button" onclick="pick_ciq()">选择 cargociq_id 商检编码</button></div>
<div> <button type="button" onclick="DeleteWMS()">DeleteWMS</button></div>
<div> <button type="button" onclick="GetCargoOut()">GetCargoOut</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ywtype", "country", "cgid", "name", "AppNo", "ValidDate", "weight_t", "weight", "AutoAPPRef", "printedRef", "WriteoffsRef", "AppName", "APPREMARK", "id", "ContractNo", "HTH", "company", "companyname", "seller", "buyer", "STT", "countryid", "creator", "Auditor", "AuditorREF", "Mainstate", "MainstateRef", "Printed", "AutoAPP", "ShipCompany_id", "ShipCompanyRef", "BillNo", "BillType", "BillTypeREF", "BillTime", "Vessel", "Voyage", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "ContainerNo", "SealNo", "TransactionMethod", "PaymentMethods", "TransactionMethodRef", "PaymentMethodsRef", "SecurityDeposit", "CustomsReleaseDate", "SamplingDate_Plan", "SamplingDate_Act", "inspection_Signup_date", "inspection_no", "inspection_date", "creattime", "Audittime", "Freetime", "CIQ_licence", "CIQ_canbesearch", "tax_date", "tax_paydate", "port", "remark", "Writeoffs", "Paydate", "Prepaydate", "E_Billtime", "HDtime", "FinanceStatus", "FinanceStatusREF", "remark_2", "remark_3", "remark_4", "Sampling_need", "Sampling_needREF", "DeclareNumber", "Inspection_Storage", "Inspection_StorageREF", "DeliveryDate", "DeliveryAddress", "Contacter", "Tel", "Overfilled", "ReceiptStatus", "Receiptremark", "TRADINGAGENCY", "KCClear", "RCVMode", "RCVModeREF", "ACCDATE", "ContractStatus", "ISVOU", "VOUCHERNO", "OwnApp", "portRef", "TimeMark", "cicode", "ciname", "CIQ_canbesearchRef", "ReceiptStatusRef", "FactoryNo", "OP", "Maoli", "FHPROFIT", "LCPROFIT", "OTPROFIT", "HK_profit", "RZ_profit", "ZMQ", "MZBZ", "MZBZREF", "RecDate", "PortDays", "BUZTYPE", "BUZTYPEREF", "APPWEIGHT", "SELLERFULLNAME", "Exporter", "Exporter2", "Inspection_Buyer", "Inspection_BuyerRef", "Inspection_Contacter", "Inspection_Tel", "Inspection_DeliveryAddress", "Inspection_Email", "Inspection_Code", "HaveContract", "HaveCargoMark", "Productiondate", "BZTCHNO", "appusedweight", "HAVESAMPLE", "CHECKSAMPLE", "price", "price_agio", "CTN", "BILLTRANCNO", "SBYS", "BILL_RECEIVE_DATE", "BILL_SEND_DATE", "LOCK_EXCHANGERATE", "EXCHANGERATE", "Unsealdate", "ISREFORM", "InspectionNo", "IsRongZi", "MBLNOREPEAT", "LOADFINISH", "Agent", "Agent2", "Agent3", "CreateTime_2", "ResendTime", "Dock", "Customs_broker", "inspection_broker", "Selled_Ref", "Supplier_Billno", "Other_Billno", "Owner_Ref", "Buy_Type", "Buy_Op", "Country_Ref", "shipcompany_Ref", "Bill_ExpressNo", "paydate_ref", "paydate_b_ref", "Agents_paydate", "Agents_b_paydate", "CargoType", "CargoType_Ref", "CargoName", "Ename", "BoxCount", "KINDPKGS", "Weight", "weight_Ref", "factoryno", "productiondate_min", "productiondate_max", "price_limit", "amount", "pay_amount", "pay_amount_RMBes", "Currency", "Price", "price_RMBes", "STORAGENAME", "GOODSPACK", "GOODSPACKSTOCK_Ref", "GOODSSTOCK_Ref", "StoreDays", "CargoDays", "PreProportion", "Prepayments", "prepayments_RMBes", "prepayments_RMB", "Exchange_Pre", "Prepaydate_Agent", "Balance", "Balance_RMBes", "Balance_RMB", "Exchange_Balance", "Balancepaydate", "Balancepaydate_Agent", "Prepaydate_sett", "Balancepaydate_sett", "AllCostes", "BasePricees", "AllCost", "BasePrice", "AllPayment", "FundsUsed", "FEESTATUS", "tax_1", "tax_zz_1", "tax_1_es", "tax_zz_1_es", "tax", "tax_bt", "BSNO", "OPLBNAME", "CORPID", "GID", "SEQUENCE", "PUBLIC_AMOUNT", "PUBLIC_SETTLEMENT", "PUBLIC_REMAIN", "LOCAL_AMOUNT", "LOCAL_SETTLEMENT", "LOCAL_REMAIN", "WEIGHT_ACT", "WEIGHT_REMAIN", "BOXCOUNT_ACT", "BOXCOUNT_REMAIN", "WEIGHT_HT", "BOXCOUNT_HT", "DZCE", "ExpirationDate", "SALEINFO", "SPECIFICATIONS", "remark_5", "remark_6", "WMSDATE", "DeliveryInfo", "STOCKDATE_1", "STOCKDATE_2", "FUNDDATE_1", "FUNDDATE_2", "PAYCOMPANY", "MOREORLESS", "MOREORLESSCOUNT"]);
// the contract's company and country, chosen from their lists
View.choice("company", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "gid", "name");
View.choice("countryid", '<%= Url.Action("GetCountryRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "countryid", "country_idandname");
function load() {
    View.fetch('<%= Url.Action("GetData") %>', { handle: handle, condition: View.reopen(loaded, "M.ContractNo", "ContractNo") }, function (r) {   // a saved new one by its ContractNo
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        ["company", "countryid"].forEach(function (n) { document.getElementById("c_" + n).value = View.col(loaded, n); });
        load_GetCargoList();
        load_GetCargoList2();
    });
}
function load_GetCargoList(said) { View.load("sub_GetCargoList", '<%= Url.Action("GetCargoList") %>', { condition: View.col(loaded, "ContractNo") }, function () { View.editable("sub_GetCargoList"); if (said) View.say(said); }); }
function load_GetCargoList2(said) { View.load("sub_GetCargoList2", '<%= Url.Action("GetCargoList2") %>', { condition: View.col(loaded, "ContractNo") }, function () { View.editable("sub_GetCargoList2"); if (said) View.say(said); }); }
// the cargo rows to save: GetCargoList's, each with the columns that only GetCargoList2 shows (its actual weight and boxes, stock dates...) of the same cargo (GID)
function cargoRows() {
    var shown = (document.getElementById("sub_GetCargoList").rowsData || [])[0] || {}, more = View.rowsOf("sub_GetCargoList2");
    return View.rowsOf("sub_GetCargoList").map(function (c) {
        if (!c.GID) c.GID = View.guid();
        for (var i = 0; i < more.length; i++) if (more[i].GID === c.GID) for (var k in more[i]) if (!(k in shown)) c[k] = more[i][k];
        return c;
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), CargoBody: JSON.stringify(cargoRows()), CargoDelBody: JSON.stringify(document.getElementById("sub_GetCargoList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetCargoList(r.Message || r.message);
        if (r.Success || r.success) load_GetCargoList2(r.Message || r.message);
    });
}
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CTN() { View.picker("CTN", '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_KINDPKGS() { View.picker("KINDPKGS", '<%= Url.Action("GetCodePackageList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
// a chosen cargo row's cargo and its CIQ code, chosen from the cargo list (double click on a choice)
function pick_cargo() { View.pickCell("sub_GetCargoList", '<%= Url.Action("GetDataList", "cargoinfo") %>', { start: 0, limit: 1000, sort: "", condition: "" }, { cargoinfo_id: "ID", name: "Name" }); }
function pick_ciq() { var rows = View.need("sub_GetCargoList"); if (rows) View.pickCell("sub_GetCargoList", '<%= Url.Action("GetBodyList", "cargoinfo") %>', { cargoid: View.col(rows[0], "cargoinfo_id") || 0 }, { cargociq_id: "ID" }); }
function DeleteWMS() {
    if (!confirm("DeleteWMS?")) return;
    View.post('<%= Url.Action("DeleteWMS") %>', { CARGO_GID: (View.col(loaded, "CARGO_GID") || View.col(loaded, "GID")) }, function (r) { if (r.Success || r.success) load(); });
}
function GetCargoOut() {
    View.post('<%= Url.Action("GetCargoOut") %>', { CARGO_GID: (View.col(loaded, "CARGO_GID") || View.col(loaded, "GID")) }, function (r) { View.say("GetCargoOut: " + r.Data); });   // its answer: a number (Data)
}
load();
</script>
</asp:Content>
