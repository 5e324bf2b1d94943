<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - FeeEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>铁路运输应付货款登记新增\修改视图 (MsOpRailway - FeeEdit)</h2>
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
ctnbody <input name="ctnbody" value="<%: Request["ctnbody"] ?? "[]" %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "BSNO", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "CREATETIME", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "TRANSNO", "TRAINNO", "TRANSTYPE", "BLTYPE", "TRANSDIRECT", "CARRIER", "PLACELOADID", "PlACERECEIPT", "PLACELOAD", "PLACELOADENAME", "DESTINATIONID", "DESTINATION", "DESTINATIONENAME", "DESTINATIONDETAIL", "PLACETRANSITID", "PLACETRANSIT", "PLACETRANSITENAME", "SETOUTDATE", "TRAINREPORTDATE", "TRAINDAY", "STATIONTIME", "ETA", "PREVESSEL", "PREVOY", "VESSELDAY", "CUSTOMDATE", "CUSTOMCLEARDATE", "CUSTOMTRANSITCORP", "REPLACEDOCDATE", "SHENCODE", "CODESTATUS", "SHENCODETIME", "GIVECODETIME", "ARRIVEPLACETRANSIT", "SETOUTPLACETRANSIT", "TRANSITDAY", "RETRAINNO", "FRPLACETRANSITID", "FRPLACETRANSIT", "ARRIVEFRPLACETRANSIT", "ARRIVALDATE", "RECTNTYPE", "RECTNDATE", "ONROADDATE", "ONROADPLACE", "RETURNCTNCORP", "RETURNDATE", "RECEIVECTNDATE", "RECEIVEYARD", "CTNSOURCE", "CTNALL", "CTNNUM", "CNTRNO", "SEALNO", "FRSEALNO", "PKGS", "KINDPKGS", "CBM", "GOODSNAME", "KGS", "CTNWEIGHT", "ORDERNO", "ISVOU", "VOUNO", "REMARK", "DOC", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "ISPRINTPR"], t = document.getElementById('fields');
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
