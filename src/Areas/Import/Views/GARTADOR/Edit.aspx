<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="GARTADOR - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>GARTADOR - Edit</h2>
<div id="load">
handle <input name="handle" value="<%: Request["handle"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
<button type="button" onclick="load()">GetData</button>
</div>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
Receiptbody <input name="Receiptbody" value="<%: Request["Receiptbody"] ?? "[]" %>" />
Receiptdelbody <input name="Receiptdelbody" value="<%: Request["Receiptdelbody"] ?? "[]" %>" />
CargoBody <input name="CargoBody" value="<%: Request["CargoBody"] ?? "[]" %>" />
CargoDelBody <input name="CargoDelBody" value="<%: Request["CargoDelBody"] ?? "[]" %>" />
KCBody <input name="KCBody" value="<%: Request["KCBody"] ?? "[]" %>" />
KCDelBody <input name="KCDelBody" value="<%: Request["KCDelBody"] ?? "[]" %>" />
chfeebody <input name="chfeebody" value="<%: Request["chfeebody"] ?? "[]" %>" />
chfeedelbody <input name="chfeedelbody" value="<%: Request["chfeedelbody"] ?? "[]" %>" />
<button type="button" onclick="save()">Save</button>
</div>
<pre id="out"></pre>
<script type="text/javascript">
function post(url, box, more, done) {
    var x = new XMLHttpRequest(), f = box ? document.getElementById(box).getElementsByTagName('input') : [], p = more ? [more] : [];
    for (var i = 0; i < f.length; i++) p.push(f[i].name + '=' + encodeURIComponent(f[i].value));
    x.open('POST', url);
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
    x.onload = function () { var r; try { r = JSON.parse(x.responseText); } catch (e) { r = null; } document.getElementById('out').textContent = r ? '' : x.responseText; if (r) done(r); };
    x.send(p.join('&'));
}
function text(v) { return v == null ? '' : typeof v == 'object' ? JSON.stringify(v) : String(v); }
var fields = ["LoginUserCode", "LoginUserName", "ywtype", "country", "cgid", "name", "AppNo", "ValidDate", "weight_t", "weight", "AutoAPPRef", "printedRef", "WriteoffsRef", "AppName", "APPREMARK", "id", "ContractNo", "HTH", "company", "companyname", "seller", "buyer", "STT", "countryid", "creator", "Auditor", "AuditorREF", "Mainstate", "MainstateRef", "Printed", "AutoAPP", "ShipCompany_id", "ShipCompanyRef", "BillNo", "BillType", "BillTypeREF", "BillTime", "Vessel", "Voyage", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "ContainerNo", "SealNo", "TransactionMethod", "PaymentMethods", "TransactionMethodRef", "PaymentMethodsRef", "SecurityDeposit", "CustomsReleaseDate", "SamplingDate_Plan", "SamplingDate_Act", "inspection_Signup_date", "inspection_no", "inspection_date", "creattime", "Audittime", "Freetime", "CIQ_licence", "CIQ_canbesearch", "tax_date", "tax_paydate", "port", "remark", "Writeoffs", "Paydate", "Prepaydate", "E_Billtime", "HDtime", "FinanceStatus", "FinanceStatusREF", "remark_2", "remark_3", "remark_4", "Sampling_need", "Sampling_needREF", "DeclareNumber", "Inspection_Storage", "Inspection_StorageREF", "DeliveryDate", "DeliveryAddress", "Contacter", "Tel", "Overfilled", "ReceiptStatus", "Receiptremark", "TRADINGAGENCY", "KCClear", "RCVMode", "RCVModeREF", "ACCDATE", "ContractStatus", "ISVOU", "VOUCHERNO", "OwnApp", "portRef", "TimeMark", "cicode", "ciname", "CIQ_canbesearchRef", "ReceiptStatusRef", "FactoryNo", "OP", "Maoli", "FHPROFIT", "LCPROFIT", "OTPROFIT", "HK_profit", "RZ_profit", "ZMQ", "MZBZ", "MZBZREF", "RecDate", "PortDays", "BUZTYPE", "BUZTYPEREF", "APPWEIGHT", "SELLERFULLNAME", "Exporter", "Exporter2", "Inspection_Buyer", "Inspection_BuyerRef", "Inspection_Contacter", "Inspection_Tel", "Inspection_DeliveryAddress", "Inspection_Email", "Inspection_Code", "HaveContract", "HaveCargoMark", "Productiondate", "BZTCHNO", "appusedweight", "HAVESAMPLE", "CHECKSAMPLE", "price", "price_agio", "CTN", "BILLTRANCNO", "SBYS", "BILL_RECEIVE_DATE", "BILL_SEND_DATE", "LOCK_EXCHANGERATE", "EXCHANGERATE", "Unsealdate", "ISREFORM", "InspectionNo", "IsRongZi", "MBLNOREPEAT", "LOADFINISH", "Agent", "Agent2", "Agent3", "CreateTime_2", "ResendTime", "Dock", "Customs_broker", "inspection_broker"], t = document.getElementById('fields');
function row(f) { t.insertRow(-1).innerHTML = '<td>' + f + '</td><td><input id="f_' + f + '" /></td>'; }
fields.forEach(row);
function load() {
    post('<%= Url.Action("GetData") %>', 'load', '', function (r) {
        var d = r.data || r.Data || r.root || r;
        if (d instanceof Array) d = d[0];
        if (!d || typeof d != 'object') return;
        if (!fields.length) for (var k in d) { fields.push(k); row(k); }
        fields.forEach(function (f) { document.getElementById('f_' + f).value = text(d[f]); });
    });
}
load();
function save() {
    var d = {};
    fields.forEach(function (f) { var v = document.getElementById('f_' + f).value; if (v !== '') d[f] = v; });
    post('<%= Url.Action("Save") %>', 'args', 'data=' + encodeURIComponent(JSON.stringify(d)), function (r) {
        document.getElementById('out').textContent = JSON.stringify(r);
    });
}
</script>
</asp:Content>
