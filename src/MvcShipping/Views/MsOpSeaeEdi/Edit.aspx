<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeaeEdi - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>委托单处理填写页面 (MsOpSeaeEdi - Edit)</h2>
<div id="load">
handle <input name="handle" value="<%: Request["handle"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
<button type="button" onclick="load()">GetData</button>
</div>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
data2 <input name="data2" value="<%: Request["data2"] %>" />
body <input name="body" value="<%: Request["body"] ?? "[]" %>" />
cargobody <input name="cargobody" value="<%: Request["cargobody"] ?? "[]" %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "MFNO", "CORPID", "BSNO", "MASTERNO", "EDITYPE", "EDISTATUS", "INPUTBY", "INPUTDATE", "CUSTNO", "MBLNO", "HBLNO", "SHIPPERNAME", "SHIPPERADDR1", "SHIPPERADDR2", "SHIPPERADDR3", "SHIPPERCITY", "SHIPPERPROVINCE", "SHIPPERPOSTCODE", "SHIPPERCOUNTRY", "SHIPPERATTN", "SHIPPERTEL", "CONSIGNEENAME", "CONSIGNEEADDR1", "CONSIGNEEADDR2", "CONSIGNEEADDR3", "CONSIGNEECITY", "CONSIGNEEPROVINCE", "CONSIGNEEPOSTCODE", "CONSIGNEECOUNTRY", "CONSIGNEEATTN", "CONSIGNEETEL", "ISSAMECONSIGNEE", "NOTIFYPARTYNAME", "NOTIFYPARTYADDR1", "NOTIFYPARTYADDR2", "NOTIFYPARTYADDR3", "NOTIFYPARTYCITY", "NOTIFYPARTYPROVINCE", "NOTIFYPARTYPOSTCODE", "NOTIFYPARTYCOUNTRY", "NOTIFYPARTYATTN", "NOTIFYPARTYTEL", "NOTIFYPARTY2NAME", "NOTIFYPARTY2ADDR1", "NOTIFYPARTY2ADDR2", "NOTIFYPARTY2ADDR3", "NOTIFYPARTY2CITY", "NOTIFYPARTY2PROVINCE", "NOTIFYPARTY2POSTCODE", "NOTIFYPARTY2COUNTRY", "NOTIFYPARTY2ATTN", "NOTIFYPARTY2TEL", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "VESSEL", "VOYNO", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "SERVICE", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "KGS", "CBM", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "HUMIDITY", "FREIGHTAGMNO", "SHIPIMO", "CARRIERID", "ORDERNO", "FILEROLE", "PACKINGTYPE", "SHIPSERVICENO", "TRANSTYPE", "FILETYPE", "ISLASTHBL", "BLFRT", "ISSUEPLACE", "ETDTIME", "AGENTID", "CNTRSEALNO", "SENDTIME", "STATUS", "YARD", "CHANGERESON", "CARRIER", "DCARRIER", "FORWARDER", "CNTRNO", "CTNNUM", "REMARKS", "ARVESSEL", "ARVOYNO", "ARSHIPSERVICENO", "ARSHIPIMO"], t = document.getElementById('fields');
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
