<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - Edit</h2>
<div id="upImportBill">ImportBill <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> <button type="button" onclick="upload('<%= Url.Action("ImportBill") %>', 'upImportBill')">ImportBill</button></div>
<div id="upImportCtn">ImportCtn <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> <button type="button" onclick="upload('<%= Url.Action("ImportCtn") %>', 'upImportCtn')">ImportCtn</button></div>
<div id="upImportMN">ImportMN <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> <button type="button" onclick="upload('<%= Url.Action("ImportMN") %>', 'upImportMN')">ImportMN</button></div>
<pre id="upload"></pre>
<script type="text/javascript">function upload(url, box) { var d = new FormData(), f = document.getElementById(box).getElementsByTagName('input'), x = new XMLHttpRequest(); for (var i = 0; i < f.length; i++) if (f[i].type != 'file') d.append(f[i].name, f[i].value); else if (f[i].files.length) d.append(f[i].name, f[i].files[0]); x.open('POST', url); x.onload = function () { document.getElementById('upload').textContent = x.responseText; }; x.send(d); }</script>
<div id="load">
handle <input name="handle" value="<%: Request["handle"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
<button type="button" onclick="load()">GetData</button>
</div>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
data2 <input name="data2" value="<%: Request["data2"] %>" />
data3 <input name="data3" value="<%: Request["data3"] %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "MANIFESTSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "VOYNO", "ETD", "CLOSINGDATE", "ETA", "PLACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "CONTRACTNO", "KGS", "CUSTOMSER", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "VESSELID", "ISSUEPLACEID", "HSCODE", "TRANSTATUS", "EDIREMARK", "SERVICECONTRACTNO", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "SHIPAGENCY", "ISPRINTPR"], t = document.getElementById('fields');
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
