<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_Audit - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>Chfee_Audit - Index</h2>
<div id="bills">
start <input name="start" value="0" />
limit <input name="limit" value="100" />
sort <input name="sort" value="" />
condition <input name="condition" value="" />
<button type="button" onclick="bills()">GetBLListData</button>
</div>
<table id="blgrid" border="1"></table>
<div id="args">
bsno <input name="bsno" value="<%: Request["bsno"] %>" />
type <input name="type" value="<%: Request["type"] ?? "0" %>" />
optype <input name="optype" value="<%: Request["optype"] %>" />
isAll <input name="isAll" value="<%: Request["isAll"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
<button type="button" onclick="query()">GetDataList</button>
</div>
<table id="grid" border="1"></table>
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
function query() {
    post('<%= Url.Action("GetDataList") %>', 'args', '', function (r) {
        var rows = r.root || r.data || r.Data || r.rows || r, cols = [], h = '';
        if (!(rows instanceof Array)) rows = [rows];
        for (var c in rows[0] || {}) cols.push(c);
        h = '<tr><th>' + cols.join('</th><th>') + '</th></tr>';
        rows.forEach(function (o) { h += '<tr>' + cols.map(function (c) { var d = document.createElement('td'); d.textContent = text(o[c]); return d.outerHTML; }).join('') + '</tr>'; });
        document.getElementById('grid').innerHTML = h;
    });
}
function bills() {
    post('<%= Url.Action("GetBLListData") %>', 'bills', '', function (r) {
        var rows = r.data || [], cols = [], h = '', box = document.getElementById('args').getElementsByTagName('input');
        for (var c in rows[0] || {}) cols.push(c);
        h = '<tr><th>' + cols.join('</th><th>') + '</th></tr>';
        rows.forEach(function (o) { h += '<tr>' + cols.map(function (c) { var d = document.createElement('td'); d.textContent = text(o[c]); return d.outerHTML; }).join('') + '</tr>'; });
        var t = document.getElementById('blgrid');
        t.innerHTML = h;
        for (var i = 1; i < t.rows.length; i++) (function (o) { t.rows[i].onclick = function () { box.bsno.value = o.BSNO; box.optype.value = o.OPLB; box.isAll.value = '1'; query(); }; })(rows[i - 1]);
    });
}
bills();
query();
</script>
</asp:Content>
