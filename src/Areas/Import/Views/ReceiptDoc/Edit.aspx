<%@ Page Language="C#" MasterPageFile="~/Areas/Import/Views/Shared/SiteChild.Master" Inherits="System.Web.Mvc.ViewPage" Title="ReceiptDoc - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>ReceiptDoc - Edit</h2>
<table id="fields"></table>
<div id="args">
BSNO <input name="BSNO" value="<%: Request["BSNO"] %>" />
DocBodyDel <input name="DocBodyDel" value="<%: Request["DocBodyDel"] %>" />
<button type="button" onclick="save()">SaveDoc</button>
</div>
<div id="more">
condition <input name="condition" value="" />
<button type="button" onclick="act('<%= Url.Action("GetDocList") %>')">GetDocList</button>
<button type="button" onclick="act('<%= Url.Action("GetDocPubList") %>')">GetDocPubList</button>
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
var fields = ["GID", "R_GID", "RECEIPTTYPE", "BSNO", "URL", "Driect_URL", "MODIFIEDUSER", "MODIFIEDUSERRef", "MODIFIEDTIME"], t = document.getElementById('fields');
function row(f) { t.insertRow(-1).innerHTML = '<td>' + f + '</td><td><input id="f_' + f + '" /></td>'; }
fields.forEach(row);
function save() {
    var d = {};
    fields.forEach(function (f) { var v = document.getElementById('f_' + f).value; if (v !== '') d[f] = v; });
    post('<%= Url.Action("SaveDoc") %>', 'args', 'DocBody=' + encodeURIComponent(JSON.stringify([d])), function (r) {
        document.getElementById('out').textContent = JSON.stringify(r);
    });
}
function act(url) { post(url, 'more', '', function (r) { document.getElementById('out').textContent = JSON.stringify(r); }); }
</script>
</asp:Content>
