<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="WMS - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>WMS - Edit</h2>

<table id="fields"></table>
<button type="button" onclick="View.picker('CUSTOMERNAME', '<%= Url.Action("GetCustomRefList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: '' })">选择 CUSTOMERNAME</button>
<table id="result" border="1"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetWMSINList</h3><div>
<button type="button" onclick="load_GetWMSINList()">GetWMSINList</button>
</div><table id="t_GetWMSINList" border="1"></table>
<table id="r_GetWMSINList"></table><button type="button" onclick="View.addFormRow('t_GetWMSINList', 'r_GetWMSINList', { GID: View.guid(), ASSOCIATEDNO: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetWMSINList', 'r_GetWMSINList')">改行</button><button type="button" onclick="delIn()">删行</button>
<h3>GetWMSRATE</h3><table id="t_GetWMSRATE" border="1"></table>
<table id="r_GetWMSRATE"></table><button type="button" onclick="View.addFormRow('t_GetWMSRATE', 'r_GetWMSRATE', { GID: View.guid(), BSNO: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetWMSRATE', 'r_GetWMSRATE')">改行</button><button type="button" onclick="delRate()">删行</button>
<button type="button" onclick="saveRates()">只保存费率 (SaveRate)</button><button type="button" onclick="delRates()">删除选中费率 (DelRate)</button>
<h3>费率明细 (GetWMSRATEDetailList)</h3><table id="t_rateDetail" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["GID", "WMSNO", "WMSDATE", "CUSTOMERNAME", "WMSOP", "STOREMAN", "CREATEUSER", "CREATETIME", "MODIFIEDUSER", "MODIFIEDTIME", "ISDELETE", "DELETEUSER", "DELETETIME", "ARCLIENT", "TRUCKNAME", "ISLOCK", "LOCKTIME", "LOCKUSER", "GOODSNAME", "GOODSMODEL", "CHARGEUNIT", "GOODSPACK", "GOODSPACKSTOCK", "GOODSRKSL", "GOODSSTOCK", "ARFEE", "APFEE", "FREESTORAGEPERIOD", "ASSOCIATEDNO", "BLNO", "CONTRACTNO", "CLIENTCODEOLD", "CLIENTNAMEOLD", "STORAGENAME", "CORPID", "STARTBILLINGDATE", "CUSTOMNO", "CUSTNO", "GOODSSTANDARD", "GOODSPACKACTUAL", "GOODSRKSLACTUAL", "FREESTORAGEPERIODAP", "STARTBILLINGDATEAP", "ISCHANGE", "AREANAME", "MARKETVALUE", "BANKVALUE", "BZTCHNO", "CLIENTBSNO", "CARGO_GID"]);
// The receipt's goods lines (WMS_IN, under its ASSOCIATEDNO): a new line's bill number is * (inserted), a taken-out line goes in WMSINBodyDel.
View.rowForm("t_GetWMSINList", "r_GetWMSINList", ["GID", "ASSOCIATEDNO", "BLNO", "CNTRNO", "GOODSNAME", "GOODSRKSL", "KINDPKGS", "STORAGENAME", "AREANAME", "REMARK"]);
var inDel = [];
// The receipt's rates (WMS_RATE, under its BSNO, the receipt's ASSOCIATEDNO): FEETYPE 1 收, 2 付; a new rate's BSNO is * (Save gives it the receipt's).
View.rowForm("t_GetWMSRATE", "r_GetWMSRATE", ["GID", "BSNO", "FEETYPE", "FEENAME", "FEEGRADE", "FEESCALE", "FEEPRICE", "ADDPRICE", "CAPPRICE", "FEEUNIT", "ENDBILLINGDATE", "REMARK"]);
var rateDel = [];
function load_GetWMSRATE() { if (loaded) View.fetch('<%= Url.Action("GetWMSRATE") %>', { start: 0, limit: 1000, sort: "", condition: View.key("BSNO", loaded.ASSOCIATEDNO || loaded.GID) }, function (a) { View.table("t_GetWMSRATE", View.found(a)); rateDel = []; }); }
function delRate() { var t = document.getElementById("t_GetWMSRATE"), gone = View.need("t_GetWMSRATE"); if (!gone) return; rateDel = rateDel.concat(gone.filter(function (r) { return r.BSNO !== "*"; })); View.table("t_GetWMSRATE", t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; })); }
function load_GetWMSINList() { if (loaded) View.fetch('<%= Url.Action("GetWMSINList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("ASSOCIATEDNO", loaded.ASSOCIATEDNO || loaded.GID) }, function (a) { View.table("t_GetWMSINList", View.found(a)); inDel = []; }); }
function delIn() { var t = document.getElementById("t_GetWMSINList"), gone = View.need("t_GetWMSINList"); if (!gone) return; inDel = inDel.concat(gone.filter(function (r) { return r.ASSOCIATEDNO !== "*"; })); View.table("t_GetWMSINList", t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; })); }
// The rates alone: SaveRate keeps the rate rows (a new one, BSNO *, under the receipt's BSNO) and the taken-out ones; DelRate deletes the chosen saved rates.
function rateKey() { return loaded.ASSOCIATEDNO || loaded.GID; }
function saveRates() { if (handle !== "edit") return View.say("先保存入库"); View.post('<%= Url.Action("SaveRate") %>', { BSNONAME: "BSNO", BSNO: rateKey(), WMSRATEBody: JSON.stringify(View.rowsOf("t_GetWMSRATE")), WMSRATEBodyDel: JSON.stringify(rateDel) }, load_GetWMSRATE); }
function delRates() { var rows = View.need("t_GetWMSRATE"); if (!rows || !confirm("DelRate?")) return; View.post('<%= Url.Action("DelRate") %>', { BSNONAME: "BSNO", BSNO: rateKey(), WMSRATEBodyDel: JSON.stringify(rows.filter(function (r) { return r.BSNO !== "*"; })) }, load_GetWMSRATE); }
// The storage fees reckoned from the rates (WMS_RATE_Detail by the receipt's ASSOCIATEDNO), shown only.
function load_rateDetail() { View.load("t_rateDetail", '<%= Url.Action("GetWMSRATEDetailList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("ASSOCIATEDNO", rateKey()) }); }
function subs() { if (handle !== "edit") return; load_GetWMSINList(); load_GetWMSRATE(); load_rateDetail(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (handle === "add" && !rec.CORPID) rec.CORPID = "<%= Session["COMPANYID"] %>";   // a new receipt is the user's company's, as the WebForms lot forms store it
    View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: JSON.stringify(rec), WMSINBody: JSON.stringify(document.getElementById("t_GetWMSINList").rowsData || []), WMSINBodyDel: JSON.stringify(inDel), WMSRATEBody: JSON.stringify(document.getElementById("t_GetWMSRATE").rowsData || []), WMSRATEBodyDel: JSON.stringify(rateDel) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "GID", ["CUSTNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
