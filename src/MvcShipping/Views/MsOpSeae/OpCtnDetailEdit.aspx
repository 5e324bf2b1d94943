<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - OpCtnDetailEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - OpCtnDetailEdit</h2>

<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>GetBodyList (the bill's containers: choose one for a new row)</h3>
<table id="t_GetBodyList" border="1"></table>
<h3>GetOpCtnDetailList (what each container holds)</h3>
<button type="button" onclick="load_GetOpCtnDetailList()">GetOpCtnDetailList</button>
<table id="t_GetOpCtnDetailList" border="1"></table>
<table id="r_GetOpCtnDetailList"></table>
<button type="button" onclick="addDetail()">新行</button>
<button type="button" onclick="View.setRow('t_GetOpCtnDetailList', 'r_GetOpCtnDetailList')">改行</button>
<button type="button" onclick="act_SaveOpCtnDetail()">保存 (SaveOpCtnDetail)</button>
<button type="button" onclick="act_DeleteOpCtnDetail()">删除 (DeleteOpCtnDetail)</button>
<h3>The bill</h3>
<table id="fields"></table>
<script type="text/javascript">
// The goods in the chosen bill's containers (op_ctn_detail by CTN_ID): a new row goes into the container chosen above
// (GID *, which SaveOpCtnDetail inserts under a new GID); 保存 sends the list's rows (the new ones inserted, the others updated), 删除 takes out the chosen saved row.
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "MANIFESTSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "VOYNO", "ETD", "CLOSINGDATE", "ETA", "PLACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "CONTRACTNO", "KGS", "CUSTOMSER", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "VESSELID", "ISSUEPLACEID", "HSCODE", "TRANSTATUS", "EDIREMARK", "SERVICECONTRACTNO", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "SHIPAGENCY", "ISPRINTPR"]);
View.rowForm("t_GetOpCtnDetailList", "r_GetOpCtnDetailList", ["PKGS", "KINDPKGS", "KGS", "CBM", "HSCODE", "DESCRIPTION", "MARKS", "REMARK"]);
function load_GetBodyList() { View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (a) { View.table("t_GetBodyList", View.found(a)); }); }
function load_GetOpCtnDetailList() { if (loaded) View.fetch('<%= Url.Action("GetBodyList") %>', { condition: View.key("BSNO", loaded.BSNO) }, function (c) { View.fetch('<%= Url.Action("GetOpCtnDetailList") %>', { condition: View.keyIn("CTN_ID", View.found(c).map(function (r) { return r.CTN_ID; })) }, function (a) { View.table("t_GetOpCtnDetailList", View.found(a)); }); }); }
function addDetail() { var ctn = View.chosen("t_GetBodyList")[0]; if (!ctn) { alert("请选择箱 (GetBodyList)"); return; } View.addFormRow("t_GetOpCtnDetailList", "r_GetOpCtnDetailList", { GID: "*", CTN_ID: ctn.CTN_ID, CNTRNO: View.text(ctn.CNTRNO), CTNALL: View.text(ctn.CTNALL) }); }
function act_SaveOpCtnDetail() { var rows = document.getElementById("t_GetOpCtnDetailList").rowsData || []; if (!rows.length) { alert("请选择记录"); return; } View.post('<%= Url.Action("SaveOpCtnDetail") %>', { body: JSON.stringify(rows) }, function () { load_GetOpCtnDetailList(); }); }
function act_DeleteOpCtnDetail() { var rows = View.need("t_GetOpCtnDetailList"); if (!rows || !confirm("DeleteOpCtnDetail?")) return; if (rows[0].GID === "*") { load_GetOpCtnDetailList(); return; } View.post('<%= Url.Action("DeleteOpCtnDetail") %>', { data: JSON.stringify(rows[0]) }, function () { load_GetOpCtnDetailList(); }); }
function subs() { if (handle === "edit") { load_GetBodyList(); load_GetOpCtnDetailList(); } }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
