<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - Edit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - Edit</h2>
<div id="upImportBill">ImportBill <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("ImportBill") %>', 'upImportBill')">ImportBill</button></div>
<div id="upImportCtn">ImportCtn <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("ImportCtn") %>', 'upImportCtn')">ImportCtn</button></div>
<div id="upImportMN">ImportMN <input type="file" name="LoadExcel" /> bsno <input name="bsno" value="<%: Request["bsno"] %>" /> <button type="button" onclick="View.upload('<%= Url.Action("ImportMN") %>', 'upImportMN')">ImportMN</button></div>

<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<table id="result" border="1"></table>
<pre id="out"></pre>
<h3>GetFenCtnList</h3><div>
<button type="button" onclick="load_GetFenCtnList()">GetFenCtnList</button>
<fieldset id="p_SaveFenCtn"><legend>SaveFenCtn</legend><label>bsno <input name="bsno" /></label> <button type="button" onclick="act_SaveFenCtn()">SaveFenCtn</button></fieldset>
<span id="p_DeleteFenCtn"><button type="button" onclick="act_DeleteFenCtn()">DeleteFenCtn</button></span>
</div><table id="t_GetFenCtnList" border="1"></table>
<table id="r_GetFenCtnList"></table><button type="button" onclick="View.addFormRow('t_GetFenCtnList', 'r_GetFenCtnList', { GID: View.guid(), BSNO: loaded.BSNO, MASTERNO: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetFenCtnList', 'r_GetFenCtnList')">改行</button>
<h3>GetBillList</h3><div>
<button type="button" onclick="load_GetBillList()">GetBillList</button>
</div><table id="t_GetBillList" border="1"></table>
<h3>Get56CDCSTATUSList</h3><div>
<button type="button" onclick="load_Get56CDCSTATUSList()">Get56CDCSTATUSList</button>
</div><table id="t_Get56CDCSTATUSList" border="1"></table>
<h3>GetBodyList</h3><div>
<button type="button" onclick="load_GetBodyList()">GetBodyList</button>
</div><table id="t_GetBodyList" border="1"></table>
<table id="r_GetBodyList"></table><button type="button" onclick="View.addFormRow('t_GetBodyList', 'r_GetBodyList', { BSNO: '*', CTN_ID: View.guid() })">新行</button><button type="button" onclick="View.setRow('t_GetBodyList', 'r_GetBodyList')">改行</button><button type="button" onclick="delBody()">删行</button><button type="button" onclick="pickCtn()">选择 CTNALL (GetCodeCtnList)</button>
<h3>GetManifestList</h3><div>
<button type="button" onclick="load_GetManifestList()">GetManifestList</button>
<button type="button" onclick="act_SaveOpManifest()">SaveOpManifest</button>
<button type="button" onclick="act_DeleteOpManifestDetail()">DeleteOpManifestDetail</button>
</div><table id="t_GetManifestList" border="1"></table>
<table id="r_GetManifestList"></table><button type="button" onclick="View.addFormRow('t_GetManifestList', 'r_GetManifestList', { GID: View.guid(), BSNO: '*' })">新行</button><button type="button" onclick="View.setRow('t_GetManifestList', 'r_GetManifestList')">改行</button>
<h3>GetAmsData (美加 AMS)</h3>
<table id="ams"></table>
<button type="button" onclick="act_SaveAms()">SaveAms</button>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "MANIFESTSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "VOYNO", "ETD", "CLOSINGDATE", "ETA", "PLACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "CONTRACTNO", "KGS", "CUSTOMSER", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "VESSELID", "ISSUEPLACEID", "HSCODE", "TRANSTATUS", "EDIREMARK", "SERVICECONTRACTNO", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "SHIPAGENCY", "ISPRINTPR"]);
View.billPicks("fields");
View.rowForm("t_GetFenCtnList", "r_GetFenCtnList", ["GID", "CTN_ID", "BSNO", "MASTERNO", "CTNCODE", "SIZE", "CTN", "CTNNUM", "TEU", "CTNALL", "CNTRNO", "SEALNO", "PKGS", "KGS", "CBM", "REMARK", "KINDPKGS", "TAREWEIGHT", "GOODSNAME", "WEIGHTYPE", "WEIGHKGS", "WEIGHATTN", "WEIGHTEL", "WEIGHSIGN", "WEIGHDATE", "EXITDOOR", "ENTERDOOR", "CTNSTATUS", "VESSEL", "VOYNO", "MBLNO", "TRUCKNO", "TRUCKTYPE", "ONBORD", "ETD"]);
function load_GetFenCtnList() { if (loaded) View.fetch('<%= Url.Action("GetFenCtnList") %>', { condition: View.key("f.BSNO", loaded.BSNO) }, function (a) { View.table("t_GetFenCtnList", View.found(a)); }); }
function load_GetBillList() { if (loaded) View.fetch('<%= Url.Action("GetBillList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetBillList", View.found(a)); }); }
function load_Get56CDCSTATUSList() { if (loaded) View.fetch('<%= Url.Action("Get56CDCSTATUSList") %>', { mblno: loaded.MBLNO, bsno: loaded.BSNO }, function (a) { View.table("t_Get56CDCSTATUSList", View.found(a)); }); }
View.rowForm("t_GetBodyList", "r_GetBodyList", ["GID", "CTN_ID", "BSNO", "MASTERNO", "CTNCODE", "SIZE", "CTN", "CTNNUM", "TEU", "CTNALL", "CNTRNO", "SEALNO", "PKGS", "KGS", "CBM", "REMARK", "KINDPKGS", "TAREWEIGHT", "GOODSNAME", "WEIGHTYPE", "WEIGHKGS", "WEIGHATTN", "WEIGHTEL", "WEIGHSIGN", "WEIGHDATE", "EXITDOOR", "ENTERDOOR", "CTNSTATUS", "VESSEL", "VOYNO", "MBLNO", "TRUCKNO", "TRUCKTYPE", "ONBORD", "ETD"]);
function load_GetBodyList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
// A container row's type (CTNALL) from the container codes; a chosen row leaves the list that the next save sends.
function pickCtn() { View.list("result", '<%= Url.Action("GetCodeCtnList", "BasicDataRef", new { area = "CommMng" }) %>', {}); document.getElementById("result").onopen = function (row) { document.querySelector("#r_GetBodyList [name=CTNALL]").value = row.CTN; }; }
// A saved container (and the goods listed in it, op_ctn_detail) is deleted at once by DeleteDetail; a new one only leaves the list.
function delBody() { var t = document.getElementById("t_GetBodyList"), gone = View.need("t_GetBodyList"); if (!gone) return; View.table("t_GetBodyList", t.rowsData.filter(function (r) { return gone.indexOf(r) < 0; }));
    gone.filter(function (r) { return r.BSNO !== "*"; }).forEach(function (r) { View.post('<%= Url.Action("DeleteDetail") %>', { data: JSON.stringify(r) }, function () { load_GetBodyList(); }); }); }
// The manifest rows (op_manifest): a new one is keyed by a Guid with BSNO *, which SaveOpManifest inserts under the bill.
View.rowForm("t_GetManifestList", "r_GetManifestList", ["MBLNO", "CNTRNO", "SEALNO", "PKGS", "KINDPKGS", "KGS", "CBM", "DESCRIPTION", "REMARK"]);
function act_SaveOpManifest() { var rows = document.getElementById("t_GetManifestList").rowsData || []; if (!rows.length) { alert("请选择记录"); return; } View.post('<%= Url.Action("SaveOpManifest") %>', { bsno: loaded.BSNO, body: JSON.stringify(rows) }, function () { load_GetManifestList(); }); }
function act_DeleteOpManifestDetail() { var rows = View.need("t_GetManifestList"); if (!rows || !confirm("DeleteOpManifestDetail?")) return; View.post('<%= Url.Action("DeleteOpManifestDetail") %>', { data: JSON.stringify(rows.filter(function (r) { return r.BSNO !== "*"; })) }, function () { load_GetManifestList(); }); }
// The bill's AMS filing (op_seae_ams by BSNO): GetAmsData answers a new one (AMSNO *) where it has none, which SaveAms inserts.
var ams = null;
View.form("ams", ["AMSNO", "AMSSHIPPER", "AMSCONSIGNEE", "AMSNOTIFYPARTY", "DOORADDR", "AMSCODE", "USAAMS", "CANADAAMS", "CONTRACTORCODE", "ORDERNO", "BYCOUNTRY", "DECLARER", "SCACCODE", "GOODSNCM", "ITNCODE", "CONSIGNEEPOSTCODE", "NOTIFYPARTYPOSTCODE", "CONSIGNEETAXNO", "NOTIFYPARTYTAXNO", "CONSIGNEECOUNTRY", "NOTIFYPARTYCOUNTRY", "ATTN", "ATTNTEL", "ATTNEMAIL", "ATTNADDR", "ORDERREMARK", "SIREMARK", "KINGTAREWEIGHT"]);
function load_GetAmsData() { if (loaded) View.fetch('<%= Url.Action("GetAmsData") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (r) { ams = View.record(r) || {}; if (!ams.AMSNO) ams.AMSNO = "*"; View.fill("ams", ams); }); }
function act_SaveAms() { if (!loaded || handle !== "edit") return; View.post('<%= Url.Action("SaveAms") %>', { bsno: loaded.BSNO, data: JSON.stringify(View.entered("ams", ams)) }, function (r) { if (r.Success !== false) load_GetAmsData(); }); }
function load_GetManifestList() { if (loaded) View.fetch('<%= Url.Action("GetManifestList") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetManifestList", View.found(a)); }); }
function subs() { if (handle !== "edit") return; load_GetFenCtnList(); load_GetBillList(); load_GetBodyList(); load_GetManifestList(); load_GetAmsData(); }
// copyadd (from HistryBillIndex): GetData gives the copied bill's values; the new bill gets its own key, no numbers, and is added.
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); if (handle === "copyadd") { loaded.BSNO = loaded.MASTERNO = View.guid(); ["CUSTNO", "MBLNO", "HBLNO"].forEach(function (k) { loaded[k] = ""; }); handle = "add"; } View.fill("fields", loaded); subs(); });
function save() {
    var rec = View.entered("fields", loaded); if (rec.ETD === undefined) rec.ETD = ""; var parts = View.parts(rec, 3); View.post('<%= Url.Action("Save") %>', { opstatus: handle, data: parts[0], data2: parts[1], data3: parts[2], body: JSON.stringify(document.getElementById("t_GetBodyList").rowsData || []) }, function (r) {
        var d = View.record(r); if (r.Success !== false && r.success !== false && View.same(d, rec, "BSNO", ["MBLNO", "CUSTNO", "CUSTOMERNAME"])) { loaded = d; handle = "edit"; View.fill("fields", loaded); subs(); }
    });
}
function act_SaveFenCtn() { var rows = View.need("t_GetFenCtnList"); if (!rows) return; var f = View.read("p_SaveFenCtn"); if (!f.bsno) f.bsno = loaded.BSNO; f.fenbody = JSON.stringify(rows); View.post('<%= Url.Action("SaveFenCtn") %>', f, function () { load_GetFenCtnList(); }); }
function act_DeleteFenCtn() { var rows = View.need("t_GetFenCtnList"); if (!rows) return; if (!confirm("DeleteFenCtn?")) return; var f = View.read("p_DeleteFenCtn"); f.data = JSON.stringify(rows[0]); View.post('<%= Url.Action("DeleteFenCtn") %>', f, function () { load_GetFenCtnList(); }); }
</script>
</asp:Content>
