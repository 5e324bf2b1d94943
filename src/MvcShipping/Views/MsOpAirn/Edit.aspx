<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAirn - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAirn - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBillList</h3><div>
<button type="button" onclick="load_GetBillList()">GetBillList</button>
</div><table id="t_GetBillList" border="1"></table>
<h3>GetFreightList</h3><div>
<button type="button" onclick="load_GetFreightList()">GetFreightList</button>
</div><table id="t_GetFreightList" border="1"></table>
<h3>GetCargoList</h3><div>
<button type="button" onclick="load_GetCargoList()">GetCargoList</button>
</div><table id="t_GetCargoList" border="1"></table>
<table id="r_GetCargoList"></table><button type="button" onclick="View.addFormRow('t_GetCargoList', 'r_GetCargoList', { BSNO: '*', GID: View.guid() })">新行</button><button type="button" onclick="View.setRow('t_GetCargoList', 'r_GetCargoList')">改行</button><button type="button" onclick="View.delRows('t_GetCargoList')">删行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "BLFRT", "OTFRT", "HBLBLFRT", "HBLOTFRT", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "UNIT", "CBM", "GOODSNAME", "KGS", "CUSTOMSER", "AIRLINES", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "CLASS", "CURR", "CUSTVALUE", "CUSTOMVALUE", "FEEKGS", "PRICE", "TTLFREIGHT", "OTFEE", "HANDINGINFO", "ACCOUNTINFO", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PFREIGHT", "CFREIGHT", "PSTATEMENT", "CSTATEMENT", "PTAX", "CTAX", "POTFREIGHT", "COTFREIGHT", "PCARRIEROT", "CCARRIEROT", "PTOTAL", "CTOTAL", "OTFEE1", "OTFEE1AMOUNT", "OTFEE2", "OTFEE2AMOUNT", "OTFEE3", "OTFEE3AMOUNT", "OTFEE4", "OTFEE4AMOUNT", "OTFEE5", "OTFEE5AMOUNT", "OTFEE6", "OTFEE6AMOUNT", "OTFEE7", "OTFEE7AMOUNT", "OTFEE8", "OTFEE8AMOUNT", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "TRADETYPE", "TRADETERM", "ISSUEBY", "ISSUEDATE", "ISSUEPLACE", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR", "FLYTIME", "CY1", "CY2", "CY3", "PORT1", "PORT2", "PORT3", "SUPERVISE", "TRANSFER", "TRANSFER_REMARK", "PVALUEFEE", "CVALUEFEE", "STREMARK", "TRANSREMARK", "TimeMark"]);
View.billPicks("fields", ["VESSEL", "VOYNO"]); // an air bill's VESSEL and VOYNO are its flight, not a ship's
function load_GetBillList() { if (loaded) View.fetch('<%= Url.Action("GetBillList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetBillList", View.found(a)); }); }
View.rowForm("t_GetCargoList", "r_GetCargoList", ["GID", "BSNO", "SEQUENCE", "CARGOGID", "CARGO_CODE", "CARGONAME", "BOXCOUNT", "M_WEIGHT", "WEIGHT", "CBM", "CBM_REMARK", "PRICETYPE", "PRICE", "AMOUNT", "PRICE_2", "AMOUNT_2", "PACKAGE", "TH1", "TH2"]);
function load_GetCargoList() { if (loaded) View.fetch('<%= Url.Action("GetCargoList") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetCargoList", View.found(a)); document.getElementById("t_GetCargoList").deleted = []; }); }
// The freight plans' rates (OpAirn_Freight_Detail) for the bill's customer, to its port of discharge where it has one.
function load_GetFreightList() { if (loaded) View.fetch('<%= Url.Action("GetFreightList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("P.CUSTOMERNAME", loaded.CUSTOMERNAME) + (loaded.PORTDISCHARGEID ? " and " + View.key("D.PORTDISCHARGEID", loaded.PORTDISCHARGEID) : "") }, function (a) { View.table("t_GetFreightList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetBillList(); load_GetFreightList(); load_GetCargoList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition"), BLTYPE: View.query("BLTYPE") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); if (handle === "add" && View.query("BLTYPE")) document.getElementById("f_BLTYPE").value = View.query("BLTYPE"); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 3); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], data3: parts[2], CargoBody: JSON.stringify(document.getElementById("t_GetCargoList").rowsData || []), CargoDelBody: JSON.stringify(document.getElementById("t_GetCargoList").deleted || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["MBLNO", "CUSTNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
