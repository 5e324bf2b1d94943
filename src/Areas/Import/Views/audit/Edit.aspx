<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="audit - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>audit - Edit</h2>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
CargoBody <input name="CargoBody" value="<%: Request["CargoBody"] ?? "[]" %>" />
CargoDelBody <input name="CargoDelBody" value="<%: Request["CargoDelBody"] ?? "[]" %>" />
Receiptbody <input name="Receiptbody" value="<%: Request["Receiptbody"] ?? "[]" %>" />
Receiptdelbody <input name="Receiptdelbody" value="<%: Request["Receiptdelbody"] ?? "[]" %>" />
AppstateBody <input name="AppstateBody" value="<%: Request["AppstateBody"] ?? "[]" %>" />
AppstateDelBody <input name="AppstateDelBody" value="<%: Request["AppstateDelBody"] ?? "[]" %>" />
AuditStatus <input name="AuditStatus" value="<%: Request["AuditStatus"] %>" />
AuditStatusDel <input name="AuditStatusDel" value="<%: Request["AuditStatusDel"] %>" />
AuditStatusBody <input name="AuditStatusBody" value="<%: Request["AuditStatusBody"] ?? "[]" %>" />
AuditStatusDelBody <input name="AuditStatusDelBody" value="<%: Request["AuditStatusDelBody"] ?? "[]" %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "cgid", "name", "country", "AppNo", "ValidDate", "weight", "Inspection_Buyer", "Inspection_Contacter", "Inspection_Tel", "Inspection_Email", "Inspection_Code", "Inspection_DeliveryAddress", "CTN", "BILLTRANCNO", "ywtype", "id", "ContractNo", "HTH", "seller", "company", "companyname", "buyer", "STT", "countryid", "creator", "Auditor", "Mainstate", "MainstateRef", "ShipCompany_id", "BillNo", "BillType", "BillTime", "Vessel", "Voyage", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "ContainerNo", "SealNo", "TransactionMethod", "PaymentMethods", "SecurityDeposit", "TimeMark", "cicode", "ciname", "creattime", "Audittime", "Freetime", "port", "remark", "portRef", "CIQ_licence", "CIQ_canbesearch", "TRADINGAGENCY", "MZBZ", "HaveContract", "HaveCargoMark", "HAVESAMPLE", "CHECKSAMPLE", "MBLNOREPEAT", "MODIFIEDUSER", "MODIFIEDTIME"], t = document.getElementById('fields');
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
