<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ImportTrade - FeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>贸易合同 (ImportTrade - FeeEdit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CTN()">选择 CTN (GetCtnRefList)</button></div>
<div><button type="button" onclick="pick_KINDPKGS()">选择 KINDPKGS (GetCodePackageList)</button></div>
<div> <button type="button" onclick="MsChFee_GetDataList()">MsChFee_GetDataList 费用代码</button></div>
<div> <button type="button" onclick="MsChFee_GetAuditDataList()">MsChFee_GetAuditDataList</button></div>
<div> <button type="button" onclick="MsChFee_GetAuditDataList_ALL()">MsChFee_GetAuditDataList_ALL</button></div>
<div><label>newStatus <input id="a_MsChFee_Audit_newStatus" value="0" /></label> <label>USERID <input id="f_USERID" value="" /></label> <label>CanDo <input id="a_MsChFee_Audit_CanDo" value="" /></label> <button type="button" onclick="MsChFee_Audit()">MsChFee_Audit</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
View.choice("USERID", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "GID", "CodeAndName");   // the user, chosen from the users' list
var handle = View.query("handle") || "add", loaded = null;   // the contract's fees (billno: its ContractNo, as ch_fee.BsNo holds it)
View.form("fields", ["ywtype", "country", "cgid", "name", "AppNo", "ValidDate", "weight_t", "weight", "AutoAPPRef", "printedRef", "WriteoffsRef", "AppName", "APPREMARK", "id", "ContractNo", "HTH", "company", "companyname", "seller", "buyer", "STT", "countryid", "creator", "Auditor", "AuditorREF", "Mainstate", "MainstateRef", "Printed", "AutoAPP", "ShipCompany_id", "ShipCompanyRef", "BillNo", "BillType", "BillTypeREF", "BillTime", "Vessel", "Voyage", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "ContainerNo", "SealNo", "TransactionMethod", "PaymentMethods", "TransactionMethodRef", "PaymentMethodsRef", "SecurityDeposit", "CustomsReleaseDate", "SamplingDate_Plan", "SamplingDate_Act", "inspection_Signup_date", "inspection_no", "inspection_date", "creattime", "Audittime", "Freetime", "CIQ_licence", "CIQ_canbesearch", "tax_date", "tax_paydate", "port", "remark", "Writeoffs", "Paydate", "Prepaydate", "E_Billtime", "HDtime", "FinanceStatus", "FinanceStatusREF", "remark_2", "remark_3", "remark_4", "Sampling_need", "Sampling_needREF", "DeclareNumber", "Inspection_Storage", "Inspection_StorageREF", "DeliveryDate", "DeliveryAddress", "Contacter", "Tel", "Overfilled", "ReceiptStatus", "Receiptremark", "TRADINGAGENCY", "KCClear", "RCVMode", "RCVModeREF", "ACCDATE", "ContractStatus", "ISVOU", "VOUCHERNO", "OwnApp", "portRef", "TimeMark", "cicode", "ciname", "CIQ_canbesearchRef", "ReceiptStatusRef", "FactoryNo", "OP", "Maoli", "FHPROFIT", "LCPROFIT", "OTPROFIT", "HK_profit", "RZ_profit", "ZMQ", "MZBZ", "MZBZREF", "RecDate", "PortDays", "BUZTYPE", "BUZTYPEREF", "APPWEIGHT", "SELLERFULLNAME", "Exporter", "Exporter2", "Inspection_Buyer", "Inspection_BuyerRef", "Inspection_Contacter", "Inspection_Tel", "Inspection_DeliveryAddress", "Inspection_Email", "Inspection_Code", "HaveContract", "HaveCargoMark", "Productiondate", "BZTCHNO", "appusedweight", "HAVESAMPLE", "CHECKSAMPLE", "price", "price_agio", "CTN", "BILLTRANCNO", "SBYS", "BILL_RECEIVE_DATE", "BILL_SEND_DATE", "LOCK_EXCHANGERATE", "EXCHANGERATE", "Unsealdate", "ISREFORM", "InspectionNo", "IsRongZi", "MBLNOREPEAT", "LOADFINISH", "Agent", "Agent2", "Agent3", "CreateTime_2", "ResendTime", "Dock", "Customs_broker", "inspection_broker", "Selled_Ref", "Supplier_Billno", "Other_Billno", "Owner_Ref", "Buy_Type", "Buy_Op", "Country_Ref", "shipcompany_Ref", "Bill_ExpressNo", "paydate_ref", "paydate_b_ref", "Agents_paydate", "Agents_b_paydate", "CargoType", "CargoType_Ref", "CargoName", "Ename", "BoxCount", "KINDPKGS", "Weight", "weight_Ref", "factoryno", "productiondate_min", "productiondate_max", "price_limit", "amount", "pay_amount", "pay_amount_RMBes", "Currency", "Price", "price_RMBes", "STORAGENAME", "GOODSPACK", "GOODSPACKSTOCK_Ref", "GOODSSTOCK_Ref", "StoreDays", "CargoDays", "PreProportion", "Prepayments", "prepayments_RMBes", "prepayments_RMB", "Exchange_Pre", "Prepaydate_Agent", "Balance", "Balance_RMBes", "Balance_RMB", "Exchange_Balance", "Balancepaydate", "Balancepaydate_Agent", "Prepaydate_sett", "Balancepaydate_sett", "AllCostes", "BasePricees", "AllCost", "BasePrice", "AllPayment", "FundsUsed", "FEESTATUS", "tax_1", "tax_zz_1", "tax_1_es", "tax_zz_1_es", "tax", "tax_bt", "BSNO", "OPLBNAME", "CORPID", "GID", "SEQUENCE", "PUBLIC_AMOUNT", "PUBLIC_SETTLEMENT", "PUBLIC_REMAIN", "LOCAL_AMOUNT", "LOCAL_SETTLEMENT", "LOCAL_REMAIN", "WEIGHT_ACT", "WEIGHT_REMAIN", "BOXCOUNT_ACT", "BOXCOUNT_REMAIN", "WEIGHT_HT", "BOXCOUNT_HT", "DZCE", "ExpirationDate", "SALEINFO", "SPECIFICATIONS", "remark_5", "remark_6", "WMSDATE", "DeliveryInfo", "STOCKDATE_1", "STOCKDATE_2", "FUNDDATE_1", "FUNDDATE_2", "PAYCOMPANY", "MOREORLESS", "MOREORLESSCOUNT"]);
function load() {
    View.fetch('<%= Url.Action("GetChfee") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded);
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), CargoBody: "[]", CargoDelBody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CTN() { View.picker("CTN", '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
function pick_KINDPKGS() { View.picker("KINDPKGS", '<%= Url.Action("GetCodePackageList", "BasicDataRef", new { area = "CommMng" }) %>', {  }); }
function MsChFee_GetDataList() {
    View.load("result", '<%= Url.Action("GetDataList", "MsChFee") %>', { billno: View.query("billno"), sort: "" });
}
function MsChFee_GetAuditDataList() {
    View.load("result", '<%= Url.Action("GetAuditDataList", "MsChFee") %>', { billno: View.query("billno"), sort: "" });
}
function MsChFee_GetAuditDataList_ALL() {
    View.load("result", '<%= Url.Action("GetAuditDataList_ALL", "MsChFee") %>', { billno: View.query("billno"), sort: "" });
}
function MsChFee_Audit() {
    var rows = View.need(View.last || "grid"); if (!rows) return;
    View.post('<%= Url.Action("Audit", "MsChFee") %>', { newStatus: View.val("a_MsChFee_Audit_newStatus", loaded, "newStatus"), list: JSON.stringify(rows), USERID: View.val("f_USERID", loaded, "USERID"), CanDo: View.val("a_MsChFee_Audit_CanDo", loaded, "CanDo") }, function (r) { if (r.Success || r.success) load(); });
}
load();
</script>
</asp:Content>
