<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnApply - CostEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpCtnApply - CostEdit</h2>
<div id="load">
condition <input name="condition" value="<%: Request["condition"] %>" />
sort <input name="sort" value="<%: Request["sort"] %>" />
printstr <input name="printstr" value="<%: Request["printstr"] ?? "false" %>" />
<button type="button" onclick="load()">GetCtnApplyCostSum</button>
</div>
<table id="fields"></table>
<div id="args">
data2 <input name="data2" value="<%: Request["data2"] %>" />
data3 <input name="data3" value="<%: Request["data3"] %>" />
body <input name="body" value="<%: Request["body"] ?? "[]" %>" />
<button type="button" onclick="save()">SaveCost</button>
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
var fields = ["LoginUserCode", "LoginUserName", "GID", "BSNO", "BSDATE", "SALE", "BSSTATUS", "OP", "GOODSNAME", "GOODTYPE", "PORTLOAD", "PORTDISCHARGE", "CTNALL", "CTNNUM", "ISOWNERBOOKING", "CUSTOMERNAME", "FACTORYNAME", "FACTORYADDR", "PLANCTNDATE", "REMARKS", "INPUTBY", "INPUTBYREF", "CTNNUMS", "INPUTTIME", "ISGOODSNAMESAME", "PREGOODSNAME", "CURGOODSNAME", "PRODUCTGOODSNAME", "PH", "DENSITY", "UNNO", "DCLASS", "SDCLASS", "PACKINGGROUP", "ISPOLLUTEOCEAN", "MELTINGPOINT", "BOILINGPOINT", "FLASHPOINT", "IMDG", "AUDITSTATUS", "AUDITBY", "AUDITBYREF", "AUDITTIME", "AUDITRESULT", "AGENTINPUTBY", "CYCLEDAYS", "CHANGERATE", "FULL_CTN_FREE_STORAGE_DAY", "FULL_CTN_OVER_STORAGE_RATE", "CLEAR_CTN_FREE_STORAGE_DAY", "CLEAR_CTN_OVER_STORAGE_RATE", "NO_CLEAR_CTN_FREE_STORAGE_DAY", "NO_CLEAR_CTN_OVER_STORAGE_RATE", "CTN_PRICE", "CTN_INCOME", "LOAD_FREE_USECTNE_DAY", "LOAD_OVER_USECTNE_RATE", "DEST_FREE_USECTNE_DAY", "DEST_OVER_USECTNE_RATE", "SLOAD_FREE_USECTNE_DAY", "SLOAD_OVER_USECTNE_RATE", "SDEST_FREE_USECTNE_DAY", "SDEST_OVER_USECTNE_RATE", "COSTRMB", "COSTUSD", "COSTTTL", "COSTAUDITSTATUS", "COSTAUDITBY", "COSTAUDITBYREF", "COSTAUDITTIME", "COSTAUDITRESULT", "COMPANYID", "MNGAUDITSTATUS", "MNGAUDITBY", "MNGAUDITBYREF", "MNGAUDITTIME", "AGENTNAME", "MNGAUDITRESULT"], t = document.getElementById('fields');
function row(f) { t.insertRow(-1).innerHTML = '<td>' + f + '</td><td><input id="f_' + f + '" /></td>'; }
fields.forEach(row);
function load() {
    post('<%= Url.Action("GetCtnApplyCostSum") %>', 'load', '', function (r) {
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
    post('<%= Url.Action("SaveCost") %>', 'args', 'data=' + encodeURIComponent(JSON.stringify(d)), function (r) {
        document.getElementById('out').textContent = JSON.stringify(r);
    });
}
</script>
</asp:Content>
