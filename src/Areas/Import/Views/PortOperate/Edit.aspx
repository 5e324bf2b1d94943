<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="PortOperate - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>PortOperate - Edit</h2>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
Receiptbody <input name="Receiptbody" value="<%: Request["Receiptbody"] ?? "[]" %>" />
Receiptdelbody <input name="Receiptdelbody" value="<%: Request["Receiptdelbody"] ?? "[]" %>" />
CargoBody <input name="CargoBody" value="<%: Request["CargoBody"] ?? "[]" %>" />
CargoDelBody <input name="CargoDelBody" value="<%: Request["CargoDelBody"] ?? "[]" %>" />
AppstateBody <input name="AppstateBody" value="<%: Request["AppstateBody"] ?? "[]" %>" />
AppstateDelBody <input name="AppstateDelBody" value="<%: Request["AppstateDelBody"] ?? "[]" %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "country", "cgid", "name", "AppNo", "ValidDate", "weight", "ywtype", "id", "ContractNo", "HTH", "seller", "buyer", "STT", "countryid", "company", "companyname", "creator", "Auditor", "Mainstate", "MainstateRef", "ShipCompany_id", "BillNo", "BillType", "BillTime", "Vessel", "Voyage", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "ContainerNo", "SealNo", "TransactionMethod", "PaymentMethods", "SecurityDeposit", "CustomsReleaseDate", "SamplingDate_Plan", "SamplingDate_Act", "inspection_Signup_date", "inspection_no", "inspection_date", "TimeMark", "cicode", "ciname", "creattime", "Audittime", "Freetime", "CIQ_licence", "CIQ_canbesearch", "tax_date", "tax_paydate", "port", "remark", "portRef", "LOCK_EXCHANGERATE", "EXCHANGERATE", "Unsealdate", "Paydate", "Prepaydate", "MODIFIEDUSER", "MODIFIEDTIME"], t = document.getElementById('fields');
function row(f) { t.insertRow(-1).innerHTML = '<td>' + f + '</td><td><input id="f_' + f + '" /></td>'; }
fields.forEach(row);
function save() {
    var d = {};
    fields.forEach(function (f) { var v = document.getElementById('f_' + f).value; if (v !== '') d[f] = v; });
    post('<%= Url.Action("Save") %>', 'args', 'data=' + encodeURIComponent(JSON.stringify(d)), function (r) {
        document.getElementById('out').textContent = JSON.stringify(r);
    });
}
</script>
</asp:Content>
