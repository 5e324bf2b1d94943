<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAiri - FenList" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAiri - FenList</h2>

<table id="fields"></table>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>分单 (GetFenList: the house bills under this master, MASTERNO its BSNO, not the master itself)</h3>
<table id="t_fen" border="1"></table>
<table id="r_fen"></table><button type="button" onclick="addFen()">新分单</button><button type="button" onclick="View.setRow('t_fen', 'r_fen')">改行</button>
<button type="button" onclick="saveFen()">保存分单 (SaveFen)</button><button type="button" onclick="deleteFen()">删除分单 (DeleteFen)</button><button type="button" onclick="cancelFen()">取消分单 (CancelFenAdd)</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "BLFRT", "OTFRT", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "UNIT", "CBM", "GOODSNAME", "KGS", "CUSTOMSER", "AIRLINES", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "FEEKGS", "ORDTYPE", "ORDERNO", "ISVOU", "VOUNO", "REMARK", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CHANGEDOCDATE", "SERVICE", "CUSTOMVALUE", "CLASS", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "FENPIAO", "TRADETYPE", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
// a new house bill is keyed MASTERNO * (SaveFen inserts it under the master's BSNO) with a BSNO of its own; the master's dates and month go with it; BLTYPE 空运分票, which lets it keep the master's MBLNO when it is saved again on Edit or BillEdit (Save)
View.rowForm("t_fen", "r_fen", ["HBLNO", "CUSTOMERNAME", "SHIPPER", "CONSIGNEE", "GOODSNAME", "PKGS", "KINDPKGS", "KGS", "CBM", "REMARK"]);
function loadFen() { if (loaded && loaded.BSNO) View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("MASTERNO", loaded.BSNO) + " and B.BSNO<>'" + String(loaded.BSNO).replace(/'/g, "''") + "'" }, function (a) { View.table("t_fen", View.found(a)); }); }
function subs() { loadFen(); }
function addFen() { if (!loaded || !loaded.BSNO) return; View.addFormRow("t_fen", "r_fen", { BSNO: View.guid(), MASTERNO: "*", CUSTNO: "", ACCDATE: loaded.ACCDATE || "", ETA: loaded.ETA || "", ETD: loaded.ETD || "", MBLNO: loaded.MBLNO || "", BLTYPE: "空运分票" }); }
function saveFen() { View.post('<%= Url.Action("SaveFen") %>', { bsno: loaded.BSNO, fenbody: JSON.stringify(View.rowsOf("t_fen")) }, function (r) { if (r.Success) loadFen(); }); }
// CancelFenAdd takes the chosen house bills out of the master (each becomes a master of its own, on the Index).
function cancelFen() { var rows = View.need("t_fen"); if (!rows || !confirm("CancelFenAdd?")) return; View.post('<%= Url.Action("CancelFenAdd") %>', { data: JSON.stringify(rows) }, loadFen); }
function deleteFen() { var rows = View.need("t_fen"); if (!rows || !confirm("DeleteFen?")) return; View.post('<%= Url.Action("DeleteFen") %>', { fenbody: JSON.stringify(rows) }, loadFen); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
