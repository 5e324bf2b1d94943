<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpApply - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>报关业务 (MsOpApply - Edit)</h2>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<button type="button" onclick="pick_ENTERP()">选择 ENTERP (GetENTERPLIST)</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<h3>GetBodyList</h3><div>
<button type="button" onclick="load_GetBodyList()">GetBodyList</button>
</div><table id="t_GetBodyList" border="1"></table>
<table id="r_GetBodyList"></table><button type="button" onclick="addGoods()">新行</button><button type="button" onclick="View.setRow('t_GetBodyList', 'r_GetBodyList')">改行</button><button type="button" onclick="View.delRows('t_GetBodyList')">删行</button>
<h3>Get56CDCSTATUSList</h3><div>
<button type="button" onclick="load_Get56CDCSTATUSList()">Get56CDCSTATUSList</button>
</div><table id="t_Get56CDCSTATUSList" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "MASTERNO", "TimeMark", "BSSTATUS", "BSSTATUSREF", "FEESTATUS", "FEESTATUSREF", "DRFEESTATUS", "CRFEESTATUS", "MANIFESTSTATUS", "BSDATE", "ACCDATE", "OPDATE", "MBLNO", "HBLNO", "CUSTNO", "BSCUSTNO", "CUSTOMERNAME", "BSTYPE", "BSTYPEREF", "VESSEL", "VOYNO", "ETD", "ETA", "PORTLOAD", "PORTDISCHARGE", "INPUTBY", "OP", "SALE", "CUSTOMSER", "BSSOURCE", "BSSOURCEDETAIL", "CORPID", "SALEDEPT", "PKGS", "KGS", "NETWEIGHT", "CBM", "CUSTOMNO", "BSCUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "INVNO", "CONTRACTNO", "ARCOUNTRY", "GOODSOURCE", "DOCNO", "TRADETYPE", "REMARK", "BOOKNO", "BYCUSTOM", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "INSPECTSERVICE", "ISMOREGOOD", "CUSTOMSNUM", "IsSERVICE1", "IsSERVICE2", "IsSERVICE3", "IsSERVICE4", "IsSERVICE5", "IsSERVICE6", "IsSERVICE7", "IsSERVICE8", "IsSERVICE9", "IsSERVICE10", "IsSERVICE11", "IsSERVICE12", "IsSERVICE13", "IsSERVICE14", "IsSERVICE15", "IsSERVICE16", "SERVICE1", "SERVICE2", "SERVICE3", "SERVICE4", "SERVICE5", "SERVICE6", "SERVICE7", "SERVICE8", "SERVICE9", "SERVICE10", "SERVICE11", "SERVICE12", "SERVICE13", "SERVICE14", "SERVICE15", "SERVICE16", "TRADETERM", "ISPRINTPR"]);
View.billPicks("fields");
// The business type (BSTYPE, enum 96004 as its list names it) chosen from the enum's values.
View.choice("BSTYPE", '<%= Url.Action("GetTSysEnumValueList", "BasicDataRef", new { area = "CommMng" }) %>', { condition: "LangID=0 and EnumTypeID=96004" }, "EnumValueID", "EnumValueName");
// the goods (SaveDetail stores the list sent: a row keyed BsNo * is added under the next SerialNo, a row left out is deleted)
View.rowForm("t_GetBodyList", "r_GetBodyList", ["SerialNo", "GoodsCode", "GoodsName", "Pkgs", "Price", "Total", "Currency", "Remark"]);
function addGoods() { var rows = document.getElementById("t_GetBodyList").rowsData || [], n = 0; for (var i = 0; i < rows.length; i++) n = Math.max(n, Number(rows[i].SerialNo) || 0); document.getElementById("r_GetBodyList").querySelector("[name=SerialNo]").value = ""; View.addFormRow("t_GetBodyList", "r_GetBodyList", { BsNo: "*", SerialNo: n + 1 }); }
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { BsNo: loaded.BSNO }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
function load_Get56CDCSTATUSList() { if (loaded) View.fetch('<%= Url.Action("Get56CDCSTATUSList") %>', { mblno: loaded.MBLNO, bsno: loaded.BSNO }, function (a) { View.table("t_Get56CDCSTATUSList", View.found(a)); }); }
// ENTERP from the enterprises that the bills already name (GetENTERPLIST), with their ENTERPID
function pick_ENTERP() { View.picker("ENTERP", '<%= Url.Action("GetENTERPLIST") %>', {}, { ENTERPID: "ENTERPID" }); }
function subs() { if (handle !== "edit") return; load_GetBodyList(); load_Get56CDCSTATUSList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); var parts = View.parts(rec, 2); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], body: JSON.stringify(View.rowsOf("t_GetBodyList")) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["MBLNO", "CUSTNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
</script>
</asp:Content>
