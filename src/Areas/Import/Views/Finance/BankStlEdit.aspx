<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="Finance - BankStlEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>Finance - BankStlEdit</h2>
<div id="load">
handle <input name="handle" value="<%: Request["handle"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
<button type="button" onclick="load()">GetBankStlData</button>
</div>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
<button type="button" onclick="save()">SaveBankStl</button>
</div>
<div id="more">
condition <input name="condition" value="" />
start <input name="start" value="0" />
limit <input name="limit" value="100" />
sort <input name="sort" value="" />
billno <input name="billno" value="" />
addbody <input name="addbody" value="" />
data <input name="data" value="" />
bill <input name="bill" value="" />
body <input name="body" value="" />
<button type="button" onclick="act('<%= Url.Action("GetAddBankFinalList") %>')">GetAddBankFinalList</button>
<button type="button" onclick="act('<%= Url.Action("AddBankStlBill") %>')">AddBankStlBill</button>
<button type="button" onclick="act('<%= Url.Action("DelBankStlBill") %>')">DelBankStlBill</button>
<button type="button" onclick="act('<%= Url.Action("SubmitBankStl") %>')">SubmitBankStl</button>
<button type="button" onclick="act('<%= Url.Action("SubmitBackBankStl") %>')">SubmitBackBankStl</button>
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
var fields = ["LoginUserCode", "LoginUserName", "GID", "F_NO", "F_CURRENCY", "F_AMOUNT", "CUSTOMER", "BANKID", "ENDDATE", "DAYS", "INTEREST_RATE", "INTEREST", "INTERESTUSD", "EXCHANGERATE", "ISFEE", "ISFEEREF", "F_TYPE", "REMARK", "RMBAMOUNT", "HANDFEE", "TELXFEE", "OTFEE", "TTLAMOUNTRMB", "FINEFEE", "RMBVALUE", "OP", "OPREF", "ENTERDATE", "BSNO", "CUSTNO"], t = document.getElementById('fields');
function row(f) { t.insertRow(-1).innerHTML = '<td>' + f + '</td><td><input id="f_' + f + '" /></td>'; }
fields.forEach(row);
function load() {
    post('<%= Url.Action("GetBankStlData") %>', 'load', '', function (r) {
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
    post('<%= Url.Action("SaveBankStl") %>', 'args', 'data=' + encodeURIComponent(JSON.stringify(d)), function (r) {
        document.getElementById('out').textContent = JSON.stringify(r);
    });
}
function act(url) { post(url, 'more', '', function (r) { document.getElementById('out').textContent = JSON.stringify(r); }); }
</script>
</asp:Content>
