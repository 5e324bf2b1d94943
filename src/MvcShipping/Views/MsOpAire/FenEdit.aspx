<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAire - FenEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAire - FenEdit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>分单 (GetFenList)</h3><table id="t_fen" border="1"></table>
<script type="text/javascript">
// 分提单号登记: the chosen master's house bills; a double click opens one (GetData by its BSNO) in the form, 保存 saves it (Save, edit).
var handle = View.query("handle") || "add", loaded = null, master = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "BLFRT", "OTFRT", "HBLBLFRT", "HBLOTFRT", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "UNIT", "CBM", "GOODSNAME", "KGS", "CUSTOMSER", "AIRLINES", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "CLASS", "CURR", "CUSTVALUE", "CUSTOMVALUE", "FEEKGS", "PRICE", "TTLFREIGHT", "OTFEE", "HANDINGINFO", "ACCOUNTINFO", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PFREIGHT", "CFREIGHT", "PSTATEMENT", "CSTATEMENT", "PTAX", "CTAX", "POTFREIGHT", "COTFREIGHT", "PCARRIEROT", "CCARRIEROT", "PTOTAL", "CTOTAL", "OTFEE1", "OTFEE1AMOUNT", "OTFEE2", "OTFEE2AMOUNT", "OTFEE3", "OTFEE3AMOUNT", "OTFEE4", "OTFEE4AMOUNT", "OTFEE5", "OTFEE5AMOUNT", "OTFEE6", "OTFEE6AMOUNT", "OTFEE7", "OTFEE7AMOUNT", "OTFEE8", "OTFEE8AMOUNT", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "TRADETYPE", "TRADETERM", "ISSUEBY", "ISSUEDATE", "ISSUEPLACE", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
function loadFen() { if (master) View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("MASTERNO", master.BSNO) + " and B.BSNO<>'" + String(master.BSNO).replace(/'/g, "''") + "'" }, function (a) { View.table("t_fen", View.found(a)); }); }
document.getElementById("t_fen").onopen = function (row) { View.post('<%= Url.Action("GetData") %>', { handle: "edit", condition: View.key("BSNO", row.BSNO) }, function (r) { loaded = View.record(r); View.fill("fields", loaded); }); };
function save() { if (!loaded || loaded === master) { alert("请选择记录"); return; } var parts = View.parts(View.entered("fields", loaded), 2); View.post('<%= Url.Action("Save") %>', { opstatus: "edit", data: parts[0], data2: parts[1] }, function (r) { var d = View.record(r); if (r.Success !== false && d && d.BSNO) { loaded = d; View.fill("fields", loaded); } loadFen(); }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = master = View.record(r); View.fill("fields", loaded); if (handle === "edit") loadFen(); });
</script>
</asp:Content>
