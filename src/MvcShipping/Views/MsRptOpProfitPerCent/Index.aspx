<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsRptOpProfitPerCent - Index" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsRptOpProfitPerCent - Index</h2>
<div id="args">
objName <input name="objName" value="<%: Request["objName"] %>" />
strOPLB <input name="strOPLB" value="<%: Request["strOPLB"] %>" />
strBSTYPE <input name="strBSTYPE" value="<%: Request["strBSTYPE"] %>" />
strSALES <input name="strSALES" value="<%: Request["strSALES"] %>" />
strOP <input name="strOP" value="<%: Request["strOP"] %>" />
strCUSTOMER <input name="strCUSTOMER" value="<%: Request["strCUSTOMER"] %>" />
strBSSOURCE <input name="strBSSOURCE" value="<%: Request["strBSSOURCE"] %>" />
strBSSOURCEDETAIL <input name="strBSSOURCEDETAIL" value="<%: Request["strBSSOURCEDETAIL"] %>" />
strVESSEL <input name="strVESSEL" value="<%: Request["strVESSEL"] %>" />
strVOYNO <input name="strVOYNO" value="<%: Request["strVOYNO"] %>" />
strEXPDATEBGN <input name="strEXPDATEBGN" value="<%: Request["strEXPDATEBGN"] %>" />
strEXPDATEEND <input name="strEXPDATEEND" value="<%: Request["strEXPDATEEND"] %>" />
strETDDATEBGN <input name="strETDDATEBGN" value="<%: Request["strETDDATEBGN"] %>" />
strETDDATEEND <input name="strETDDATEEND" value="<%: Request["strETDDATEEND"] %>" />
strACCDATEBGN <input name="strACCDATEBGN" value="<%: Request["strACCDATEBGN"] %>" />
strACCDATEEND <input name="strACCDATEEND" value="<%: Request["strACCDATEEND"] %>" />
<button type="button" onclick="query()">GetCompareSourceGainInfo</button>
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
    post('<%= Url.Action("GetCompareSourceGainInfo") %>', 'args', '', function (r) {
        var rows = r.root || r.data || r.Data || r.rows || r.list || r.records || r.dataList || r.Datas || r, cols = [], h = '';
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
