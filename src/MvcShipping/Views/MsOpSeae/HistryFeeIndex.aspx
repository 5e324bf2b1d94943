<%@ Page Language="C#" MasterPageFile="~/MvcShipping/Views/Shared/Site.Master" Inherits="System.Web.Mvc.ViewPage" Title="MsOpSeae - HistryFeeIndex" %>
<asp:Content ContentPlaceHolderID="head" runat="server"><script type="text/javascript" src="<%= Url.Content("~/Scripts/views.js") %>"></script></asp:Content>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
<h2>MsOpSeae - HistryFeeIndex</h2>

<div id="search">
<label>FeeName <input name="FeeName" /></label>
<label>CustomerName <input name="CustomerName" /></label>
<label>FeeType (1 应收, 2 应付) <input name="FeeType" data-op="=" /></label>
</div>
<button type="button" onclick="query()">查询</button>
<button type="button" onclick="copyFees()">复制到本票 (MsChFee Save)</button>
<a href="<%= Url.Action("TemplateAddIndex", "MsChFee") %>?billno=<%: Url.Encode(Request["bsno"]) %>&amp;optype=op_Seae&amp;type=1">本票费用 (MsChFee)</a>
<button type="button" onclick="location.href = '<%= Url.Action("Index") %>'">返回</button>
<pre id="out"></pre>
<h3>The fees of the client's other bills (choose them: click, Ctrl+click)</h3>
<table id="grid" border="1"></table>
<h3>This bill</h3>
<table id="fields"></table>
<script type="text/javascript">
// A fee history: the fees of the other sea bills of this bill's client (CUSTOMERNAME); the chosen ones are copied into
// this bill as new fees (their own GId, BsNo *, entered status; amounts, customers and currencies as they were) by MsChFee's Save.
var user = "<%= Session["USERID"] %>";
var handle = View.query("handle") || "add", loaded = null;
View.form("fields", ["BSNO", "ORDERTYPE", "MASTERNO", "CUSTNO", "MBLNO", "HBLNO", "BSSTATUS", "BSSTATUSREF", "OPSTATUS", "MANIFESTSTATUS", "FEESTATUS", "FEESTATUSREF", "FENPIAO", "BSDATE", "ACCDATE", "CUSTOMERNAME", "BSSOURCE", "BSSOURCEDETAIL", "INPUTBY", "OP", "CUSTSERVICE", "SALE", "CORPID", "SALEDEPT", "CREATETIME", "TRANSNO", "VESSEL", "VOYNO", "ETD", "CLOSINGDATE", "ETA", "PLACERECEIPT", "PORTLOADID", "PORTLOAD", "PORTDISCHARGEID", "PORTDISCHARGE", "PLACEDELIVERYID", "PLACEDELIVERY", "DESTINATIONID", "DESTINATION", "NOBILL", "ISSUETYPE", "ISSUEDATE", "ISSUEPLACE", "BLTYPE", "SHIPPERID", "CONSIGNEEID", "NOTIFYPARTYID", "SHIPPER", "CONSIGNEE", "NOTIFYPARTY", "AGENTID", "AGENT", "YARD", "BLFRT", "PREPARDAT", "PAYABLEAT", "SERVICE", "MARKS", "CNTRSEALNO", "NOPKGS", "DESCRIPTION", "GROSSWEIGHT", "MEASUREMENT", "PKGS", "KINDPKGS", "CBM", "TOTALNO", "CNTRNO", "CNTR1", "CNTR2", "CNTR3", "CNTR4", "CNTR5", "CNTR6", "CNTR7", "CNTR8", "CNTR9", "CNTR10", "OTCNTR", "TEU", "CNTRTOTAL", "GOODSNAME", "CONTRACTNO", "KGS", "CUSTOMSER", "LANE", "CARRIER", "FORWARDER", "TRUCKER", "INVNO", "CARGOID", "DCLASS", "DUNNO", "DPAGE", "DLABEL", "LINKMAN", "REEFERF", "TEMPID", "TEMPSET", "TEMPMAX", "TEMPMIN", "CUSTOMSNUM", "ORDTYPE", "ORDERNO", "INSURANCEER", "INSURANCENO", "INAMOUT", "ISVOU", "VOUNO", "REMARK", "STATUS1", "STATUS2", "STATUS3", "STATUS4", "STATUS5", "ISFUMIGATION", "ISSTORAGE", "ISLAND", "ISCUSTOMS", "ISINSPECTION", "ISBOOKING", "ISAGENT", "ISHBLNO", "SERVICE9", "SERVICE10", "DOC", "PACKINGTYPE", "WAREHOUSE", "CLOSEDOCDATE", "INTOPORTDATE", "MBLFRT", "STLNAME", "STLDATE", "OPERATORCODE", "OPERATOR", "OPERATOREMAIL", "OPERATORTEL", "OPERATORFAX", "FINANCIALSTAFFCODE", "FINANCIALSTAFF", "FINANCIALSTAFFEMAIL", "FINANCIALSTAFFTEL", "FINANCIALSTAFFFAX", "PLACERECEIPTID", "SOURCECODE", "ISCONTAINERSOC", "VESSELID", "ISSUEPLACEID", "HSCODE", "TRANSTATUS", "EDIREMARK", "SERVICECONTRACTNO", "CUSTOMNO", "CUSTOMDATE", "INSPECTIONNO", "INSPECTIONDATE", "ENTERP", "ENTERPID", "CLEARCUSTOMDATE", "TERMSDELIVERY", "INSPECTSERVICE", "ISMOREGOOD", "TRADETERM", "DRFEESTATUS", "CRFEESTATUS", "SHIPAGENCY", "ISPRINTPR"]);
function query() { if (!loaded) return; var c = View.condition("search"); View.fetch('<%= Url.Action("GetDataList", "MsChFee") %>', { billno: "", type: 1, optype: "op_Seae", condition: "BsNo in (select BSNO from op_seae where " + View.key("CUSTOMERNAME", loaded.CUSTOMERNAME) + ") and " + "BsNo<>'" + String(loaded.BSNO).replace(/'/g, "''") + "'" + (c ? " and " + c : "") }, function (a) { View.table("grid", View.found(a)); }); }
function copyFees() { var rows = View.need("grid"); if (!rows) return; var keep = ["FeeType", "FeeName", "FeeDescription", "CustomerType", "CustomerName", "Unit", "UnitPrice", "TaxUnitPrice", "Quantity", "TaxRate", "Amount", "Currency", "ExChangerate", "Remark", "FeeFrt"];
    var fees = rows.map(function (r) { var f = { GId: View.guid(), BsNo: "*", FeeStatus: 1, EnteroPerator: user }; keep.forEach(function (k) { if (r[k] !== null && r[k] !== undefined) f[k] = r[k]; }); return f; });
    View.post('<%= Url.Action("Save", "MsChFee") %>', { bsno: loaded.BSNO, chfeebody: JSON.stringify(fees) }); }
function subs() { if (handle === "edit") query(); }
View.post('<%= Url.Action("GetData") %>', { handle: handle, condition: View.query("condition") }, function (r) { loaded = View.record(r); View.fill("fields", loaded); subs(); });
</script>
</asp:Content>
