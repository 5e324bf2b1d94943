<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_invoiceapplication - BLEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>Chfee_invoiceapplication - BLEdit</h2>
<div id="load">
handle <input name="handle" value="<%: Request["handle"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
<button type="button" onclick="load()">GetData</button>
</div>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
body <input name="body" value="<%: Request["body"] ?? "[]" %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "GID", "BILLNO", "BILLSTATUS", "BILLSTATUSREF", "CUSTOMERNAME", "ACTUALCUSTOMERNAME", "CURRENCY", "RECVCURR", "INVOICENO", "INVOICENOREF", "INVOICECUSTNAME", "INVOICECATEGORY", "INVOICECATEGORYREF", "APPLYAMOUNT", "OTCURRAMOUNT", "INVAMOUNT", "AMOUNTCAPITAL", "RATE", "APPLICANT", "APPLICANTNAME", "APPLYTIME", "ENTERTIME", "OPERATOR", "OPERATETIME", "COMPANYID", "ISAPPLY", "REMARK", "BSNO", "MBLNO", "VESSELVOYAGE", "ETD", "POL", "POD", "CUSTRATENO", "CUSTADDRTEL", "CUSTBANK", "PAYCOMPANYID", "PAYCOMPANYREF", "FEEAMOUNT"], t = document.getElementById('fields');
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
