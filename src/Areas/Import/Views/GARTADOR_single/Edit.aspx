<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="GARTADOR_single - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>进口合同单票 (GARTADOR_single - Edit)</h2>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<div id="acts">
<div><button type="button" onclick="pick_OP()">选择 OP (GetUserRefList)</button></div>
<div><button type="button" onclick="pick_CTN()">选择 CTN (GetCtnRefList)</button></div>
</div>
<table id="result" border="1"></table>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["ywtype", "country", "cgid", "name", "AppNo", "ValidDate", "weight_t", "weight", "AutoAPPRef", "printedRef", "WriteoffsRef", "AppName", "APPREMARK", "id", "ContractNo", "HTH", "company", "companyname", "seller", "buyer", "STT", "countryid", "creator", "Auditor", "AuditorREF", "Mainstate", "MainstateRef", "Printed", "AutoAPP", "ShipCompany_id", "ShipCompanyRef", "BillNo", "BillType", "BillTypeREF", "BillTime", "Vessel", "Voyage", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "ContainerNo", "SealNo", "TransactionMethod", "PaymentMethods", "TransactionMethodRef", "PaymentMethodsRef", "SecurityDeposit", "CustomsReleaseDate", "SamplingDate_Plan", "SamplingDate_Act", "inspection_Signup_date", "inspection_no", "inspection_date", "creattime", "Audittime", "Freetime", "CIQ_licence", "CIQ_canbesearch", "tax_date", "tax_paydate", "port", "remark", "Writeoffs", "Paydate", "Prepaydate", "E_Billtime", "HDtime", "FinanceStatus", "FinanceStatusREF", "remark_2", "remark_3", "remark_4", "Sampling_need", "Sampling_needREF", "DeclareNumber", "Inspection_Storage", "Inspection_StorageREF", "DeliveryDate", "DeliveryAddress", "Contacter", "Tel", "Overfilled", "ReceiptStatus", "Receiptremark", "TRADINGAGENCY", "KCClear", "RCVMode", "RCVModeREF", "ACCDATE", "ContractStatus", "ISVOU", "VOUCHERNO", "OwnApp", "portRef", "TimeMark", "cicode", "ciname", "CIQ_canbesearchRef", "ReceiptStatusRef", "FactoryNo", "OP", "Maoli", "FHPROFIT", "LCPROFIT", "OTPROFIT", "HK_profit", "RZ_profit", "ZMQ", "MZBZ", "MZBZREF", "RecDate", "PortDays", "BUZTYPE", "BUZTYPEREF", "APPWEIGHT", "SELLERFULLNAME", "Exporter", "Exporter2", "Inspection_Buyer", "Inspection_BuyerRef", "Inspection_Contacter", "Inspection_Tel", "Inspection_DeliveryAddress", "Inspection_Email", "Inspection_Code", "HaveContract", "HaveCargoMark", "Productiondate", "BZTCHNO", "appusedweight", "HAVESAMPLE", "CHECKSAMPLE", "price", "price_agio", "CTN", "BILLTRANCNO", "SBYS", "BILL_RECEIVE_DATE", "BILL_SEND_DATE", "LOCK_EXCHANGERATE", "EXCHANGERATE", "Unsealdate", "ISREFORM", "InspectionNo", "IsRongZi", "MBLNOREPEAT", "LOADFINISH", "Agent", "Agent2", "Agent3", "CreateTime_2", "ResendTime", "Dock", "Customs_broker", "inspection_broker", "boxcount", "amount", "BilltypeREF", "OPBillTime", "Shuidan_Time", "Jianyizheng_Time", "AutoAPP_Time", "HXD_Time", "MODIFIEDUSER", "MODIFIEDTIME"]);
// the contract's company and country, chosen from their lists (as on GARTADOR's form)
View.choice("company", '<%= Url.Action("GetcompanyList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "gid", "name");
View.choice("countryid", '<%= Url.Action("GetCountryRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }, "countryid", "country_idandname");
// BillType, port, RCVMode, MZBZ, ShipCompany_id, TransactionMethod and PaymentMethods are codes of enums that have no values (6, 10, 23, 5, 1, 4): typed
function load() {
    View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) {
        loaded = View.found(r)[0] || {}; View.fill("fields", loaded); ["company", "countryid"].forEach(function (f) { document.getElementById("c_" + f).value = View.col(loaded, f); });
    });
}
function save() {
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(View.read("fields", loaded)), Receiptbody: "[]", Receiptdelbody: "[]", KCBody: "[]", KCDelBody: "[]", chfeebody: "[]", chfeedelbody: "[]" }, function (r) {
        var d = r.Data || r.data;
        if ((r.Success || r.success) && d && typeof d === "object" && !(d instanceof Array)) { loaded = d; handle = "edit"; View.fill("fields", loaded); }
    });
}
function pick_OP() { View.picker("OP", '<%= Url.Action("GetUserRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "", dbname: View.col(loaded, "dbname") }); }
function pick_CTN() { View.picker("CTN", '<%= Url.Action("GetCtnRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "" }); }
load();
</script>
</asp:Content>
