<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="UseApproval - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>UseApproval - Edit</h2>
<div id="load">
app_id <input name="app_id" value="<%: Request["app_id"] %>" />
cargo_id <input name="cargo_id" value="<%: Request["cargo_id"] %>" />
<button type="button" onclick="load()">GetAppCargo</button>
</div>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
Receiptbody <input name="Receiptbody" value="<%: Request["Receiptbody"] ?? "[]" %>" />
Receiptdelbody <input name="Receiptdelbody" value="<%: Request["Receiptdelbody"] ?? "[]" %>" />
AppstateBody <input name="AppstateBody" value="<%: Request["AppstateBody"] ?? "[]" %>" />
AppstateDelBody <input name="AppstateDelBody" value="<%: Request["AppstateDelBody"] ?? "[]" %>" />
CargoBody <input name="CargoBody" value="<%: Request["CargoBody"] ?? "[]" %>" />
CargoDelBody <input name="CargoDelBody" value="<%: Request["CargoDelBody"] ?? "[]" %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "country", "cgid", "name", "AppNo", "ValidDate", "weight", "ywtype", "id", "ContractNo", "HTH", "company", "companyname", "countryid", "creator", "Mainstate", "MainstateRef", "Writeoffs", "Printed", "AutoAPP", "Ex_sailingdate", "Sailingdate", "ArrivalDate", "creattime", "port", "remark", "OwnApp", "portRef", "TimeMark", "CTN", "MODIFIEDUSER", "MODIFIEDTIME"], t = document.getElementById('fields');
function row(f) { t.insertRow(-1).innerHTML = '<td>' + f + '</td><td><input id="f_' + f + '" /></td>'; }
fields.forEach(row);
function load() {
    post('<%= Url.Action("GetAppCargo") %>', 'load', '', function (r) {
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
