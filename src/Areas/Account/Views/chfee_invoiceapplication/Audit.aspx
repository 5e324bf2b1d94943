<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="Chfee_invoiceapplication - Audit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>Chfee_invoiceapplication - Audit</h2>
<div id="args">
start <input name="start" value="<%: Request["start"] ?? "0" %>" />
limit <input name="limit" value="<%: Request["limit"] ?? "100" %>" />
sort <input name="sort" value="<%: Request["sort"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
isaudit <input name="isaudit" value="<%: Request["isaudit"] %>" />
<button type="button" onclick="query()">GetAuditDataList</button>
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
    post('<%= Url.Action("GetAuditDataList") %>', 'args', '', function (r) {
        var rows = r.root || r.data || r.Data || r.rows || r, cols = [], h = '';
        if (!(rows instanceof Array)) rows = [rows];
        for (var c in rows[0] || {}) cols.push(c);
        h = '<tr><th>' + cols.join('</th><th>') + '</th></tr>';
        rows.forEach(function (o) { h += '<tr>' + cols.map(function (c) { var d = document.createElement('td'); d.textContent = text(o[c]); return d.outerHTML; }).join('') + '</tr>'; });
        document.getElementById('grid').innerHTML = h;
    });
}
query();
</script>
</asp:Content>
