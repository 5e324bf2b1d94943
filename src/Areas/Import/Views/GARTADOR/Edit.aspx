<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="GARTADOR - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口合同台账 (GARTADOR - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<h3>GetFeeList</h3>
<label>Feetype <input id="a_GetFeeList_Feetype" value="1" onchange="load_GetFeeList()" /></label>
<button type="button" onclick="feeRow()">添加行</button>
<button type="button" onclick="View.delRows('sub_GetFeeList')">删除行</button>
<button type="button" onclick="pick_fee()">选择 FeeName 费用 (GetFeeTypeRefList)</button>
<button type="button" onclick="pick_feeCustomer()">选择 CustomerName 结算对象 (GetCustomRefList)</button>
<table id="sub_GetFeeList" border="1"></table>
<h3>GetKC 存仓</h3>
<button type="button" onclick="kcRow()">添加行</button>
<button type="button" onclick="View.delRows('sub_GetKC')">删除行</button>
<button type="button" onclick="pick_kcCargo()">选择 cargo_id 货物 (GetCargoList)</button>
<button type="button" onclick="pick_kfstate()">选择 kfstate 仓库 (GetCustomRefList)</button>
<table id="sub_GetKC" border="1"></table>
<h3>GetCargoList</h3>
<button type="button" onclick="View.addRow('sub_GetCargoList', ['id', 'cgid', 'GID', 'ContractNo', 'cargoinfo_id', 'cargociq_id', 'name', 'Unit', 'UnitRate', 'U_PRICE', 'U_weight', 'weight', 'm_weight', 'price', 'price_agio', 'price_limit', 'Amount', 'tax_Amount', 'tax_Amount_RMB', 'pay_Amount', 'BoxCount', 'BoxWeight', 'Exporter', 'FactoryNo', 'Productiondate', 'currid', 'prepayments', 'balance', 'pay_prepayments', 'pay_balance', 'Paypart', 'tariff', 'tax', 'tax_zz', 'Declarenumber', 'Exchangerate', 'Exchangerate_Customs', 'tax_2', 'tax_zz_1', 'tax_zz_2', 'PreProportion', 'AMOUNT_WRITEOFFS', 'SEQUENCE', 'NAME_REF', 'Ename', 'SBYS', 'BZTCHNO', 'CargoType', 'REMARK', 'cicode', 'ciname', 'cicodeandname', 'ciqcode', 'ciqname', 'ciqcodeandname', 'UnitRef', 'paypartRef', 'codename', 'defaultrate', 'SPECIFICATIONS'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetCargoList')">删除行</button>
<table id="sub_GetCargoList" border="1"></table>
<h3>GetCargoList2</h3>
<button type="button" onclick="View.addRow('sub_GetCargoList2', ['CargoType', 'KINDPKGS', 'WEIGHT_ACT', 'BOXCOUNT_ACT', 'BOXCOUNT_REMAIN', 'Productiondate_min', 'Productiondate_max', 'ExpirationDate', 'AGENCRATE', 'MOREORLESS', 'WEIGHT_HT', 'BOXCOUNT_HT', 'Exchangerate_Cust', 'AGENCRATE_Cust', 'STOCKDATE_1', 'STOCKDATE_2'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetCargoList2')">删除行</button>
<table id="sub_GetCargoList2" border="1"></table>
<h3>GetCargoList_Audit</h3>
<button type="button" onclick="View.addRow('sub_GetCargoList_Audit', ['id', 'cgid', 'GID', 'ContractNo', 'cargoinfo_id', 'cargociq_id', 'name', 'Unit', 'UnitRate', 'U_PRICE', 'U_weight', 'weight', 'm_weight', 'price', 'price_agio', 'price_limit', 'Amount', 'tax_Amount', 'tax_Amount_RMB', 'pay_Amount', 'BoxCount', 'BoxWeight', 'Exporter', 'FactoryNo', 'Productiondate', 'currid', 'prepayments', 'balance', 'pay_prepayments', 'pay_balance', 'Paypart', 'tariff', 'tax', 'tax_zz', 'Declarenumber', 'Exchangerate', 'Exchangerate_Customs', 'tax_2', 'tax_zz_1', 'tax_zz_2', 'PreProportion', 'AMOUNT_WRITEOFFS', 'SEQUENCE', 'NAME_REF', 'Ename', 'SBYS', 'BZTCHNO', 'CargoType', 'REMARK', 'cicode', 'ciname', 'cicodeandname', 'ciqcode', 'ciqname', 'ciqcodeandname', 'UnitRef', 'paypartRef', 'codename', 'defaultrate', 'SPECIFICATIONS'])">添加行</button>
<button type="button" onclick="View.delRows('sub_GetCargoList_Audit')">删除行</button>
<table id="sub_GetCargoList_Audit" border="1"></table>
<div id="acts">
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CTN()">选择 CTN (GetCtnRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ywtype", "country", "cgid", "name", "AppNo", "ValidDate", "weight_t", "weight", "AutoAPPRef", "printedRef", "WriteoffsRef", "AppName", "APPREMARK", "id", "ContractNo", "HTH", "company", "companyname", "seller", "buyer", "STT", "countryid", "creator", "Auditor", "AuditorREF", "Mainstate", "MainstateRef", "Printed", "AutoAPP", "ShipCompany_id", "ShipCompanyRef", "BillNo", "BillType", "BillTypeREF", "BillTime", "Vessel", "Voyage", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "ContainerNo", "SealNo", "TransactionMethod", "PaymentMethods", "TransactionMethodRef", "PaymentMethodsRef", "SecurityDeposit", "CustomsReleaseDate", "SamplingDate_Plan", "SamplingDate_Act", "inspection_Signup_date", "inspection_no", "inspection_date", "creattime", "Audittime", "Freetime", "CIQ_licence", "CIQ_canbesearch", "tax_date", "tax_paydate", "port", "remark", "Writeoffs", "Paydate", "Prepaydate", "E_Billtime", "HDtime", "FinanceStatus", "FinanceStatusREF", "remark_2", "remark_3", "remark_4", "Sampling_need", "Sampling_needREF", "DeclareNumber", "Inspection_Storage", "Inspection_StorageREF", "DeliveryDate", "DeliveryAddress", "Contacter", "Tel", "Overfilled", "ReceiptStatus", "Receiptremark", "TRADINGAGENCY", "KCClear", "RCVMode", "RCVModeREF", "ACCDATE", "ContractStatus", "ISVOU", "VOUCHERNO", "OwnApp", "portRef", "TimeMark", "cicode", "ciname", "CIQ_canbesearchRef", "ReceiptStatusRef", "FactoryNo", "OP", "Maoli", "FHPROFIT", "LCPROFIT", "OTPROFIT", "HK_profit", "RZ_profit", "ZMQ", "MZBZ", "MZBZREF", "RecDate", "PortDays", "BUZTYPE", "BUZTYPEREF", "APPWEIGHT", "SELLERFULLNAME", "Exporter", "Exporter2", "Inspection_Buyer", "Inspection_BuyerRef", "Inspection_Contacter", "Inspection_Tel", "Inspection_DeliveryAddress", "Inspection_Email", "Inspection_Code", "HaveContract", "HaveCargoMark", "Productiondate", "BZTCHNO", "appusedweight", "HAVESAMPLE", "CHECKSAMPLE", "price", "price_agio", "CTN", "BILLTRANCNO", "SBYS", "BILL_RECEIVE_DATE", "BILL_SEND_DATE", "LOCK_EXCHANGERATE", "EXCHANGERATE", "Unsealdate", "ISREFORM", "InspectionNo", "IsRongZi", "MBLNOREPEAT", "LOADFINISH", "Agent", "Agent2", "Agent3", "CreateTime_2", "ResendTime", "Dock", "Customs_broker", "inspection_broker"]);
// the contract's company and country, chosen from their lists
// BillType, port, RCVMode, MZBZ, ShipCompany_id, TransactionMethod and PaymentMethods are codes of enums that have no values (6, 10, 23, 5, 1, 4): typed
View.choice("company", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "gid", "name");
View.choice("countryid", '<%= Url.Action("GetCountryRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "countryid", "country_idandname");
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
        ["company", "countryid"].forEach(function (n) { document.getElementById("c_" + n).value = View.col(loaded, n); });
        load_GetFeeList();
        load_GetCargoList();
        load_GetCargoList2();
        load_GetCargoList_Audit();
        load_GetKC();
    });
}
function load_GetFeeList() { View.load("sub_GetFeeList", '<%= Url.Action("GetFeeList") %>', { billno: View.col(loaded, "ContractNo"), Feetype: View.val("a_GetFeeList_Feetype", loaded, "Feetype"), sort: "" }, function () { View.editable("sub_GetFeeList"); }); }
function load_GetCargoList() { View.load("sub_GetCargoList", '<%= Url.Action("GetCargoList") %>', { condition: View.col(loaded, "ContractNo") }, function () { View.editable("sub_GetCargoList"); }); }
function load_GetCargoList2() { View.load("sub_GetCargoList2", '<%= Url.Action("GetCargoList2") %>', { condition: View.col(loaded, "ContractNo") }, function () { View.editable("sub_GetCargoList2"); }); }
function load_GetKC() { document.getElementById("sub_GetKC").deleted = []; View.load("sub_GetKC", '<%= Url.Action("GetKC") %>', { condition: View.key("k.contractno", View.col(loaded, "ContractNo")) }, function () { View.editable("sub_GetKC"); }); }
// a storage row of the contract (czstate 1 in, 3 out; ContractNo "*": the save inserts it under the contract), its cargo and warehouse chosen from their lists
function kcRow() {
    View.addRow('sub_GetKC', ['id', 'ContractNo', 'cargo_id', 'cargoname', 'czstate', 'czdate', 'innum', 'outnum', 'Quantity', 'kfstate', 'text']);
    var rows = document.getElementById('sub_GetKC').rowsData, r = rows[rows.length - 1];
    r.id = "0"; r.ContractNo = "*"; r.czstate = "1";
    View.table('sub_GetKC', rows); View.editable('sub_GetKC');
}
function pick_fee() { View.pickCell("sub_GetFeeList", '<%= Url.Action("GetFeeTypeRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { FeeName: "Name" }); }
function pick_feeCustomer() { View.pickCell("sub_GetFeeList", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { CustomerName: "CustName" }); }
function pick_kcCargo() { View.pickCell("sub_GetKC", '<%= Url.Action("GetCargoList") %>', { condition: View.col(loaded, "ContractNo") }, { cargo_id: "id", cargoname: "name" }); }
function pick_kfstate() { View.pickCell("sub_GetKC", '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, { kfstate: "CustName" }); }
function load_GetCargoList_Audit() { View.load("sub_GetCargoList_Audit", '<%= Url.Action("GetCargoList_Audit") %>', { condition: View.col(loaded, "ContractNo") }, function () { View.editable("sub_GetCargoList_Audit"); }); }
// a new fee of the contract: its own key, BsNo "*" (the save inserts it under the contract's number), the listed fee type,
// its enterer (the signed-in user: GetFeeList lists a user's own fees)
function feeRow() {
    View.addRow('sub_GetFeeList', ['GId', 'BsNo', 'FeeType', 'FeeName', 'CustomerName', 'UnitPrice', 'Quantity', 'Amount', 'Currency', 'ExChangerate']);
    var rows = document.getElementById('sub_GetFeeList').rowsData, r = rows[rows.length - 1];
    r.GId = View.guid(); r.BsNo = "*"; r.FeeType = View.val("a_GetFeeList_Feetype", loaded, "Feetype"); r.EnteroPerator = "<%= Session["USERID"] %>";
    View.table('sub_GetFeeList', rows); View.editable('sub_GetFeeList');
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), Receiptbody: "[]", Receiptdelbody: "[]", CargoBody: JSON.stringify(View.rowsOf("sub_GetCargoList")), CargoDelBody: JSON.stringify(document.getElementById("sub_GetCargoList").deleted || []), KCBody: JSON.stringify(View.rowsOf("sub_GetKC")), KCDelBody: JSON.stringify(document.getElementById("sub_GetKC").deleted || []), chfeebody: JSON.stringify(View.rowsOf("sub_GetFeeList")), chfeedelbody: JSON.stringify(document.getElementById("sub_GetFeeList").deleted || []) }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
        if (r.Success || r.success) load_GetFeeList();
        if (r.Success || r.success) load_GetCargoList();
        if (r.Success || r.success) load_GetCargoList2();
        if (r.Success || r.success) load_GetCargoList_Audit();
        if (r.Success || r.success) load_GetKC();
    });
}
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CTN() { View.picker("CTN", '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
