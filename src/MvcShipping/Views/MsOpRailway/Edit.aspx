<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpRailway - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpRailway - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetCustomRefList</h3><div>
<button type="button" onclick="load_GetCustomRefList()">GetCustomRefList</button>
</div><table id="t_GetCustomRefList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "CREATETIME", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "TRANSNO", "TRAINNO", "TRANSTYPE", "BLTYPE", "TRANSDIRECT", "CARRIER", "PLACELOADID", "PlACERECEIPT", "PLACELOAD", "PLACELOADENAME", "DESTINATIONID", "DESTINATION", "DESTINATIONENAME", "DESTINATIONDETAIL", "PLACETRANSITID", "PLACETRANSIT", "PLACETRANSITENAME", "SETOUTDATE", "TRAINREPORTDATE", "TRAINDAY", "STATIONTIME", "ETA", "PREVESSEL", "PREVOY", "VESSELDAY", "CUSTOMDATE", "CUSTOMCLEARDATE", "CUSTOMTRANSITCORP", "REPLACEDOCDATE", "SHENCODE", "CODESTATUS", "SHENCODETIME", "GIVECODETIME", "ARRIVEPLACETRANSIT", "SETOUTPLACETRANSIT", "TRANSITDAY", "RETRAINNO", "FRPLACETRANSITID", "FRPLACETRANSIT", "ARRIVEFRPLACETRANSIT", "ARRIVALDATE", "RECTNTYPE", "RECTNDATE", "ONROADDATE", "ONROADPLACE", "RETURNCTNCORP", "RETURNDATE", "RECEIVECTNDATE", "RECEIVEYARD", "CTNSOURCE", "CTNALL", "CTNNUM", "CNTRNO", "SEALNO", "FRSEALNO", "PKGS", "KINDPKGS", "CBM", "GOODSNAME", "KGS", "CTNWEIGHT", "ORDERNO", "ISVOU", "VOUNO", "REMARK", "DOC", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "ISPRINTPR"]);
View.billPicks("fields");
function load_GetCustomRefList() { if (loaded) View.fetch('<%= Url.Action("GetCustomRefList") %>', { bsno: loaded.BSNO }, function (a) { View.table("t_GetCustomRefList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetCustomRefList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: "[]", ctnbody: "[]" }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["MBLNO", "CUSTNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
