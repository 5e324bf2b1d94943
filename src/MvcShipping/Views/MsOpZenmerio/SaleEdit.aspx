<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpZenmerio - SaleEdit" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>销售业务 (MsOpZenmerio - SaleEdit)</h2>

<table id="fields"></table>
<button type="button" onclick="saveBG()">生成入库订舱 (SaveBG)</button>
<button type="button" onclick="location.href = '<%= Url.Action("SaleIndex") %>'">返回</button>
<pre id="out"></pre>
<h3>集装箱 (GetBodyList)</h3>
<table id="ctn" border="1"></table>
<script type="text/javascript">
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "FEESTATUS", "FEESTATUSREF", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "ENTERP", "CORPID", "SALEDEPT", "CREATETIME", "VESSEL", "VOYNO", "ETD", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "COUNTRYOFORIGIN", "NUMBERPLATE", "CONTRACTNO", "UNITS", "BALES", "KGS", "NETWEIGHT", "CUSTOMSER", "CUSTOMNO", "CUSTOMDATE", "INSPECTION", "INSPECTIONNO", "INSPECTIONDATE", "TRANSNO", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "CLOSINGDATE", "ETA", "PlACERECEIPT", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "DPAGE", "DLABEL", "LINKMAN", "VESSELID", "ISSUEPLACEID", "UNITOFWEIGHT", "FBP", "BMDDATE", "MDTDATE", "MT", "TRADINGAGENCY", "GOODSTYPENAME", "TRADETYPE", "SHOWNAME", "EMAIL", "TEL", "FAX", "TARRIFSPAIEDTIEM", "APPROVENO", "GRADE", "NOR", "STORAGENAME", "ISFORCEDTODESPATCH", "BSKGS", "ACTUALKGS", "DRAFTKGS", "WHARFSKGS", "WMSINKGS", "WMSOUTKGS", "DIFFERENCEKGS", "WATERCONTENT", "WATERDENSITY", "IMPORTVALUE", "UNITPRICE", "CURRENCY", "UPDATETIME", "LEVELS", "BSTYPE", "PARENTID", "WMSTYPE", "OPSTATUS", "CHANGEDOCDATE", "TRADETERM", "FENPIAO", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "DRFEESTATUS", "CRFEESTATUS", "ISPRINTPR"]);
// The bill's containers (op_ctn by BSNO), read only.
function subs() { if (loaded && loaded.BSNO) View.load("ctn", '<%= Url.Action("GetBodyList") %>', { condition: View.key("BSNO", loaded.BSNO) }); }
// SaveBG makes a customs order (op_apply, BSTYPE 2) of the bill, its MASTERNO the bill's BSNO: listed on MsOpApply's Index.
function saveBG() { if (!loaded || !loaded.BSNO) return; var parts = View.parts(loaded, 3); View.post('<%= Url.Action("SaveBG") %>', { data: parts[0], data2: parts[1], data3: parts[2] }); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
