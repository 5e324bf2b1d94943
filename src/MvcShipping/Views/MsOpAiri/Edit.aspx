<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpAiri - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpAiri - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetFenList</h3><div>
<button type="button" onclick="load_GetFenList()">GetFenList</button>
<fieldset id="p_SaveFen"><legend>SaveFen</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_SaveFen()">SaveFen</button></fieldset>
<span id="p_DeleteFen"><button type="button" onclick="act_DeleteFen()">DeleteFen</button></span>
</div><table id="t_GetFenList" border="1"></table>
<table id="r_GetFenList"></table><button type="button" onclick="View.addRow('t_GetFenList', 'r_GetFenList', { BSNO: loaded.BSNO })">新行</button><button type="button" onclick="View.setRow('t_GetFenList', 'r_GetFenList')">改行</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "BLFRT", "OTFRT", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "UNIT", "CBM", "GOODSNAME", "KGS", "CUSTOMSER", "AIRLINES", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "FEEKGS", "ORDTYPE", "ORDERNO", "ISVOU", "VOUNO", "REMARK", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CHANGEDOCDATE", "SERVICE", "CUSTOMVALUE", "CLASS", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "FENPIAO", "TRADETYPE", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
View.rowForm("t_GetFenList", "r_GetFenList", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "ETD", "ETA", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "BLFRT", "OTFRT", "MARKS", "DESCRIPTION", "PKGS", "KINDPKGS", "UNIT", "CBM", "GOODSNAME", "KGS", "CUSTOMSER", "AIRLINES", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "FEEKGS", "ORDTYPE", "ORDERNO", "ISVOU", "VOUNO", "REMARK", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CHANGEDOCDATE", "SERVICE", "CUSTOMVALUE", "CLASS", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "FENPIAO", "TRADETYPE", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
function load_GetFenList() { if (loaded) View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetFenList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetFenList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1] }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["MBLNO", "CUSTNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
function act_SaveFen() { var rows = View.need("t_GetFenList"); if (!rows) return; var f = View.read("p_SaveFen"); if (!f.bsno) f.bsno = loaded.BSNO; f.fenbody = JSON.stringify(rows); View.post('<%= Url.Action("SaveFen") %>', f, function () { load_GetFenList(); }); }
function act_DeleteFen() { var rows = View.need("t_GetFenList"); if (!rows) return; if (!confirm("DeleteFen?")) return; var f = View.read("p_DeleteFen"); f.fenbody = JSON.stringify(rows); View.post('<%= Url.Action("DeleteFen") %>', f, function () { load_GetFenList(); }); }
</script>
</asp:Content>
