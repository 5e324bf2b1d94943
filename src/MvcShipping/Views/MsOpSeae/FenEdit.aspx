<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - FenEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - FenEdit</h2>

<h3>GetFenList</h3><div>
<button type="button" onclick="load_GetFenList()">GetFenList</button>
</div><table id="t_GetFenList" border="1"></table>
<table id="fields"></table>
<button type="button" onclick="save()">保存</button>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "MANIFESTSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "VOYNO", "ETD", "CLOSINGDATE", "ETA", "PLACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "CONTRACTNO", "KGS", "CUSTOMSER", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "VESSELID", "ISSUEPLACEID", "HSCODE", "TRANSTATUS", "EDIREMARK", "SERVICECONTRACTNO", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "SHIPAGENCY", "ISPRINTPR"]);
// The chosen master's house bills: a double click puts one into the form, 保存 sends it to SaveFen under the master (an update by its BSNO).
var master = null;
function load_GetFenList() { if (master) View.fetch('<%= Url.Action("GetFenList") %>', { start: 0, limit: 1000, sort: "", condition: View.key("B.MASTERNO", master.BSNO) + " and B.BSNO<>'" + String(master.BSNO).replace(/'/g, "''") + "'" }, function (a) { View.table("t_GetFenList", View.found(a)); }); }
document.getElementById("t_GetFenList").onopen = function (row) { loaded = row; View.fill("fields", loaded); };
function save() { if (!loaded || loaded === master) { alert("请选择记录"); return; } var rec = View.entered("fields", loaded); View.post('<%= Url.Action("SaveFen") %>', { bsno: master.BSNO, fenbody: JSON.stringify([rec]) }, function () { load_GetFenList(); }); }
function subs() { if (handle === "edit") load_GetFenList(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = master = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
