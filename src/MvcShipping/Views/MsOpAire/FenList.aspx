<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAire - FenList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAire - FenList</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>分单 (GetFenList: the house bills under this master, MASTERNO its BSNO, not the master itself)</h3>
<table id="t_fen" border="1"></table>
<table id="r_fen"></table><button type="button" onclick="addFen()">新分单</button><button type="button" onclick="View.setRow('t_fen', 'r_fen')">改行</button>
<button type="button" onclick="saveFen()">保存分单 (Save)</button><button type="button" onclick="deleteFen()">删除分单 (Delete)</button>
<script type="text/javascript">
// The master's house bills are bills of their own (op_aire) whose MASTERNO is the master's BSNO. 新分单 starts one with the master's
// air waybill number, dates, month and staff (BLTYPE 拼箱分票, which lets it share the master's MBLNO); 保存分单 saves the new rows and the
// chosen one (Save, each with the whole stored record under it); 删除分单 deletes the chosen ones (Delete; one with fees is refused).
var handle = View.query("handle") || "add", loaded = null, added = {};
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "BLFRT", "OTFRT", "HBLBLFRT", "HBLOTFRT", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "UNIT", "CBM", "GOODSNAME", "KGS", "CUSTOMSER", "AIRLINES", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "CLASS", "CURR", "CUSTVALUE", "CUSTOMVALUE", "FEEKGS", "PRICE", "TTLFREIGHT", "OTFEE", "HANDINGINFO", "ACCOUNTINFO", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PFREIGHT", "CFREIGHT", "PSTATEMENT", "CSTATEMENT", "PTAX", "CTAX", "POTFREIGHT", "COTFREIGHT", "PCARRIEROT", "CCARRIEROT", "PTOTAL", "CTOTAL", "OTFEE1", "OTFEE1AMOUNT", "OTFEE2", "OTFEE2AMOUNT", "OTFEE3", "OTFEE3AMOUNT", "OTFEE4", "OTFEE4AMOUNT", "OTFEE5", "OTFEE5AMOUNT", "OTFEE6", "OTFEE6AMOUNT", "OTFEE7", "OTFEE7AMOUNT", "OTFEE8", "OTFEE8AMOUNT", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "TRADETYPE", "TRADETERM", "ISSUEBY", "ISSUEDATE", "ISSUEPLACE", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
View.rowForm("t_fen", "r_fen", ["HBLNO", "CUSTOMERNAME", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "GOODSNAME", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "KGS", "CBM", "FEEKGS", "REMARK"]);
function loadFen() { added = {}; if (handle === "edit") View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("MASTERNO", loaded.BSNO) + " and B.BSNO<>'" + String(loaded.BSNO).replace(/'/g, "''") + "'" }, function (a) { View.table("t_fen", View.found(a)); }); }
function subs() { loadFen(); }
function addFen() { if (handle !== "edit") return; var keep = { BSNO: View.guid(), MASTERNO: loaded.BSNO, CUSTNO: "", BLTYPE: "拼箱分票" }; ["MBLNO", "ETD", "ETA", "ACCDATE", "VESSEL", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "OP", "SALE", "CUSTSERVICE", "SALEDEPT", "AIRLINES"].forEach(function (k) { keep[k] = View.text(loaded[k]); }); View.addFormRow("t_fen", "r_fen", keep); added[keep.BSNO] = true; }
function saveOne(h, rec, done) { var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: h, data: parts[0], data2: parts[1] }, done); }
function saveFen() {
    var rows = (document.getElementById("t_fen").rowsData || []).filter(function (r) { return added[r.BSNO] || View.chosen("t_fen").indexOf(r) >= 0; }), left = rows.length;
    if (!left) { alert("请选择记录"); return; }
    var done = function () { if (--left === 0) loadFen(); };
    rows.forEach(function (r) {
        if (added[r.BSNO]) saveOne("add", r, done);
        else View.post('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("BSNO", r.BSNO) }, function (a) { var d = View.record(a); ["HBLNO", "CUSTOMERNAME", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "GOODSNAME", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "KGS", "CBM", "FEEKGS", "REMARK"].forEach(function (k) { d[k] = View.text(r[k]); }); saveOne("edit", d, done); });
    });
}
function deleteFen() { var rows = View.need("t_fen"); if (!rows || !confirm("Delete?")) return; var left = rows.length; rows.forEach(function (r) { if (added[r.BSNO]) { if (--left === 0) loadFen(); return; } View.post('<%= Url.Action("Delete") %>', { data: JSON.stringify(r) }, function () { if (--left === 0) loadFen(); }); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
