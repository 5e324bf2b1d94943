<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="Finance - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>Finance - Edit</h2>
<div id="load">
handle <input name="handle" value="<%: Request["handle"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
<button type="button" onclick="load()">GetData</button>
</div>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
FinanceFee <input name="FinanceFee" value="<%: Request["FinanceFee"] %>" />
FinanceBank <input name="FinanceBank" value="<%: Request["FinanceBank"] %>" />
<button type="button" onclick="save()">Save</button>
</div>
<div id="more">
condition <input name="condition" value="" />
bill <input name="bill" value="" />
billno <input name="billno" value="" />
addbody <input name="addbody" value="" />
data <input name="data" value="" />
F_NO <input name="F_NO" value="" />
body <input name="body" value="" />
start <input name="start" value="0" />
limit <input name="limit" value="100" />
<button type="button" onclick="act('<%= Url.Action("GetBankList") %>')">GetBankList</button>
<button type="button" onclick="act('<%= Url.Action("DeleteBank") %>')">DeleteBank</button>
<button type="button" onclick="act('<%= Url.Action("GetBodyList") %>')">GetBodyList</button>
<button type="button" onclick="act('<%= Url.Action("GetBodyAddList") %>')">GetBodyAddList</button>
<button type="button" onclick="act('<%= Url.Action("AddBill") %>')">AddBill</button>
<button type="button" onclick="act('<%= Url.Action("DelBill") %>')">DelBill</button>
<button type="button" onclick="act('<%= Url.Action("SubmitAudit") %>')">SubmitAudit</button>
<button type="button" onclick="act('<%= Url.Action("SubmitAuditBack") %>')">SubmitAuditBack</button>
<button type="button" onclick="act('<%= Url.Action("GetFinanceBody") %>')">GetFinanceBody</button>
<button type="button" onclick="act('<%= Url.Action("SaveBody") %>')">SaveBody</button>
<button type="button" onclick="act('<%= Url.Action("CreateBodyFee") %>')">CreateBodyFee</button>
<button type="button" onclick="act('<%= Url.Action("DeleteBody") %>')">DeleteBody</button>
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
var fields = ["LoginUserCode", "LoginUserName", "F_NO", "MAINNO", "F_STATUS", "F_CURRENCY", "F_AMOUNT", "CUSTOMER", "REMARK", "OP", "OPREF", "ENTERDATE", "STARTDATE", "ENDDATE", "BANKENDDATE", "DAYS", "CUSTSTLAMOUNT", "CUSTBALAMOUNT", "BANKSTLAMOUNT", "BANKBALAMOUNT", "FINANCE_BANK", "BANK_INTEREST_RATE", "BANK_INTEREST", "CUST_INTEREST_RATE", "CUST_INTEREST", "BANK_EXCHANGERATE", "CUST_EXCHANGERATE", "CUSTSTLSTATUS", "BANKNAME"], t = document.getElementById('fields');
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
function act(url) { post(url, 'more', '', function (r) { document.getElementById('out').textContent = JSON.stringify(r); }); }
</script>
</asp:Content>
