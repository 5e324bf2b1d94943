<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpCtnBsCard - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpCtnBsCard - Edit</h2>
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
data4 <input name="data4" value="<%: Request["data4"] %>" />
iscreatefee <input name="iscreatefee" value="<%: Request["iscreatefee"] ?? "false" %>" />
feetype <input name="feetype" value="<%: Request["feetype"] ?? "2" %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "GID", "CTNNO", "CTNPROP", "BSNO", "FEESTATUS", "APPLYNO", "CUSTOMERNAME", "GOODSNAME", "PREGOODSNAME", "ETD", "NETD", "ETA", "AGENTNAME", "CUR_PORT", "CUR_DATE", "CYCLE_DAY", "CYCLE_CNTDAY", "IS_RETURE_EMPTY", "IS_POD_CLEAN", "IS_BOOKING", "I_CUSTNO", "I_ETD", "I_ETA", "I_MBLNO", "I_CUSTNAME", "I_CARRIER", "I_CONTRACT", "I_PORTLOAD_CNT_TIME", "I_PORTLOAD", "I_ARRIVALDATE", "I_DEST_CNT_TIME", "I_DEST_RTCNT_TIME", "I_DESTPORT_STATOIN", "I_DESTPORT", "CUSTNO", "OP", "BOOKGOODNAME", "TRUCKNAME", "TRUCKLINKNAME", "TRUCKLINKTEL", "CURSTATOIN", "LOADADDR", "CUSTOMGOODNAME", "MBLNO", "CARRIER", "PORTLOAD_STATOIN", "PORTLOAD_CNT_TIME", "NPORTLOAD_CNT_TIME", "LOADFACTORY", "PORTLOAD", "PORTLOAD_FREE_DAYS", "PORTLOAD_OVER_DAYS", "PORTLOAD_OVER_DAYS_FEE", "PORTLOAD_OVER_DAYS_AMT", "DESTPORT", "ARRIVALDATE", "DESTAGENTNAME", "DEST_CNT_TIME", "DEST_RTCNT_TIME", "DESTPORT_STATOIN", "DESTPORT_FREE_DAYS", "DESTPORT_OVER_DAYS", "DESTPORT_OVER_DAYS_FEE", "DESTPORT_OVER_DAYS_AMT", "DETAIN_CTN_DAYS", "PRE_CNT_TIME", "REMARKS", "INPUTBY", "INPUTBYREF", "INPUTTIME", "AUDITSTATUS", "AUDITBY", "AUDITBYREF", "AUDITTIME", "AUDITRESULT", "ISCLOSE", "CLOSEDATE", "IS_PUTCTN", "PUTCTNDATE", "REPAIRSTATUS", "CLEARINGSTATUS", "COMPANYID", "RMBDR", "RMBCR", "USDDR", "USDCR", "XSFUSDDR", "OTUSDDR", "XSFRMBDR", "OTRMBDR", "XSFDRTTLINUSD", "GXFUSDDR", "HDFDR", "OTDRTTLINUSD", "TTLDRINUSD", "TTLCRINUSD", "PROFITINUSD", "DAYPROFITINUSD", "OPPROFITINUSD", "CTNRENT", "RENTPROFITINUSD", "ACPROFITINUSD", "LINES", "RTCNT_TIME"], t = document.getElementById('fields');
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
