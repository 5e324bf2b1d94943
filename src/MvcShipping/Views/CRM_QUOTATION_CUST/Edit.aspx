<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="CRM_QUOTATION_CUST - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>CRM_QUOTATION_CUST - Edit</h2>
<div id="load">
handle <input name="handle" value="<%: Request["handle"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
BLTYPE <input name="BLTYPE" value="<%: Request["BLTYPE"] %>" />
<button type="button" onclick="load()">GetData</button>
</div>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
DetailBody <input name="DetailBody" value="<%: Request["DetailBody"] ?? "[]" %>" />
DetailDelBody <input name="DetailDelBody" value="<%: Request["DetailDelBody"] ?? "[]" %>" />
CARRIERBody <input name="CARRIERBody" value="<%: Request["CARRIERBody"] ?? "[]" %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "GID", "BLTYPE", "BLSTATUS_REF", "BLSTATUS", "CLIENTGID", "SHORTNAME", "DESCRIPTION", "SALE", "QUOTATIONDATE", "ASKDATE", "CORPID", "PORTLOAD", "PORTDISCHARGE", "LANE", "CARRIER", "ETD", "ETA", "ENTREPORT", "TT", "GOODSNAME", "REMARK", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "CONTACTNAME", "VALIDDATE", "WEEK", "TimeMark", "PORTLOAD_REF", "PORTDISCHARGE_REF", "TEL", "EMAIL", "CTN", "CTNNUM", "CTN2", "CTNNUM2", "_20GP", "_40GP", "_40HC", "_45", "VALIDDATE_END", "GETBJ"], t = document.getElementById('fields');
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
