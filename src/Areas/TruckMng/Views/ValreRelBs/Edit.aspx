<%@ Page Language="C#" MasterPageFile="~/Areas/TruckMng/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="ValreRelBs - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>ValreRelBs - Edit</h2>
<div id="load">
handle <input name="handle" value="<%: Request["handle"] %>" />
condition <input name="condition" value="<%: Request["condition"] %>" />
<button type="button" onclick="load()">GetData</button>
</div>
<table id="fields"></table>
<div id="args">
opstatus <input name="opstatus" value="<%: Request["opstatus"] ?? "add" %>" />
ctnbody <input name="ctnbody" value="<%: Request["ctnbody"] ?? "[]" %>" />
ctndelbody <input name="ctndelbody" value="<%: Request["ctndelbody"] ?? "[]" %>" />
fixbody <input name="fixbody" value="<%: Request["fixbody"] ?? "[]" %>" />
fixdelbody <input name="fixdelbody" value="<%: Request["fixdelbody"] ?? "[]" %>" />
chfeebody <input name="chfeebody" value="<%: Request["chfeebody"] ?? "[]" %>" />
chfeedelbody <input name="chfeedelbody" value="<%: Request["chfeedelbody"] ?? "[]" %>" />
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
var fields = ["LoginUserCode", "LoginUserName", "BillNo", "LrDate", "JzDate", "UserCode", "UserName", "OrgCode", "OrgName", "LogisticsNo", "CustCode", "CustName", "CustName_Ref", "CustDate", "VoyVeg", "VoyVeg_Ref", "EtDate", "EndPortDate", "MblNo", "SalesCode", "SalesCode_Ref", "SalesName", "DispatchCode", "DispatchCode_Ref", "DispatchName", "SendYardCode", "SendYardCode_Ref", "SendYardName", "RtnYardCode", "RtnYard", "DstArea", "DetiNation", "DetiLinkTel", "DetiLinkMan", "Remark", "BsType", "BsType_Ref", "BillStatus", "BillStatus_Ref", "FeeStatus", "FeeStatus_Ref", "GId", "TimeMark", "CustLikeManCode", "CustLikeManName", "CustTel", "NeadLoadDate", "NeedArriveDate", "BillRises1", "FeeOpStatus", "FeeOpStatus_Ref", "VoyVegSe", "GoodsName", "PcType", "TruckNo"], t = document.getElementById('fields');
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
